/*
 * Holds the app's settings and the game configuration sent by the server. GetAppConfig loads the
 * local settings from PlayerPrefs and SaveAppConfig writes them back under the same keys, so a
 * saved value reads back unchanged. PasterDataConfig builds a GameConfigModel from a dictionary
 * keyed "a" to "h". checkGameID looks game ids up in that model.
 */
using System;
using System.Collections;
using UnityEngine;

public class AppConfig
{
    public int gameID;

    public string Version;

    public string DeviceId = SystemInfo.deviceUniqueIdentifier;

    public string PartnerID = "1";

    public string ClientType = "1";

    public string CapCha;

    public bool kickOut;

    public bool AppStart;

    public bool FirstAppRunning = true;

    public bool MsgTab;

    public bool BackGroundSound = true;

    public bool InGameSound = true;

    public bool Invited = true;

    public bool Vibrate = true;

    public int LastChanelLogin;

    public string SaveUserName = string.Empty;

    public string SavePass = string.Empty;

    public GameConfigModel gameConFig;

    public void GetAppConfig()
    {
        // Each flag is stored as 1 or 0, and a missing key defaults to 1, so every flag reads true
        // on a first run.
        FirstAppRunning = PlayerPrefs.GetInt("FirstAppRunning", 1) == 1;
        BackGroundSound = PlayerPrefs.GetInt("BackGroundSound", 1) == 1;
        InGameSound = PlayerPrefs.GetInt("InGameSound", 1) == 1;
        Invited = PlayerPrefs.GetInt("Invited", 1) == 1;
        Vibrate = PlayerPrefs.GetInt("Vibrate", 1) == 1;
        LastChanelLogin = PlayerPrefs.GetInt("LastChanelLogin", 0);
        SaveUserName = PlayerPrefs.GetString("SaveUserName", string.Empty);
        SavePass = PlayerPrefs.GetString("SavePass", string.Empty);
    }

    public void SaveAppConfig()
    {
        PlayerPrefs.SetInt("FirstAppRunning", FirstAppRunning ? 1 : 0);
        PlayerPrefs.SetInt("BackGroundSound", BackGroundSound ? 1 : 0);
        PlayerPrefs.SetInt("InGameSound", InGameSound ? 1 : 0);
        PlayerPrefs.SetInt("Invited", Invited ? 1 : 0);
        PlayerPrefs.SetInt("Vibrate", Vibrate ? 1 : 0);
        PlayerPrefs.SetInt("LastChanelLogin", LastChanelLogin);
        PlayerPrefs.SetString("SaveUserName", SaveUserName);
        PlayerPrefs.SetString("SavePass", SavePass);
        // Save flushes the values set above to storage.
        PlayerPrefs.Save();
    }

    public void PasterDataConfig(IDictionary response)
    {
        GameConfigModel config = new GameConfigModel();
        // If any lookup or parse here throws, gameConFig keeps its earlier value, because it is
        // only assigned at the end.
        config.HotLine = response["a"].ToString();
        config.HeadLine = response["b"].ToString();
        config.HelpUrl = response["c"].ToString();
        config.Currency = response["d"].ToString();
        config.CashOut = int.Parse(response["e"].ToString()) == 1;
        // Empty entries are dropped, so "1#5##8" gives 1, 5 and 8, and an empty string gives no
        // ids.
        string[] gameIds = response["f"].ToString().Split(new char[] { '#' }, StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < gameIds.Length; i++)
        {
            config.ListGameId.Add(int.Parse(gameIds[i]));
        }
        config.msgEventSafe = response["g"].ToString();
        // The invariant culture makes "0.5" read as 0.5 whatever the device's locale.
        config.percentSafe = Convert.ToSingle(response["h"], System.Globalization.CultureInfo.InvariantCulture);
        gameConFig = config;
    }

    public bool checkGameID(int gameId)
    {
        // This is false until PasterDataConfig has run, so no game counts as available before the
        // config arrives.
        return gameConFig != null && gameConFig.ListGameId.Contains(gameId);
    }
}
