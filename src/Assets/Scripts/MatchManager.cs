/*
 * Holds one match's state parsed from server dictionaries: shared fields, a per-game component and
 * ListPlayer, plus helpers that look up, reorder and remove players. pasterDataMatch chooses its
 * path from GameId, which the caller must set first because nothing here assigns it, while
 * PasterDataPhomJoin reads a separate key layout. Parsing rebuilds ListPlayer in server order, and
 * ReSortPlayer or ResortPlayerWithOrder then renumber Seat so the local player,
 * BaseGameController.myPlayer, comes first. Lookups, removal and the end-of-round money update all
 * work on that same list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


public class MatchManager
{
    [SerializeField]
    public string Match_id;

    [SerializeField]
    public long MinBet;

    [SerializeField]
    public int Capacity;

    [SerializeField]
    public int OwnerID;

    [SerializeField]
    public bool IsPlaying;

    [SerializeField]
    public int MatchNumb;

    [SerializeField]
    public int curTurnId;

    [SerializeField]
    public int GameId;

    [SerializeField]
    public string lastCards;

    [SerializeField]
    public XocDiaComponent XocdiaComponent;

    [SerializeField]
    public BauCuaComponentData BauCuaComponent;

    [SerializeField]
    public PokerComponent pokerComponent;

    [SerializeField]
    public TienLenComponent TienLenComponent;

    /// <summary>
    /// Holds players in server order after parsing; after ReSortPlayer, with the local player
    /// listed, each index equals that player's Seat.
    /// </summary>
    [SerializeField]
    public List<UserModel> ListPlayer = new List<UserModel>();

    [SerializeField]
    public XiToComponent XitoComponent;

    [SerializeField]
    public PhomComponent phomComponent;

    [SerializeField]
    public long minOnBet;

    [SerializeField]
    public long maxOnbet;

    [SerializeField]
    public string onHandCard;

    [SerializeField]
    public int phomStatus;

    [SerializeField]
    public long potMoney;

    /// <summary>
    /// Set only for the XITO, BACAY and 13 ids while a match is playing and key m is present.
    /// </summary>
    public int matchStatus;

    /// <summary>
    /// Creates the component on first use and refreshes only DealerId, SBId and BBId, from keys f,
    /// g and h rather than the z, y and x keys that PokerComponent.pasterDataMatch reads.
    /// </summary>
    public void updateDataPoker(IDictionary response)
    {
        if (this.pokerComponent == null)
        {
            this.pokerComponent = new PokerComponent();
        }
        this.pokerComponent.DealerId = long.Parse(response["f"].ToString());
        this.pokerComponent.SBId = long.Parse(response["g"].ToString());
        this.pokerComponent.BBId = long.Parse(response["h"].ToString());
    }

    public void pasterDataMatch(IDictionary respone)
    {
        // GameId 3 takes the poker path; every other id goes through the shared header below.
        if (this.GameId == 3)
        {
            this.pasterDataPokerMatch(respone);
        }
        else
        {
            // Keys 8, c, d, e, f, b and a have no null check and must be present; g, q, k and l
            // below are optional and leave their field unchanged when null.
            this.Match_id = respone["8"].ToString();
            this.MinBet = long.Parse(respone["c"].ToString());
            // short.Parse throws OverflowException outside -32768..32767; IsPlaying is true only
            // for the value 1.
            this.Capacity = (int)short.Parse(respone["d"].ToString());
            this.IsPlaying = (short.Parse(respone["e"].ToString()) == 1);
            // The parsed id goes to the shared app config, not to this.GameId.
            BaseGameController.appConfig.gameID = (int)short.Parse(respone["f"].ToString());
            this.MatchNumb = int.Parse(respone["b"].ToString());
            this.OwnerID = int.Parse(respone["a"].ToString());
            if (this.GameId == 17)
            {
                this.XocdiaComponent = new XocDiaComponent();
                this.XocdiaComponent.pasterDataMatch(respone);
            }
            if (this.GameId == 10)
            {
                this.BauCuaComponent = new BauCuaComponentData();
                this.BauCuaComponent.pasterDataMatch(respone);
            }
            if (this.GameId == (int)MPGameId.TLMN || this.GameId == 7 || this.GameId == 12)
            {
                // The TienLen and XiTo components are replaced only while playing; otherwise the
                // one from an earlier call stays.
                if (this.IsPlaying)
                {
                    this.TienLenComponent = new TienLenComponent();
                    this.TienLenComponent.PasterDataMatchJoind(respone);
                }
            }
            if (this.GameId == (int)MPGameId.XITO || this.GameId == (int)MPGameId.BACAY || this.GameId == 13)
            {
                if (this.IsPlaying)
                {
                    this.XitoComponent = new XiToComponent();
                    this.XitoComponent.PasterDataMatchJoind(respone);
                    if (respone["m"] != null)
                    {
                        this.matchStatus = (int)short.Parse(respone["m"].ToString());
                    }
                }
            }
            if (respone["g"] != null)
            {
                this.curTurnId = int.Parse(respone["g"].ToString());
            }
            if (respone["q"] != null)
            {
                this.potMoney = long.Parse(respone["q"].ToString());
            }
            if (respone["k"] != null)
            {
                this.minOnBet = long.Parse(respone["k"].ToString());
            }
            if (respone["l"] != null)
            {
                this.maxOnbet = long.Parse(respone["l"].ToString());
            }
            // Both branches rebuild ListPlayer from list t and mark the owner Ready and Owner;
            // only the second zeroes MoneyBet for BACAY players outside a match.
            if (this.GameId == 10)
            {
                IList playerList = (IList)respone["t"];
                this.ListPlayer.Clear();
                for (int i = 0; i < playerList.Count; i++)
                {
                    IDictionary dict = (IDictionary)playerList[i];
                    UserModel userModel = new UserModel();
                    userModel.PasterDataInGame(dict);
                    if (userModel.Uid == this.OwnerID)
                    {
                        userModel.Ready = true;
                        userModel.Owner = true;
                    }
                    this.ListPlayer.Add(userModel);
                }
            }
            else
            {
                IList playerList = (IList)respone["t"];
                this.ListPlayer.Clear();
                for (int k = 0; k < playerList.Count; k++)
                {
                    IDictionary dict = (IDictionary)playerList[k];
                    UserModel userModel = new UserModel();
                    userModel.PasterDataInGame(dict);
                    if (userModel.Uid == this.OwnerID)
                    {
                        userModel.Ready = true;
                        userModel.Owner = true;
                    }
                    if (!this.IsPlaying && this.GameId == (int)MPGameId.BACAY)
                    {
                        userModel.MoneyBet = 0L;
                    }
                    this.ListPlayer.Add(userModel);
                }
            }
        }
    }

    /// <summary>
    /// Reads the same header keys as pasterDataMatch, but the pot and bet limits go into a fresh
    /// PokerComponent instead of potMoney, minOnBet and maxOnbet, and players are parsed through
    /// PasterDataInGamePoker.
    /// </summary>
    public void pasterDataPokerMatch(IDictionary respone)
    {
        this.Match_id = respone["8"].ToString();
        this.MinBet = long.Parse(respone["c"].ToString());
        this.Capacity = (int)short.Parse(respone["d"].ToString());
        this.IsPlaying = (short.Parse(respone["e"].ToString()) == 1);
        BaseGameController.appConfig.gameID = (int)short.Parse(respone["f"].ToString());
        this.MatchNumb = int.Parse(respone["b"].ToString());
        this.OwnerID = int.Parse(respone["a"].ToString());
        if (respone["g"] != null)
        {
            this.curTurnId = int.Parse(respone["g"].ToString());
        }
        this.pokerComponent = new PokerComponent();
        this.pokerComponent.pasterDataMatch(respone);
        IList playerList = (IList)respone["t"];
        this.ListPlayer.Clear();
        for (int i = 0; i < playerList.Count; i++)
        {
            IDictionary dict = (IDictionary)playerList[i];
            UserModel userModel = new UserModel();
            userModel.PasterDataInGamePoker(dict);
            if (userModel.Uid == this.OwnerID)
            {
                userModel.Ready = true;
                userModel.Owner = true;
            }
            this.ListPlayer.Add(userModel);
        }
    }

    /// <summary>
    /// Returns the first player with this uid, or null, which UpdateMoneyPlayerEnd and
    /// ResortPlayerWithOrder use to skip unknown ids.
    /// </summary>
    public UserModel GetPlayerByUid(int uid)
    {
        for (int i = 0; i < this.ListPlayer.Count; i++)
        {
            UserModel userModel = this.ListPlayer[i];
            if (userModel.Uid == uid)
            {
                return userModel;
            }
        }
        return null;
    }

    public UserModel GetPlayerByName(string name)
    {
        for (int i = 0; i < this.ListPlayer.Count; i++)
        {
            UserModel userModel = this.ListPlayer[i];
            // string.Equals is ordinal and case-sensitive.
            if (userModel.UserName.Equals(name))
            {
                return userModel;
            }
        }
        return null;
    }

    /// <summary>
    /// PlayerUI must carry an IngamePlayerController, and a PhomPlayerController in Phom; the UI
    /// reset runs even if the player was not listed.
    /// </summary>
    public void RemovePlayerOut(UserModel _quitPlayer)
    {
        this.ListPlayer.Remove(_quitPlayer);
        _quitPlayer.PlayerUI.GetComponent<IngamePlayerController>().ResetUI();
        _quitPlayer.PlayerUI.GetComponent<IngamePlayerController>().UserUI.SetActive(false);
        if (this.GameId == (int)MPGameId.PHOM)
        {
            _quitPlayer.PlayerUI.GetComponent<PhomPlayerController>().ResetPhomPlayer();
        }
    }

    /// <summary>
    /// Returns the list index, or -1 if absent; it matches Seat once ReSortPlayer has run.
    /// </summary>
    public int GetPlayerSeat(int uid)
    {
        for (int i = 0; i < this.ListPlayer.Count; i++)
        {
            UserModel userModel = this.ListPlayer[i];
            if (userModel.Uid == uid)
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Rotates seats so the local player gets 0 and the rest follow in list order, wrapping around.
    /// With four players and the local one at index 2: index 0 gets 4+0-2=2, index 1 gets 3, index
    /// 2 gets 0, index 3 gets 1, and sorting gives the order 2, 3, 0, 1. If the local player is
    /// absent, playerSeat is -1 and every Seat becomes i+1, leaving the order unchanged.
    /// </summary>
    public void ReSortPlayer()
    {
        int playerSeat = this.GetPlayerSeat(BaseGameController.myPlayer.Uid);
        for (int i = 0; i < this.ListPlayer.Count; i++)
        {
            UserModel userModel = this.ListPlayer[i];
            if (i < playerSeat)
            {
                userModel.Seat = this.ListPlayer.Count + i - playerSeat;
            }
            else
            {
                userModel.Seat = i - playerSeat;
            }
        }
        this.ListPlayer = this.ListPlayer.OrderBy((UserModel f) => f.Seat).ToList<UserModel>();
    }

    /// <summary>
    /// Each Order entry carries a uid under key 7; listed players take their position as Seat and
    /// lose the observer and out flags, while unlisted ones keep -1 and are removed. A uid listed
    /// twice keeps its later position, and unknown uids are skipped.
    /// </summary>
    public void ResortPlayerWithOrder(IList Order)
    {
        for (int i = 0; i < this.ListPlayer.Count; i++)
        {
            UserModel userModel = this.ListPlayer[i];
            userModel.Seat = -1;
        }
        for (int j = 0; j < Order.Count; j++)
        {
            IDictionary dictionary = (IDictionary)Order[j];
            int uID = int.Parse(dictionary["7"].ToString());
            UserModel playerByUid = this.GetPlayerByUid(uID);
            if (playerByUid == null)
            {
                continue;
            }
            playerByUid.Seat = j;
            playerByUid.IsObserve = false;
            playerByUid.IsOutGame = false;
        }
        // A copy is walked because RemovePlayerOut removes from ListPlayer, which would shift the
        // live indexes.
        List<UserModel> list = new List<UserModel>(this.ListPlayer);
        for (int k = 0; k < list.Count; k++)
        {
            UserModel userModel = list[k];
            if (userModel.Seat == -1)
            {
                this.RemovePlayerOut(userModel);
            }
        }
        list = null;
        // Sorting by Order position first lets ReSortPlayer, which numbers by list index, keep the
        // server order and close gaps: uids 5, 9, 7 with local uid 7 end as 7:0, 5:1, 9:2.
        this.ListPlayer = this.ListPlayer.OrderBy((UserModel f) => f.Seat).ToList<UserModel>();
        this.ReSortPlayer();
    }

    /// <summary>
    /// Resets only the seat UI; ListPlayer is left untouched.
    /// </summary>
    public void RemoveAllCardOnHandPlayer(GameObject PlayerUI)
    {
        PlayerUI.GetComponent<IngamePlayerController>().ResetUI();
    }

    /// <summary>
    /// Results for uids not in ListPlayer are skipped; the local player's values are mirrored onto
    /// BaseGameController.myPlayer.
    /// </summary>
    public void UpdateMoneyPlayerEnd(List<EndPlayerModel> _ListEndPlayer)
    {
        for (int i = 0; i < _ListEndPlayer.Count; i++)
        {
            EndPlayerModel endPlayerModel = _ListEndPlayer[i];
            UserModel playerByUid = this.GetPlayerByUid((int)endPlayerModel.uid);
            if (playerByUid != null)
            {
                playerByUid.IsOutGame = endPlayerModel.outGame;
                playerByUid.Money = (long)endPlayerModel.cash;
                if (playerByUid.Uid == BaseGameController.myPlayer.Uid)
                {
                    BaseGameController.myPlayer.Money = playerByUid.Money;
                    BaseGameController.myPlayer.IsOutGame = playerByUid.IsOutGame;
                }
            }
        }
    }

    public void CheckCardPlaySound(string cards, int turnCount)
    {
        // Empty entries are dropped, so "12##" counts as one card; a non-numeric code makes
        // short.Parse throw.
        string[] array = cards.Split(new string[]
        {
            "#"
        }, StringSplitOptions.RemoveEmptyEntries);
        if (array.Length == 1)
        {
            if (short.Parse(array[0]) == 2 || short.Parse(array[0]) == 15 || short.Parse(array[0]) == 28)
            {
                MPSoundManager.getInstance().PlaySound("Heo");
            }
            else if (short.Parse(array[0]) == 41)
            {
                MPSoundManager.getInstance().PlaySound("HaiCo");
            }
            else
            {
                MPSoundManager.getInstance().PlaySound("myturn");
            }
            return;
        }
        if (array.Length == 4)
        {
            List<int> list = new List<int>();
            for (int i = 0; i < array.Length; i++)
            {
                list.Add((int)short.Parse(array[i]));
            }
            // tuquy plays only when each sorted code is exactly 13 above the previous one:
            // 3#16#29#42 qualifies, while 3#16#29#43 plays myturn.
            list.Sort();
            bool isFourOfAKind = true;
            for (int i = 0; i < list.Count - 1; i++)
            {
                if (list[i + 1] - list[i] != 13)
                {
                    isFourOfAKind = false;
                    break;
                }
            }
            if (isFourOfAKind)
            {
                MPSoundManager.getInstance().PlaySound("tuquy");
            }
            else
            {
                MPSoundManager.getInstance().PlaySound("myturn");
            }
            return;
        }
        // Six or more cards pick BoNay or ChatNay by turnCount alone; two, three or five cards, or
        // an empty string, play myturn.
        if (array.Length >= 6)
        {
            if (turnCount == 0)
            {
                MPSoundManager.getInstance().PlaySound("BoNay");
                return;
            }
            MPSoundManager.getInstance().PlaySound("ChatNay");
            return;
        }
        else
        {
            MPSoundManager.getInstance().PlaySound("myturn");
        }
    }

    /// <summary>
    /// Phom has its own layout: header keys j, l, g, k, m, n and h with no null checks, players in
    /// list f, and no update of the app config's game id; PhomComponent reads its fields from the
    /// same dictionary.
    /// </summary>
    public void PasterDataPhomJoin(IDictionary respone)
    {
        this.Match_id = respone["8"].ToString();
        this.MinBet = long.Parse(respone["j"].ToString());
        this.Capacity = (int)short.Parse(respone["l"].ToString());
        this.IsPlaying = (short.Parse(respone["g"].ToString()) == 1);
        this.MatchNumb = (int)short.Parse(respone["k"].ToString());
        this.OwnerID = int.Parse(respone["m"].ToString());
        this.onHandCard = respone["n"].ToString();
        this.curTurnId = int.Parse(respone["h"].ToString());
        this.phomComponent = new PhomComponent();
        this.phomComponent.pasterDataMatch(respone);
        IList playerList = (IList)respone["f"];
        this.ListPlayer.Clear();
        for (int i = 0; i < playerList.Count; i++)
        {
            IDictionary dict = (IDictionary)playerList[i];
            UserModel userModel = new UserModel();
            userModel.PasterDataInGamePhom(dict);
            if (userModel.Uid == this.OwnerID)
            {
                userModel.Ready = true;
                userModel.Owner = true;
            }
            this.ListPlayer.Add(userModel);
        }
    }
}
