/*
 * SelectTab switches between the friends and messages panels and asks the server for a list:
 * SERVER_RECORD_CASH for tab 2, SERVER_RECORD_FRIEND otherwise. pasterDataResponse first shows any
 * notice in key "2". A CASH or CHIP reply then lists those players except the current one. Any
 * other reply lists friends from "l" and "r" and messages from "m". Opening an unread message
 * marks it read locally and on the server, and lowers the player's unread count.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FriendsController : MonoBehaviour
{
    [SerializeField] GameObject PanelFriends;
    [SerializeField] GameObject PanelMsg;
    [SerializeField] GameObject ListFriendsUI;
    [SerializeField] GameObject FriendCell;
    [SerializeField] GameObject ListMsgUI;
    [SerializeField] GameObject MsgCell;

    void Start()
    {
        // Opens on the messages tab when appConfig.MsgTab is set, otherwise on friends.
        SelectTab(BaseGameController.appConfig.MsgTab ? 1 : 0);
    }

    // the tab buttons: 0 friends and the requests to accept, 1 messages, 2 players to ask
    public void SelectTab(int tab)
    {
        PanelFriends.SetActive(tab != 1);
        PanelMsg.SetActive(tab == 1);
        UDPConnection.getInstance().sendRequest(RequestDataModel.GetPopupData(tab == 2 ? MPCommandCode.SERVER_RECORD_CASH : MPCommandCode.SERVER_RECORD_FRIEND, 0));
    }

    public void pasterDataResponse(IDictionary response)
    {
        // The notice is shown even when the reply has no list.
        if (response["2"] != null)
        {
            BaseGameController.topController.showNotificationmsg(response["2"].ToString());
        }
        // Without an "l" list nothing is redrawn, and the current cells stay.
        if (response["l"] == null)
        {
            return;
        }
        // The friends list is cleared before either branch adds cells.
        MPHelper.ClearList(ListFriendsUI);
        int code = int.Parse(response["0"].ToString());
        if (code == (int)MPCommandCode.SERVER_RECORD_CASH || code == (int)MPCommandCode.SERVER_RECORD_CHIP)
        {
            foreach (IDictionary row in (IList)response["l"])
            {
                TopUserModel user = new TopUserModel();
                user.PasterDataInGame(row, code);
                // The current player is left out by matching Uid.
                if (user.Id == BaseGameController.myPlayer.Uid) continue;
                FriendModel friend = new FriendModel();
                friend.Id = user.Id;
                friend.UserName = user.UserName;
                friend.Money = user.Money;
                friend.Level = user.Level;
                friend.Avatar = user.Avatar;
                // Ranked players reuse the friend cell with type 2.
                MPHelper.AddCell(FriendCell, ListFriendsUI).GetComponent<FriendsComponent>().setDataListFrends(friend, 2);
            }
            return;
        }
        // Rows from "l" get type 1 and rows from "r" get type 2, in the same list. This branch
        // also expects "r" and "m", and a missing list makes its foreach throw.
        AddFriendCells((IList)response["l"], 1);
        AddFriendCells((IList)response["r"], 2);
        // The message list is rebuilt only on this branch.
        MPHelper.ClearList(ListMsgUI);
        foreach (IDictionary row in (IList)response["m"])
        {
            MsgModel msg = new MsgModel();
            msg.PasterDataInGame(row);
            GameObject cell = MPHelper.AddCell(MsgCell, ListMsgUI);
            cell.transform.Find("TxtSender").GetComponent<Text>().text = msg.Sender;
            cell.transform.Find("TxtMsg").GetComponent<Text>().text = msg.Msg;
            cell.transform.Find("TxtDate").GetComponent<Text>().text = msg.Date;
            cell.transform.Find("ImgNew").gameObject.SetActive(!msg.Read);
            cell.GetComponent<Button>().onClick.AddListener(() => ReadMsg(msg, cell));
        }
    }

    void AddFriendCells(IList rows, int typeTab)
    {
        foreach (IDictionary row in rows)
        {
            FriendModel friend = new FriendModel();
            friend.PasterDataInGame(row);
            MPHelper.AddCell(FriendCell, ListFriendsUI).GetComponent<FriendsComponent>().setDataListFrends(friend, typeTab);
        }
    }

    void ReadMsg(MsgModel msg, GameObject cell)
    {
        BaseGameController.topController.showNotificationmsg(msg.Msg);
        // An already-read message is only shown again, so ReadMsgBox and the UnreadMsg decrement
        // happen once per message.
        if (msg.Read) return;
        msg.Read = true;
        cell.transform.Find("ImgNew").gameObject.SetActive(false);
        UDPConnection.getInstance().sendRequest(RequestDataModel.ReadMsgBox(msg.Id));
        BaseGameController.myPlayer.UnreadMsg--;
        // The count display refreshes only when the top controller is a HomeController.
        HomeController home = BaseGameController.topController as HomeController;
        if (home != null)
        {
            home.UpdateUnReadMSg();
        }
    }
}
