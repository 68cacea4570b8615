/*
 * Ties each popup or effect to its Resources path. InitInstance loads all fourteen paths up front
 * and discards the results. Each getter loads its own path again and casts the result to
 * GameObject. Each path appears twice, once in InitInstance and once in its getter.
 */
using UnityEngine;

// The popups and effects that every scene instantiates, loaded once from Resources.
public static class GameUIInstance
{
    /// <summary>
    /// When renaming a path, change it here and in its getter below, or the two will load different
    /// assets.
    /// </summary>
    public static void InitInstance()
    {
        // The returned objects are not kept, so every getter call goes through Resources.Load
        // again.
        Resources.Load("Popups/PopUp");
        Resources.Load("Popups/PopUpSetting");
        Resources.Load("Popups/PopUpTop");
        Resources.Load("Popups/PopUpFriends");
        Resources.Load("Popups/PopUpEvent");
        Resources.Load("Popups/PopUpDoiThuong");
        Resources.Load("Popups/PopUpProfile");
        Resources.Load("Popups/PopUpMoveMoney");
        Resources.Load("Popups/PopUpUserProfile");
        Resources.Load("Popups/PopUpMoney");
        Resources.Load("Popups/PopUpCard");
        Resources.Load("Popups/PopUpNotification");
        Resources.Load("Prefabs/CoinGroup");
        Resources.Load("Prefabs/ChipMove");
    }

    public static GameObject GetPopup()
    {
        // Resources.Load gives null for a missing path, and the as cast gives null for a
        // non-GameObject, so callers get null rather than an exception.
        return Resources.Load("Popups/PopUp") as GameObject;
    }

    public static GameObject GetPopupSetting()
    {
        return Resources.Load("Popups/PopUpSetting") as GameObject;
    }

    public static GameObject GetPopupTop()
    {
        return Resources.Load("Popups/PopUpTop") as GameObject;
    }

    public static GameObject GetPopupFriends()
    {
        return Resources.Load("Popups/PopUpFriends") as GameObject;
    }

    public static GameObject GetPopupEvent()
    {
        return Resources.Load("Popups/PopUpEvent") as GameObject;
    }

    public static GameObject GetPopupDoiThuong()
    {
        return Resources.Load("Popups/PopUpDoiThuong") as GameObject;
    }

    public static GameObject GetPopupProfile()
    {
        return Resources.Load("Popups/PopUpProfile") as GameObject;
    }

    public static GameObject GetPopupMoveMoney()
    {
        return Resources.Load("Popups/PopUpMoveMoney") as GameObject;
    }

    public static GameObject GetPopupUserProfile()
    {
        return Resources.Load("Popups/PopUpUserProfile") as GameObject;
    }

    public static GameObject GetPopUpMoney()
    {
        return Resources.Load("Popups/PopUpMoney") as GameObject;
    }

    public static GameObject GetPopUpCard()
    {
        return Resources.Load("Popups/PopUpCard") as GameObject;
    }

    /// <summary>
    /// The getter's name differs from its asset: it loads Popups/PopUpNotification.
    /// </summary>
    public static GameObject GetNotificationOutGame()
    {
        return Resources.Load("Popups/PopUpNotification") as GameObject;
    }

    /// <summary>
    /// The two effects load from Prefabs rather than Popups.
    /// </summary>
    public static GameObject GetCoinGroup()
    {
        return Resources.Load("Prefabs/CoinGroup") as GameObject;
    }

    public static GameObject GetChipMove()
    {
        return Resources.Load("Prefabs/ChipMove") as GameObject;
    }
}
