/*
 * Static helpers shared by the screens: money text in Vietnamese grouping (dot for thousands,
 * comma for decimals), chat emoticon detection, UI list row handling, and lookups from a numeric
 * game id to a scene name and a display name. Both formatters share one NumberFormatInfo, so every
 * amount uses the same separators.
 */
using System;
using System.Globalization;
using UnityEngine;

public static class MPHelper
{
    private static readonly NumberFormatInfo VietnameseNumber = new NumberFormatInfo { NumberGroupSeparator = ".", NumberDecimalSeparator = "," };

    public static void DebugLog(string msg)
    {
        Debug.Log(msg);
    }

    // full amount with the thousands grouped: 1.250.000
    public static string FormatGameMoney(double money)
    {
        // The pattern has no decimals, so fractions are rounded: 1250.6 gives 1.251, and a
        // negative keeps its minus sign.
        return money.ToString("#,##0", VietnameseNumber);
    }

    // short amount for small labels: 1,25M
    public static string FormatMoney(double money)
    {
        // The thresholds test the magnitude while the division keeps the sign, so -2500000 gives
        // -2,5M and 999 falls through to 999.
        double size = Math.Abs(money);
        if (size >= 1000000000)
        {
            return (money / 1000000000).ToString("0.##", VietnameseNumber) + "B";
        }
        if (size >= 1000000)
        {
            return (money / 1000000).ToString("0.##", VietnameseNumber) + "M";
        }
        if (size >= 1000)
        {
            return (money / 1000).ToString("0.##", VietnameseNumber) + "K";
        }
        return money.ToString("0", VietnameseNumber);
    }

    public static string GetAvatarUrl(string avatar)
    {
        return default(string);
    }

    // an emoticon is sent as its name in brackets: [smile]
    public static bool checkEmojiChat(string msg)
    {
        // Both brackets are needed, so "[]" counts while "[smile" does not; a null message throws.
        return msg.StartsWith("[") && msg.EndsWith("]");
    }

    // the rows of a list: the list emptied, then a copy of the row template put in it
    public static void ClearList(GameObject list)
    {
        foreach (Transform child in list.transform)
        {
            // Destroy takes effect at the end of the frame, so the children still count during
            // this frame.
            UnityEngine.Object.Destroy(child.gameObject);
        }
    }

    public static GameObject AddCell(GameObject template, GameObject list)
    {
        GameObject cell = UnityEngine.Object.Instantiate(template);
        cell.transform.SetParent(list.transform);
        // SetParent keeps world scale by changing the local scale, so it is set back to one to
        // take on the list's scale.
        cell.transform.localScale = Vector3.one;
        return cell;
    }

    public static void getGameScale()
    {
    }

    public static string getMatchDetailText(int gameId, int matchNumb, string matchId, long minBet)
    {
        // An unknown id gives an empty name; id 8, table "12" and bet 5000 give Tiến lên - Bàn 12
        // - Cược 5.000.
        return getGameName(gameId) + " - Bàn " + matchId + " - Cược " + FormatGameMoney(minBet);
    }

    public static string getNameScenePlay(int gameId)
    {
        switch (gameId)
        {
            case 1:
                return "BaCayScene";
            case 2:
                return "XiToScene";
            case 3:
                return "PokerScene";
            case 4:
                return "PhomScene";
            case 7:
            case 8:
                return "TienLenScene";
            case 10:
                return "BauCuaScene";
            case 12:
                return "SamLocScene";
            case 13:
                return "LiengScene";
            case 17:
                return "XocDiaScene";
            case 18:
                return "Tai Xiu";
        }
        // Ids 7 and 8 share one scene, and any id not listed falls back to the home scene.
        return "HomeScene";
    }

    private static string getGameName(int gameId)
    {
        switch (gameId)
        {
            case 1:
                return "Ba cây";
            case 2:
                return "Xì tố";
            case 3:
                return "Poker";
            case 4:
                return "Phỏm";
            case 7:
            case 8:
                return "Tiến lên";
            case 10:
                return "Bầu cua";
            case 12:
                return "Sâm lốc";
            case 13:
                return "Liêng";
            case 17:
                return "Xóc đĩa";
            case 18:
                return "Tài xỉu";
        }
        return string.Empty;
    }
}
