using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AppConfig
{
    public int gameID;

    public string Version;

    public string DeviceId;

    public string PartnerID;

    public string ClientType;

    public string CapCha;

    public bool kickOut;

    public bool AppStart;

    public bool FirstAppRunning;

    public bool MsgTab;

    public bool BackGroundSound;

    public bool InGameSound;

    public bool Invited;

    public bool Vibrate;

    public int LastChanelLogin;

    public string SaveUserName;

    public string SavePass;

    public GameConfigModel gameConFig;

    public void GetAppConfig()
    {
    }

    public void SaveAppConfig()
    {
    }

    public void PasterDataConfig(IDictionary response)
    {
    }

    public bool checkGameID(int gameId)
    {
        return default(bool);
    }
}
