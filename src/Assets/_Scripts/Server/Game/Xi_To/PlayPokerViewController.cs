/*
 * Drives the client side of one Xi To table: button handlers send turn, raise, fold and card-pick
 * requests over UDP, and pasterDataResponse routes server replies into dealing, new-round,
 * per-turn and match-end updates. Replies are parsed inside Task.Run, and all UI work is handed to
 * UnityMainThreadDispatcher, so Unity objects are touched only on the main thread. MinBet and
 * MaxBet are overwritten from each server turn, and the action handlers read them when building
 * requests. The sendData flag links requests to replies: each request sets it, and a reply clears
 * it before the delayed loading indicator checks it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BeardedManStudios;
using BeardedManStudios.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PlayPokerViewController : BaseGamePlayController<IngamePlayerController>
{
    /// <summary>
    /// Root of the card-pick dialog; its CanvasManager.Dialog carries both the DialogManager and
    /// the XitoSelectCardController used when dealing.
    /// </summary>
    [SerializeField]
    private GameObject SelectCard;
    [SerializeField]
    private Text TotalBet;
    /// <summary>
    /// Serialized values are only starting values; XiToNewRound and XitoTurnAction replace both
    /// bounds from server data, and the handlers below send whatever is current.
    /// </summary>
    [SerializeField]
    private long MinBet;
    [SerializeField]
    private long MaxBet;
    /// <summary>
    /// Root of the raise popup; its dialog holds a BetCallController whose Curbet is read back in
    /// CallPopupAction.
    /// </summary>
    [SerializeField]
    private GameObject ToPopUp;

    /// <summary>
    /// Set to true when a request goes out and to false when a matching reply is handled, so the
    /// loading indicator appears only for slow replies.
    /// </summary>
    private bool sendData;
    // Use this for initialization
    protected override void Start()
    {
        base.Start();
    }

    // Update is called once per frame
    protected override void Update()
    {
        base.Update();
    }

    #region ACTION

    /// <summary>
    /// Sends the call/check request at the current MinBet with the flag false. Example: MinBet 500
    /// sends 500; MinBet 0 sends 0, matching the "Xem Bài" label set by checkMyTurn.
    /// </summary>
    public void ViewCardAction()
    {
        sendData = true;
        StartCoroutine(TienLenShowLoading("Xem bài"));
        UDPConnection.getInstance().sendRequest(RequestDataModel.XiToCallAction(this.MinBet, _MatchManager.Match_id, false));
    }
    /// <summary>
    /// Sends nothing itself; it opens the raise popup and seeds the bet slider with this turn's
    /// bounds and the match's minimum bet, and CallPopupAction or CallAllInPopupAction sends the
    /// request later.
    /// </summary>
    public void ToAction()
    {
        ToPopUp.SetActive(true);
        DialogManager dialog = ToPopUp.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>();
        dialog.showDialog(true);
        BetCallController BetCall = ToPopUp.GetComponent<CanvasManager>().Dialog.GetComponent<BetCallController>();
        BetCall.setBetValue(MinBet, MaxBet, _MatchManager.MinBet);
    }
    /// <summary>
    /// Same request as ViewCardAction but with the flag true; the flag is set after sending here,
    /// while ViewCardAction sets it first.
    /// </summary>
    public void UpboAction()
    {
        UDPConnection.getInstance().sendRequest(RequestDataModel.XiToCallAction(this.MinBet, _MatchManager.Match_id, true));
        sendData = true;
        StartCoroutine(TienLenShowLoading("Úp bỏ"));
    }
    /// <summary>
    /// Closes the popup, then sends the amount the player chose in BetCallController.Curbet.
    /// </summary>
    public void CallPopupAction()
    {
        DialogManager dialog = ToPopUp.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>();
        dialog.CloseAction();
        BetCallController BetCall = ToPopUp.GetComponent<CanvasManager>().Dialog.GetComponent<BetCallController>();
        UDPConnection.getInstance().sendRequest(RequestDataModel.XiToCallAction(BetCall.Curbet, _MatchManager.Match_id, false));
        sendData = true;
        StartCoroutine(TienLenShowLoading("Tố"));
    }
    /// <summary>
    /// Sends MaxBet as the raise amount, without reading the popup's chosen value.
    /// </summary>
    public void CallAllInPopupAction()
    {
        DialogManager dialog = ToPopUp.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>();
        dialog.CloseAction();
        UDPConnection.getInstance().sendRequest(RequestDataModel.XiToCallAction(this.MaxBet, _MatchManager.Match_id, false));
        sendData = true;
        StartCoroutine(TienLenShowLoading("Tố Hết"));
    }
    /// <summary>
    /// Waits 0.15 s and shows the loading indicator only if no reply has cleared sendData by then;
    /// a reply that arrives sooner suppresses it.
    /// </summary>
    IEnumerator TienLenShowLoading(string msg)
    {
        yield return new WaitForSeconds(0.15f);
        if (sendData)
        {
            showProgressLoadingIngame(msg);
        }
    }

    /// <summary>
    /// The clicked button's GameObject name is sent as the card data, so those buttons must be
    /// named with the card identifiers that OpenXiToCard expects.
    /// </summary>
    public void SelectCardAction()
    {
        string data = EventSystem.current.currentSelectedGameObject.name;
        UDPConnection.getInstance().sendRequest(RequestDataModel.OpenXiToCard(data, _MatchManager.Match_id));
        DialogManager dialog = SelectCard.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>();
        dialog.CloseAction();
        sendData = true;
        StartCoroutine(TienLenShowLoading("Chọn bài..."));
    }
    #endregion


    #region EVENT HANDLE

    /// <summary>
    /// Deals the opening hand: the first pass clears every seat and marks it as thinking, the
    /// second draws the real cards only into the local player's hand and two face-down cards for
    /// each other player.
    /// </summary>
    void drawCardGetPokerXito(string Cards)
    {

        for (int i = 0; i < _MatchManager.ListPlayer.Count; i++)
        {
            _MatchManager.ListPlayer[i].PlayerUI.GetComponent<IngamePlayerController>().ResetUI();
            _MatchManager.ListPlayer[i].PlayerUI.GetComponent<IngamePlayerController>().PlayerThingking(true);
        }
        Debug.Log("Chia bài: " + Cards);
        for (int i = 0; i < _MatchManager.ListPlayer.Count; i++)
        {
            UserModel data = _MatchManager.ListPlayer[i];
            if (data.Uid == myPlayer.Uid)
            {
                Debug.Log("chia bài cho mình: " + Cards);
                data.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>().DrawCard(CenterCard, Cards);
            }
            else
            {
                Debug.Log("chia bài cho người chơi khác");
                data.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>().DrawBlindCard(CenterCard, 2);
            }
        }
    }
    /// <summary>
    /// Enables the three action buttons only for the seat whose uid matches the local player. It
    /// reads MinBet, so callers assign the new MinBet before calling it. Example: MinBet 500 gives
    /// the call button "Theo " plus 500 formatted; MinBet 0 gives "Xem Bài".
    /// </summary>
    private void checkMyTurn(int uid)
    {
        Debug.Log("check myturn: " + uid + "=====" + BaseGameController.myPlayer.Uid);
        if (uid == BaseGameController.myPlayer.Uid)
        {

            // All three buttons are switched together; the else branch disables the same set.
            BtnXemBai.GetComponent<Button>().interactable = true;
            BtnTo.GetComponent<Button>().interactable = true;
            BtnUpBo.GetComponent<Button>().interactable = true;
            if (MinBet > 0)
            {
                BtnXemBai.GetComponentInChildren<Text>().text = "Theo " + MPHelper.FormatMoney(MinBet);
            }
            else
            {
                BtnXemBai.GetComponentInChildren<Text>().text = "Xem Bài";
            }
        }
        else
        {
            BtnXemBai.GetComponent<Button>().interactable = false;
            BtnTo.GetComponent<Button>().interactable = false;
            BtnUpBo.GetComponent<Button>().interactable = false;
        }
    }
    /// <summary>
    /// Starts a betting round from server data: bet bounds and next turn id are stored right away
    /// on the calling thread, and the seat redraw is queued to the main thread.
    /// </summary>
    private void XiToNewRound(IDictionary response)
    {
        IList _ListPlayer = (IList)response["33"];

        this.MinBet = long.Parse(response["28"].ToString());
        this.MaxBet = long.Parse(response["29"].ToString());
        int nextId = int.Parse(response["nextID"].ToString());
        // Only a value of 1 under key 34 counts as visible; any other number is false.
        bool cardVisible = short.Parse(response["34"].ToString()) == 1 ? true : false;
        _MatchManager.curTurnId = nextId;

        UnityMainThreadDispatcher.Instance().Enqueue(
          new Action(() =>
          {
              checkMyTurn(nextId);
              // Clears thinking marks and bet badges on every seat before marking only the next
              // player, so the previous turn's highlight does not stay on.
              for (int i = 0; i < ListPlayerUI.Length; i++)
              {
                  ListPlayerUI[i].GetComponent<IngamePlayerController>().PlayerThingking(false);
                  ListPlayerUI[i].GetComponent<IngamePlayerController>().RemoveBetStatus();
              }
              UserModel nextPlayer = _MatchManager.GetPlayerByUid(nextId);
              if (nextPlayer != null)
              {
                  nextPlayer.PlayerUI.GetComponent<IngamePlayerController>().PlayerThingking(true);
              }
              for (int i = 0; i < _ListPlayer.Count; i++)
              {
                  XiToTurnUser PlayerData = new XiToTurnUser();
                  PlayerData.PasterData((IDictionary)_ListPlayer[i]);
                  UserModel PlayerUIData = _MatchManager.GetPlayerByUid(PlayerData.Uid);
                  // Players in the payload who are not at this table are skipped.
                  if (PlayerUIData != null)
                  {

                      PlayerUIData.Money = PlayerData.Cash;
                      PlayerUIData.CardType = PlayerData.CardType;
                      PlayerUIData.ForcusCard = PlayerData.ForcusCards;
                      // Visible round: every player's cards are drawn face up, and focus cards are
                      // highlighted only for the local player.
                      if (cardVisible)
                      {
                          PlayerUIData.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>().DrawCard(CenterCard, PlayerData.cards);
                          if (PlayerData.ForcusCards.Length > 0 && PlayerUIData.Uid == myPlayer.Uid)
                          {
                              PlayerUIData.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>().ShowForcusCard(PlayerData.ForcusCards);
                          }
                      }
                      else
                      {
                          // Hidden round: the local player draws and opens their own cards, while
                          // each other player gets one face-down card added.
                          if (PlayerUIData.Uid == myPlayer.Uid)
                          {
                              PlayerUIData.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>().DrawCard(CenterCard, PlayerData.cards);
                              PlayerUIData.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>().OpenCard(PlayerData.cards);
                          }
                          else
                          {
                              PlayerUIData.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>().DrawBlindCard(CenterCard, 1);
                          }
                      }
                  }

              }
          }));

    }
    /// <summary>
    /// Applies one player's betting move. Both players are looked up and MinBet/MaxBet are updated
    /// before queuing, so checkMyTurn inside the queued action already labels the call button with
    /// the new minimum.
    /// </summary>
    private void XitoTurnAction(IDictionary response)
    {
        XiToTurnModel _turnModel = new XiToTurnModel();
        _turnModel.PasterData(response);
        UserModel _curPlayer = _MatchManager.GetPlayerByUid(_turnModel.CurID);
        UserModel _nextPlayer = _MatchManager.GetPlayerByUid(_turnModel.NextID);
        _MatchManager.curTurnId = _turnModel.NextID;
        this.MinBet = _turnModel.MinBet;
        this.MaxBet = _turnModel.MaxBet;
        UnityMainThreadDispatcher.Instance().Enqueue(
       new Action(() =>
       {

           TotalBet.text = "Tổng: " + MPHelper.FormatMoney(_turnModel.TotalBet);
           // The acting player's money, bet and bet-type badge are updated only when that uid is
           // seated here; the pot label and turn buttons update either way.
           if (_curPlayer != null)
           {
               _curPlayer.PlayerUI.GetComponent<IngamePlayerController>().PlayerThingking(false);
               _curPlayer.MoneyBet = _turnModel.CurBet;

               _curPlayer.Money = _turnModel.Cash;
               _curPlayer.PlayerUI.GetComponent<IngamePlayerController>().UpdateData(_curPlayer);
               _curPlayer.PlayerUI.GetComponent<IngamePlayerController>().UpdateBetStatus(_turnModel.BetType);
           }
           checkMyTurn(_turnModel.NextID);
           if (_nextPlayer != null)
           {
               _nextPlayer.PlayerUI.GetComponent<IngamePlayerController>().PlayerThingking(true);
           }
       }));

    }

    /// <summary>
    /// The one-second delay lets the match-end redraw finish before focus cards are highlighted;
    /// players with no focus cards are skipped.
    /// </summary>
    IEnumerator ShowForcusCardMatchEnd(XiToTurnUser _endUserData, UserModel _playerData)
    {
        yield return new WaitForSeconds(1.0f);
        if (_endUserData.ForcusCards.Length > 0)
        {
            _playerData.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>().ShowForcusCard(_endUserData.ForcusCards);
        }

    }
    /// <summary>
    /// The base handler runs first. A reply with no code under key 9 is ignored; code 0 only clears
    /// sendData and stops. Otherwise sendData is cleared for any nonzero header, and the header
    /// picks the branch.
    /// </summary>
    public override void pasterDataResponse(IDictionary response)
    {
        base.pasterDataResponse(response);

        if (response["9"] == null)
        {
            return;
        }
        string header = response["0"].ToString();
        int Code = Convert.ToInt32(response["9"].ToString());
        if (Code == 0)
        {
            sendData = false;
            return;
        }
        else
        {
            if (int.Parse(header) != 0)
            {
                sendData = false;
            }
        }

        switch (int.Parse(header))
        {
            case (int)GameResquest.PLAY_GAME_RESULT:
                {
                    // Parsing runs inside Task.Run. The player order is re-sorted and IsPlaying is
                    // set before the UI action is queued, so UpdateUI and dealing see the new
                    // seating.
                    Task.Run(() =>
                    {
                        _MatchManager.MatchNumb = int.Parse(response["a"].ToString());
                        long potMoney = long.Parse(response["c"].ToString());
                        string Cards = response["b"].ToString();
                        IList listUser = (IList)response["d"];
                        _MatchManager.ResortPlayerWithOrder(listUser);
                        _MatchManager.IsPlaying = true;
                        UnityMainThreadDispatcher.Instance().Enqueue(
                           new Action(() =>
                           {
                               TotalBet.text = "Tổng: " + MPHelper.FormatMoney(potMoney);
                               UpdateUI();
                               drawCardGetPokerXito(Cards);
                               updateMatchDetail();
                               // After dealing, the card-pick dialog opens with the dealt cards;
                               // SelectCardAction later sends the chosen one.
                               SelectCard.SetActive(true);
                               DialogManager dialog = SelectCard.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>();
                               XitoSelectCardController xitoDialog = SelectCard.GetComponent<CanvasManager>().Dialog.GetComponent<XitoSelectCardController>();
                               xitoDialog.SetSelectCard(Cards);
                               dialog.showDialog(true);
                           }));
                    }, 0);
                    break;
                }
            case (int)GameResquest.JOIN_TURN:
                {
                    Task.Run(() =>
                    {

                        // Key 20 equal to 1 means a player revealed a card; otherwise key 14
                        // chooses between starting a new round (1) and a plain betting turn.
                        bool openCarded = short.Parse(response["20"].ToString()) == 1 ? true : false;
                        if (openCarded)
                        {

                            string _openCard = response["21"].ToString();
                            long money = long.Parse(response["2"].ToString());
                            int uid = int.Parse(response["3"].ToString());
                            long currBet = long.Parse(response["23"].ToString());
                            UserModel playerTurn = _MatchManager.GetPlayerByUid(uid);
                            playerTurn.Money = money;
                            playerTurn.MoneyBet = currBet;
                            long potMoney = long.Parse(response["22"].ToString());
                            UnityMainThreadDispatcher.Instance().Enqueue(
                               new Action(() =>
                               {
                                   playerTurn.PlayerUI.GetComponent<IngamePlayerController>().PlayerThingking(false);
                                   playerTurn.PlayerUI.GetComponent<IngamePlayerController>().UpdateData(playerTurn);
                                   TotalBet.text = "Tổng: " + MPHelper.FormatMoney(potMoney);
                                   // The local player flips the named card in their own hand and
                                   // their pick dialog closes; another seat reveals it on one of
                                   // its face-down cards.
                                   if (playerTurn.Uid == myPlayer.Uid)
                                   {
                                       playerTurn.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>().OpenCard(_openCard);
                                       DialogManager dialog = SelectCard.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>();
                                       dialog.CloseAction();
                                   }
                                   else
                                   {
                                       playerTurn.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>().OpenBlind(1, _openCard);
                                   }
                               }));
                        }
                        else
                        {
                            bool cardVisble = short.Parse(response["14"].ToString()) == 1 ? true : false;
                            if (cardVisble)
                            {
                                XiToNewRound(response);
                            }
                            else
                            {
                                XitoTurnAction(response);
                            }
                        }

                    }, 0);

                    break;
                }

            case (int)GameResquest.MATCH_END:
                {
                    // All seats are reset on the main thread first. Parsing then moves into
                    // Task.Run, and each player's result is queued back as its own action.
                    UnityMainThreadDispatcher.Instance().Enqueue(
                       new Action(() =>
                       {
                           for (int i = 0; i < _MatchManager.ListPlayer.Count; i++)
                           {
                               _MatchManager.ListPlayer[i].PlayerUI.GetComponent<IngamePlayerController>().ResetUI();
                               _MatchManager.ListPlayer[i].PlayerUI.GetComponent<IngamePlayerController>().PlayerThingking(false);
                           }
                           Task.Run(() =>
                           {
                               _MatchManager.IsPlaying = false;
                               IList listUser = (IList)response["l"];
                               for (int i = 0; i < listUser.Count; i++)
                               {
                                   XiToTurnUser _endUserData = new XiToTurnUser();
                                   _endUserData.PasterDataMatchEnd((IDictionary)listUser[i]);
                                   UnityMainThreadDispatcher.Instance().Enqueue(
                                       new Action(() =>
                                       {
                                           // Result rows for players no longer at the table are
                                           // skipped.
                                           UserModel playerUIData = _MatchManager.GetPlayerByUid(_endUserData.Uid);
                                           if (playerUIData == null)
                                           {
                                               return;
                                           }
                                           playerUIData.Money = _endUserData.Cash;
                                           playerUIData.IsOutGame = _endUserData.OutGame;
                                           playerUIData.PlayerUI.GetComponent<IngamePlayerController>().UpdateData(playerUIData);
                                           playerUIData.PlayerUI.GetComponent<IngamePlayerController>().EndgameStatus(_endUserData);
                                           // Folded players are redrawn with five face-down cards;
                                           // the rest show their real cards from the result.
                                           if (_endUserData.IsFold)
                                           {
                                               playerUIData.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>().DrawBlindCard(CenterCard, 5);
                                           }
                                           else
                                           {
                                               playerUIData.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>().DrawCard(CenterCard, _endUserData.cards);
                                           }
                                           // Every listed player is marked not ready, so a new
                                           // match needs a fresh ready signal.
                                           playerUIData.Ready = false;
                                           StartCoroutine(ShowForcusCardMatchEnd(_endUserData, playerUIData));

                                       }));
                               }
                               // Queued after all per-player actions so the table refresh follows
                               // their money and status updates.
                               UnityMainThreadDispatcher.Instance().Enqueue(
                               new Action(() =>
                               {
                                   UpdateUI();
                               }));
                           }, 0);
                       }));

                    break;
                }
        }
    }
    #endregion
}
