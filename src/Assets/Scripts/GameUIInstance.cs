using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class GameUIInstance
{
    public static void InitInstance()
    {
    }

    public static GameObject GetPopup()
    {
        return default(GameObject);
    }

    public static GameObject GetPopupSetting()
    {
        return default(GameObject);
    }

    public static GameObject GetPopupTop()
    {
        return default(GameObject);
    }

    public static GameObject GetPopupFriends()
    {
        return default(GameObject);
    }

    public static GameObject GetPopupEvent()
    {
        return default(GameObject);
    }

    public static GameObject GetPopupDoiThuong()
    {
        return default(GameObject);
    }

    public static GameObject GetPopupProfile()
    {
        return default(GameObject);
    }

    public static GameObject GetPopupMoveMoney()
    {
        return default(GameObject);
    }

    public static GameObject GetPopupUserProfile()
    {
        return default(GameObject);
    }

    public static GameObject GetPopUpMoney()
    {
        return default(GameObject);
    }

    public static GameObject GetPopUpCard()
    {
        return default(GameObject);
    }

    public static GameObject GetNotificationOutGame()
    {
        return default(GameObject);
    }

    public static GameObject GetCoinGroup()
    {
        return default(GameObject);
    }

    public static GameObject GetChipMove()
    {
        return default(GameObject);
    }
}
