/*
 * Parses responses for the Phom game into serializable models, each with a PasterDataModel method
 * that reads one response dictionary. PhomEndMatchModel and PhomGuiBaiModel build their lists by
 * handing each list element to PhomEndPlayerModel and CardGuiBai; the other models read flat keys.
 * Keys read without a null check are required and throw when absent. Checked keys leave their
 * field unchanged when missing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PhomModel
{
}

/// <summary>
/// The flags isU and isHabai are true only when their key parses to 1, and card and phom default to
/// empty strings.
/// </summary>
[Serializable]
public class PhomBocBaiModel
{
    public int uid;
    public string card = "";
    public int cardRemain;
    public bool isU;
    public bool isHabai;
    public string phom = "";

    public PhomBocBaiModel()
    {
    }

    public void PasterDataModel(IDictionary response)
    {
        uid = int.Parse(response["3"].ToString());
        card = response["a"].ToString();
        // cardRemain goes through Int16.Parse, so values beyond 32767 throw OverflowException
        // before the optional keys are read.
        cardRemain = Int16.Parse(response["b"].ToString());
        if (response["c"] != null)
        {
            isU = (Int16.Parse(response["c"].ToString())) == 1;
        }
        if (response["d"] != null)
        {
            isHabai = (Int16.Parse(response["d"].ToString())) == 1;
        }
        if (response["e"] != null)
        {
            phom = response["e"].ToString();
        }
    }
}

/// <summary>
/// Keys "a" through "d" are required, while the flags and phomBai are optional.
/// </summary>
[Serializable]
public class PhomAnBaiModel
{
    public int uidFight;
    public int uidBefight;
    public string card = "";
    public double money;
    public bool isU;
    public bool isChot;
    public bool isHabai;
    public string phomBai = "";
    /// <summary>
    /// PasterDataModel leaves this null; it holds a value only once a PhomSwapCardModel is assigned
    /// to it.
    /// </summary>
    public PhomSwapCardModel swapCard;

    public PhomAnBaiModel()
    {
    }

    public void PasterDataModel(IDictionary response)
    {
        uidFight = int.Parse(response["a"].ToString());
        uidBefight = int.Parse(response["b"].ToString());
        card = response["c"].ToString();
        money = Double.Parse(response["d"].ToString());
        if (response["e"] != null)
        {
            isU = (Int16.Parse(response["e"].ToString())) == 1;
        }
        if (response["f"] != null)
        {
            isChot = (Int16.Parse(response["f"].ToString())) == 1;
        }
        if (response["g"] != null)
        {
            isHabai = (Int16.Parse(response["g"].ToString())) == 1;
        }
        if (response["h"] != null)
        {
            phomBai = response["h"].ToString();
        }
    }
}

/// <summary>
/// Every key is optional, so a response lacking "i", "j" or "k" leaves card empty and the ids at 0
/// on a new object.
/// </summary>
[Serializable]
public class PhomSwapCardModel
{
    public string card = "";
    public int fromUID;
    public int toUID;

    public PhomSwapCardModel()
    {
    }

    public void PasterDataModel(IDictionary response)
    {
        if (response["i"] != null)
        {
            card = response["i"].ToString();
        }
        if (response["j"] != null)
        {
            fromUID = int.Parse(response["j"].ToString());
        }
        if (response["k"] != null)
        {
            toUID = int.Parse(response["k"].ToString());
        }
    }
}

[Serializable]
public class PhomHaBaiModel
{
    [SerializeField]
    public int curUId;
    [SerializeField]
    public int nextUId;
    [SerializeField]
    public string cardGui = "";
    /// <summary>
    /// Maps an id to its card string and is rebuilt on each parse.
    /// </summary>
    [SerializeField]
    public Dictionary<int, string> listPhom = new Dictionary<int, string>();

    public PhomHaBaiModel()
    {
    }

    public void PasterDataModel(IDictionary response)
    {
        if (response["d"] != null)
        {
            cardGui = response["d"].ToString();
        }

        if (response["3"] != null)
        {
            curUId = int.Parse(response["3"].ToString());
        }

        if (response["a"] != null)
        {
            nextUId = int.Parse(response["a"].ToString());
        }

        // Cleared before reading so a reused object holds only this response's entries; without
        // "c" it ends up empty.
        listPhom.Clear();
        if (response["c"] != null)
        {
            IList list = (IList) response["c"];
            for (int idx = 0; idx < list.Count; idx++)
            {
                IDictionary item = (IDictionary) list[idx];
                int cId = Int16.Parse(item["7"].ToString());
                string card = item["b"].ToString();
                // Indexer assignment means a repeated id keeps the last card, so two items with
                // "7" = 2 leave only the second one's card.
                listPhom[cId] = card;
            }
        }
    }
}

[Serializable]
public class PhomEndPlayerModel
{
    [SerializeField]
    public int uidPlayer;
    [SerializeField]
    public double money;
    [SerializeField]
    public double winMoney;
    [SerializeField]
    public string note;
    [SerializeField]
    public string cards;
    [SerializeField]
    public bool outGame;
    [SerializeField]
    public int point;
    /// <summary>
    /// Starts at -1 and stays there when neither "h" nor a point of -2, -1 or 0 sets it.
    /// </summary>
    [SerializeField]
    public int rank = -1;

    public PhomEndPlayerModel()
    {
    }

    public void PasterDataModel(IDictionary response)
    {
        if (response["d"] != null)
        {
            outGame = (Int16.Parse(response["d"].ToString())) == 1;
        }
        if (response["h"] != null)
        {
            rank = Int16.Parse(response["h"].ToString());
        }
        if (response["k"] != null)
        {
            point = Int16.Parse(response["k"].ToString());
        }
        if (response["f"] != null)
        {
            cards = response["f"].ToString();
        }
        if (response["e"] != null)
        {
            note = response["e"].ToString();
        }
        if (response["3"] != null)
        {
            uidPlayer = int.Parse(response["3"].ToString());
        }
        if (response["5"] != null)
        {
            money = Double.Parse(response["5"].ToString());
        }
        if (response["6"] != null)
        {
            winMoney = Double.Parse(response["6"].ToString());
        }

        // The point checks run after all keys are read, so they override "h". Point 0 gives rank
        // 200 even if "h" said 3, -1 gives 203, and -2 gives 204.
        if (point == -2)
        {
            rank = 204;
        }

        if (point == -1)
        {
            rank = 203;
        }

        if (point == 0)
        {
            rank = 200;
        }
    }
}

[Serializable]
public class PhomEndMatchModel
{
    [SerializeField]
    public int endStatus;
    [SerializeField]
    public int winUID;
    [SerializeField]
    public int curTurnUID;
    [SerializeField]
    public string lastCard = "";
    [SerializeField]
    public List<PhomEndPlayerModel> listPlayer = new List<PhomEndPlayerModel>();
    [SerializeField]
    public Dictionary<int, string> listPhom = new Dictionary<int, string>();

    public PhomEndMatchModel()
    {
    }

    public void PasterDataModel(IDictionary response)
    {
        endStatus = Int16.Parse(response["b"].ToString());
        winUID = int.Parse(response["c"].ToString());

        // "g" is required. Each element becomes a PhomEndPlayerModel appended to listPlayer, which
        // is not cleared first, so a second parse into the same object keeps the earlier players
        // ahead of the new ones.
        IList list = (IList) response["g"];
        for (int idx = 0; idx < list.Count; idx++)
        {
            PhomEndPlayerModel modelPlayer = new PhomEndPlayerModel();
            modelPlayer.PasterDataModel((IDictionary) list[idx]);
            listPlayer.Add(modelPlayer);
        }

        if (response["n"] != null)
        {
            lastCard = response["n"].ToString();
        }

        if (response["m"] != null)
        {
            curTurnUID = int.Parse(response["m"].ToString());
        }

        // listPhom is rebuilt only when "l" is present. The comma split keys entries by position:
        // "x,,y" gives {0:"x", 1:"y"} because empty parts are dropped.
        if (response["l"] != null)
        {
            listPhom.Clear();
            var cList = response["l"].ToString();
            string[] cListSplit = cList.Split(new string[] {","}, StringSplitOptions.RemoveEmptyEntries);
            for (int idx = 0; idx < cListSplit.Length; idx++)
            {
                listPhom[idx] = cListSplit[idx];
            }
        }
    }
}

/// <summary>
/// Parses one element of PhomGuiBaiModel's "c" list; keys "b", "7" and "3" are all required.
/// </summary>
[Serializable]
public class CardGuiBai
{
    [SerializeField]
    public int phomID;
    [SerializeField]
    public int uidRevice;
    [SerializeField]
    public string cards = "";

    public CardGuiBai()
    {
    }

    public void PasterDataModel(IDictionary response)
    {
        cards = response["b"].ToString();
        // phomID uses Int16.Parse, so ids past 32767 throw OverflowException.
        phomID = Int16.Parse(response["7"].ToString());
        uidRevice = int.Parse(response["3"].ToString());
    }
}

[Serializable]
public class PhomGuiBaiModel
{
    [SerializeField]
    public int uidSend;
    [SerializeField]
    public List<CardGuiBai> listCardsGui = new List<CardGuiBai>();

    public PhomGuiBaiModel()
    {
    }

    public void PasterDataModel(IDictionary response)
    {
        uidSend = int.Parse(response["3"].ToString());
        // "c" must be a list. Each element is parsed as a CardGuiBai and appended, without
        // clearing listCardsGui first.
        IList list = (IList) response["c"];
        for (int idx = 0; idx < list.Count; idx++)
        {
            CardGuiBai modelPlayer = new CardGuiBai();
            modelPlayer.PasterDataModel((IDictionary) list[idx]);
            listCardsGui.Add(modelPlayer);
        }
    }
}
