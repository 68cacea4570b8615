/*
 * Shows and edits the local player's profile. Start asks for the profile and the cash ranking, and
 * pasterDataResponse sorts each answer by its command code. The edit action sends the input fields
 * under the profile command, so the server's answer refills the same fields.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ProfileControll : MonoBehaviour
{
    [SerializeField] Text TxtUserName;
    [SerializeField] Text TxtUid;
    [SerializeField] Text TxtMoney;
    [SerializeField] Text TxtLevel;
    [SerializeField] Text TxtFriend;
    [SerializeField] Text TxtRank;
    [SerializeField] InputField TxtFullName;
    [SerializeField] InputField TxtPhone;
    [SerializeField] InputField TxtEmail;
    [SerializeField] InputField TxtIdCard;

    void Start()
    {
        UDPConnection.getInstance().sendRequest(RequestDataModel.GetPopupData(MPCommandCode.UPDATE_INFO_USER, 0));
        UDPConnection.getInstance().sendRequest(RequestDataModel.GetPopupData(MPCommandCode.SERVER_RECORD_CASH, 0));
    }

    // the key of each field as the answer holds it
    public void UpdateInfoAction()
    {
        JSONObject data = RequestDataModel.GetPopupData(MPCommandCode.UPDATE_INFO_USER, 0);
        data.AddField("n", TxtFullName.text);
        data.AddField("e", TxtPhone.text);
        data.AddField("f", TxtEmail.text);
        data.AddField("g", TxtIdCard.text);
        // The request carries the same base fields as the profile query in Start, plus the four
        // inputs.
        UDPConnection.getInstance().sendRequest(data);
    }

    public void pasterDataResponse(IDictionary response)
    {
        // Any answer other than the profile one is read as the ranking list under l; only the row
        // with the local player's uid sets the rank.
        if (int.Parse(response["0"].ToString()) != (int)MPCommandCode.UPDATE_INFO_USER)
        {
            foreach (IDictionary row in (IList)response["l"])
            {
                TopUserModel user = new TopUserModel();
                user.PasterDataInGame(row, 0);
                if (user.Id == BaseGameController.myPlayer.Uid)
                {
                    TxtRank.text = user.Rank.ToString();
                }
            }
            return;
        }
        ProfileModel profile = new ProfileModel();
        profile.PasterDataInGame(response);
        TxtUserName.text = profile.UserName;
        TxtUid.text = profile.Uid.ToString();
        TxtMoney.text = MPHelper.FormatGameMoney(profile.Money);
        TxtLevel.text = profile.Level.ToString();
        TxtFriend.text = profile.Friend.ToString();
        TxtFullName.text = profile.FullName;
        TxtPhone.text = profile.PhoneNumber;
        TxtEmail.text = profile.EmailAdress;
        TxtIdCard.text = profile.IdCard;
        // A message under key 2, when present, goes to the notification popup.
        if (response["2"] != null)
        {
            BaseGameController.topController.showNotificationmsg(response["2"].ToString());
        }
    }
}
