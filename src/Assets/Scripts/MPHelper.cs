using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class MPHelper
{
    public static void DebugLog(string msg)
    {
    }

    public static string FormatGameMoney(double money)
    {
        return default(string);
    }

    public static string FormatMoney(double money)
    {
        return default(string);
    }

    public static string GetAvatarUrl(string avatar)
    {
        return default(string);
    }

    public static bool checkEmojiChat(string msg)
    {
        return default(bool);
    }

    public static void getGameScale()
    {
    }

    public static string getMatchDetailText(int gameId, int matchNumb, string matchId, long minBet)
    {
        return default(string);
    }

    public static string getNameScenePlay(int gameId)
    {
        return default(string);
    }
}
