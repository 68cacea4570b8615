/*
 * setDataProfile fills the name, money, level and avatar and keeps the Uid that a later kick
 * names. It must run before KickAction, or the kick carries uid 0.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// A player's profile at the table; the owner's kick button sends the player away (63).
public class ProfileCompoment : MonoBehaviour
{
    public GameObject btnKick;

    public string _matchID;

    public Text PlayerName;

    public Text PlayerMoney;

    public Text PlayerLevel;

    public Image PlayerAvatar;

    private int uid;

    void Awake()
    {
        // Wired once in Awake, so each click sends whatever uid is set at that moment.
        btnKick.GetComponent<Button>().onClick.AddListener(KickAction);
    }

    public void setDataProfile(ProfileModel profile)
    {
        uid = profile.Uid;
        PlayerName.text = profile.UserName;
        PlayerMoney.text = MPHelper.FormatGameMoney(profile.Money);
        PlayerLevel.text = profile.Level.ToString();
        // Resources.Load gives null when no sprite sits at Image/Avatar plus the avatar value.
        PlayerAvatar.sprite = Resources.Load<Sprite>("Image/Avatar/" + profile.Avatar);
    }

    public void KickAction()
    {
        UDPConnection.getInstance().sendRequest(RequestDataModel.KickPlayer(_matchID, uid));
        // Closing goes through a DialogManager on this same object, so that component must be
        // present.
        GetComponent<DialogManager>().CloseAction();
    }
}
