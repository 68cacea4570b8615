/*
 * Runs the client side of a turn-based card match. It shows and hides four action buttons, sends
 * play and pass requests over UDP, and draws deals, turns and end results from server responses.
 * Each server message reaches pasterDataResponse, which parses it on a background task and passes
 * the UI work to the main thread through UnityMainThreadDispatcher, so coroutines and GameObject
 * calls run only there. UpdateMatchStatus runs at Start and after each deal: it waits for loading,
 * restores button state and cached cards, then replays queued responses. _MatchManager.curTurnId
 * is the shared turn state that the button setup and checkMyturn read.
 */
using BeardedManStudios.Threading;
using System.Collections;
using System.Collections.Generic;
using System.Timers;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// _MatchManager, myPlayer, CenterCard, CenterPlayingCard, ListPlayerUI, BtnStart, BtnReady,
/// UpdateUI and ShowCoin are not declared here and are reached through the base controller.
/// </summary>
public class PlayTienLenController : BaseGamePlayController<IngamePlayerController>
{
    /// <summary>
    /// The four buttons are shown or hidden together by UpdateMatchStatus and TienLenMatchEnd. Only
    /// BtnDanh and BtnBoLuot also switch their interactable state by turn.
    /// </summary>
    [SerializeField]
    public GameObject BtnDanh;
    [SerializeField]
    public GameObject BtnXepBai;
    [SerializeField]
    public GameObject BtnBoLuot;
    [SerializeField]
    private GameObject BtnBoChon;

    /// <summary>
    /// Set true when a play or pass request goes out. pasterDataResponse clears it on a status-0
    /// reply or on any reply with a nonzero code, and TienLenShowLoading checks it after its delay.
    /// </summary>
    private bool sendData = false;

    /// <summary>
    /// The coroutine can start at once because it waits for isFinishLoad itself before touching
    /// match state.
    /// </summary>
    protected override void Start()
    {
        base.Start();
        StartCoroutine(UpdateMatchStatus());
    }

    protected override void Update()
    {
        base.Update();
    }

    /// <summary>
    /// Brings buttons, turn indicators and cached cards in line with _MatchManager, then applies
    /// responses queued in listRespone. It is started again after each deal.
    /// </summary>
    private IEnumerator UpdateMatchStatus()
    {
        // Unity treats a yielded value that is not one of its wait instructions as "resume next
        // frame", so this loop polls isFinishLoad once per frame.
        while(!isFinishLoad)
        {
            yield return false;
        }
        // With no match in progress, every action button is hidden whatever the player's role.
        if (!_MatchManager.IsPlaying)
        {
            BtnDanh.SetActive(false);
            BtnBoLuot.SetActive(false);
            BtnXepBai.SetActive(false);
            BtnBoChon.SetActive(false);
        }
        else
        {
            // The match's own UserModel is read here because IsObserve and PlayerUI live on the
            // entry in the match list.
            UserModel _myPlayer = _MatchManager.GetPlayerByUid(myPlayer.Uid);
            // Observers see no buttons, only a notification to wait for the round to end.
            if (_myPlayer.IsObserve)
            {
                BtnDanh.SetActive(false);
                BtnBoLuot.SetActive(false);
                BtnXepBai.SetActive(false);
                BtnBoChon.SetActive(false);
                ShowNotificatonOnGame("Bàn đang chơi vui lòng đợi hết ván.");
            }
            else
            {
                BtnDanh.SetActive(true);
                BtnBoLuot.SetActive(true);
                BtnXepBai.SetActive(true);
                BtnBoChon.SetActive(true);
                // The thinking indicator goes on whoever holds curTurnId. Play and pass are
                // clickable only when that is the local player.
                if (_MatchManager.curTurnId == _myPlayer.Uid)
                {
                    _myPlayer.PlayerUI.GetComponent<IngamePlayerController>().PlayerThingking(true);
                    BtnDanh.GetComponent<Button>().interactable = true;
                    BtnBoLuot.GetComponent<Button>().interactable = true;
                }
                else
                {
                    BtnDanh.GetComponent<Button>().interactable = false;
                    BtnBoLuot.GetComponent<Button>().interactable = false;
                    UserModel currentPlayer = _MatchManager.GetPlayerByUid(_MatchManager.curTurnId);
                    if(currentPlayer != null)
                    {
                        currentPlayer.PlayerUI.GetComponent<IngamePlayerController>().PlayerThingking(true);
                    }
                }
            }
        }

        // TienLenComponent holds a cached hand and the last played cards. Each is emptied after
        // use so a later run of this coroutine does not draw them a second time.
        if(_MatchManager.TienLenComponent != null)
        {
            if(_MatchManager.TienLenComponent.cards.Length > 0)
            {
                Debug.Log("Chia bài: " + _MatchManager.TienLenComponent.cards);
                // The local player gets face-up cards from the cached string. Each other seated
                // player gets 13 face-down cards, and observers get nothing.
                for (int i = 0; i < _MatchManager.ListPlayer.Count; i++)
                {
                    UserModel player = _MatchManager.ListPlayer[i];
                    if (player.Uid == myPlayer.Uid && !player.IsObserve)
                    {
                        Debug.Log("chia bài cho mình: " + _MatchManager.TienLenComponent.cards);
                        player.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>().DrawCard(CenterCard, _MatchManager.TienLenComponent.cards);
                    }
                    else if (!player.IsObserve)
                    {
                        Debug.Log("chia bài cho người chơi khác");
                        player.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>().DrawBlindCard(CenterCard, 13);
                    }
                }
            }
            // The hand cache is cleared even when it was already empty, so it is always empty
            // after this block.
            _MatchManager.TienLenComponent.cards = string.Empty;
            if(_MatchManager.TienLenComponent.lastCards.Length > 0)
            {
                // The cached last play is shown in the centre, starting from CenterCard's
                // position, with no hand card objects to move.
                CenterPlayingCard.GetComponent<CenterCardPlaying>().SetPlayingCard(_MatchManager.TienLenComponent.lastCards, null, CenterCard.transform.position);
                _MatchManager.TienLenComponent.lastCards = string.Empty;
            }
        }

        // Queued responses are applied in list order through pasterDataResponse. The list is then
        // cleared so they are not applied again.
        if (listRespone.Count > 0)
        {
            foreach (IDictionary respone in listRespone)
            {
                pasterDataResponse(respone);
            }
            listRespone.Clear();
        }
    }

    /// <summary>
    /// Waits 0.15 s before showing the loading view. It shows nothing if a reply has cleared
    /// sendData in the meantime, so fast replies never bring up the loading view.
    /// </summary>
    private IEnumerator TienLenShowLoading(string msg)
    {
        yield return new WaitForSeconds(0.15f);
        if (sendData)
        {
            showProgressLoadingIngame(msg);
        }
    }

    /// <summary>
    /// Sends the cards selected in the local hand as a play. The final false separates a play from
    /// a pass; BoLuotAction sends an empty card string with true.
    /// </summary>
    public void DanhAction()
    {
        UserModel _myPlayer = _MatchManager.GetPlayerByUid(myPlayer.Uid);
        string cards = _myPlayer.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>().GetListCardSelect();
        // With nothing selected the method returns before setting sendData, so no request and no
        // loading view follow.
        if(cards.Length == 0)
        {
            return;
        }
        sendData = true;
        StartCoroutine(TienLenShowLoading("Đánh bài"));
        UDPConnection.getInstance().sendRequest(RequestDataModel.PlayerPlayCard(_MatchManager.Match_id, cards, false));
    }

    /// <summary>
    /// Sends a pass with no turn check of its own. Out-of-turn clicks are blocked only by
    /// checkMyturn making the button non-interactable.
    /// </summary>
    public void BoLuotAction()
    {
        sendData = true;
        StartCoroutine(TienLenShowLoading("Bỏ lượt"));
        UDPConnection.getInstance().sendRequest(RequestDataModel.PlayerPlayCard(_MatchManager.Match_id, string.Empty, true));
    }

    /// <summary>
    /// Applies a fresh deal. The first loop resets every player's UI and flags; the second loop
    /// gives out the cards.
    /// </summary>
    private void drawCardGetPokerTienLen(string Cards)
    {
        //reset user ui
        for (int i = 0; i < _MatchManager.ListPlayer.Count; i++)
        {
            _MatchManager.ListPlayer[i].PlayerUI.GetComponent<IngamePlayerController>().ResetUI();
            _MatchManager.ListPlayer[i].PlayerUI.GetComponent<IngamePlayerController>().PlayerThingking(false);
            // TienLenMatchEnd marks every player as observing, so clearing IsObserve and IsOutGame
            // here returns all listed players to play for the new deal.
            _MatchManager.ListPlayer[i].IsObserve = false;
            _MatchManager.ListPlayer[i].IsOutGame = false;
        }
        Debug.Log("Chia bài: " + Cards);
        //Chia bài cho người chơi
        for (int i = 0; i< _MatchManager.ListPlayer.Count; i++)
        {
            UserModel player = _MatchManager.ListPlayer[i];
            // Unlike UpdateMatchStatus, this deal skips no one. The local player gets the dealt
            // string face up and everyone else 13 face-down cards.
            if(player.Uid == myPlayer.Uid)
            {
                Debug.Log("chia bài cho mình: " + Cards);
                player.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>().DrawCard(CenterCard, Cards);
            }
            else
            {
                Debug.Log("chia bài cho người chơi khác");
                player.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>().DrawBlindCard(CenterCard, 13);
            }
        }
    }

    /// <summary>
    /// Reads the code from key "0" and the status from key "9" after the base class has handled the
    /// response. Codes 3, 4 and 5 start a deal, a turn and a match end; any other code ends at the
    /// switch with no effect here.
    /// </summary>
    public override void pasterDataResponse(IDictionary response)
    {
        base.pasterDataResponse(response);
        // A response without a status key is ignored entirely, and sendData is left as it is.
        if (response["9"] == null)
        {
            return;
        }
        string code = response["0"].ToString();
        int _status = System.Convert.ToInt32(response["9"].ToString());
        // A status of 0 clears sendData and stops, so none of the switch cases run. For example,
        // code 4 with status 0 applies no turn, while code 4 with status 1 clears sendData and
        // queues TienLenMatchTurn.
        if (_status == 0)
        {
            sendData = false;
            return;
        }
        else if (int.Parse(code) != 0)
        {
            sendData = false;
        }
        // int.Parse throws if the code is not numeric. A nonzero status with code 0 leaves
        // sendData set and matches no case.
        switch (int.Parse(code))
        {
            // Reads match number "a", the card string "b", the first player's uid "c" and the seat
            // order "d" on the worker task. Everything that touches the scene is queued for the
            // main thread.
            case 3:
                Debug.Log("GET_POKER: ");
                Task.Run(() =>
                {
                    _MatchManager.MatchNumb = int.Parse(response["a"].ToString());
                    string cards = response["b"].ToString();
                    int begin_uid = int.Parse(response["c"].ToString());
                    IList orderList = (IList)response["d"];
                    UnityMainThreadDispatcher.Instance().Enqueue(() =>
                    {
                        MPSoundManager.getInstance().PlaySound("chiabai");
                        //sort player with order
                        _MatchManager.ResortPlayerWithOrder(orderList);

                        _MatchManager.IsPlaying = true;
                        _MatchManager.curTurnId = begin_uid;
                        //update ui for match
                        UpdateUI();
                        drawCardGetPokerTienLen(cards);

                        UserModel beginPlayer = _MatchManager.GetPlayerByUid(begin_uid);
                        if (beginPlayer != null)
                        {
                            beginPlayer.PlayerUI.GetComponent<IngamePlayerController>().PlayerThingking(true);
                        }

                        // The status coroutine re-enables the buttons and sets interactable by
                        // curTurnId, now that IsPlaying is true and IsObserve has been cleared by
                        // the deal.
                        StartCoroutine(UpdateMatchStatus());
                        updateMatchDetail();
                    });
                }, 0);
                break;
            case 4:
                // The turn is parsed into a TienLenTurnModel off the main thread. Only the
                // finished model is handed to the coroutine.
                Task.Run(() =>
                {
                    TienLenTurnModel _turnModel = new TienLenTurnModel();
                    _turnModel.PasterdataMatchTurn(response);
                    UnityMainThreadDispatcher.Instance().Enqueue(() =>
                    {
                        StartCoroutine(TienLenMatchTurn(_turnModel));
                    });
                }, 0);
                break;
            case 5:
                // The end result is parsed into a TienLenMatchEndModel off the main thread in the
                // same way.
                Task.Run(() =>
                {
                    TienLenMatchEndModel _endModel = new TienLenMatchEndModel();
                    _endModel.PasterdataMatchEnd(response);
                    UnityMainThreadDispatcher.Instance().Enqueue(() =>
                    {
                        StartCoroutine(TienLenMatchEnd(_endModel));
                    });
                }, 0);
                break;
        }
    }

    /// <summary>
    /// Counts plays since the last new round and is passed to CheckCardPlaySound. Two turns after a
    /// new round it is 2; a turn flagged isNewRound sets it back to 0.
    /// </summary>
    private int turnCount = 0;
    /// <summary>
    /// Makes play and pass clickable only while curTurnId is the local uid.
    /// </summary>
    private void checkMyturn()
    {
        if(_MatchManager.curTurnId == myPlayer.Uid)
        {
            BtnDanh.GetComponent<Button>().interactable = true;
            BtnBoLuot.GetComponent<Button>().interactable = true;
        }
        else
        {
            BtnDanh.GetComponent<Button>().interactable = false;
            BtnBoLuot.GetComponent<Button>().interactable = false;
        }
    }

    /// <summary>
    /// Applies one turn to the board: the cards played, the hand-off to the next player, any pass,
    /// a new round, finished players and any "fight" payout. It ends with checkMyturn.
    /// </summary>
    private IEnumerator TienLenMatchTurn(TienLenTurnModel _turnModel)
    {
        // Yields once, so the turn is applied on a later frame than the dispatcher call that
        // started it.
        yield return true;
        // Action 10 carries the local hand for a resync and skips all other turn handling,
        // including checkMyturn.
        if (_turnModel.action == 10)
        {
            RedrawLostCard(_turnModel);
        }
        else
        {
            UserModel currPlayerTurn = _MatchManager.GetPlayerByUid(_turnModel.currID);
            // curTurnId moves to nextId before anything else, so the checkMyturn call at the end
            // already sees the new turn holder.
            _MatchManager.curTurnId = _turnModel.nextId;
            if (currPlayerTurn != null)
            {
                currPlayerTurn.PlayerUI.GetComponent<IngamePlayerController>().PlayerThingking(false);
                if (_turnModel.cards.Length > 0)
                {
                    _MatchManager.CheckCardPlaySound(_turnModel.cards, turnCount);
                    // For the local player, GetListCardPlay finds the matching card objects in the
                    // hand so those objects move to the centre. For others the cards start from
                    // their hand view with no objects passed.
                    if (_turnModel.currID == myPlayer.Uid)
                    {
                        List<GameObject> _listCardPlaying = currPlayerTurn.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>().GetListCardPlay(_turnModel.cards);
                        CenterPlayingCard.GetComponent<CenterCardPlaying>().SetPlayingCard(_turnModel.cards, _listCardPlaying, currPlayerTurn.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.transform.position);
                    }
                    else
                    {
                        CenterPlayingCard.GetComponent<CenterCardPlaying>().SetPlayingCard(_turnModel.cards, null, currPlayerTurn.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.transform.position);
                    }
                }
            }
            UserModel nextPlayerTurn = _MatchManager.GetPlayerByUid(_turnModel.nextId);
            if (nextPlayerTurn != null)
            {
                nextPlayerTurn.PlayerUI.GetComponent<IngamePlayerController>().PlayerThingking(true);
                // When the turn passes to the local player, the hand size is checked against the
                // server's count in nextNumbCard.
                if (nextPlayerTurn.Uid == myPlayer.Uid)
                {
                    ChecklostCard(_turnModel.nextNumbCard);
                }
            }
            // The player who passed gets bet status 5 and the fold sound plays.
            if (_turnModel.isGiveUp)
            {
                MPSoundManager.getInstance().PlaySound("fold");
                if (currPlayerTurn != null)
                {
                    currPlayerTurn.PlayerUI.GetComponent<IngamePlayerController>().UpdateBetStatus(5);
                }
            }
            // A new round clears every seat's bet status and resets turnCount. The centre is
            // cleared with RemoveCardTLMN if this turn also played cards, and with ResetCardPlay
            // otherwise.
            if (_turnModel.isNewRound)
            {
                //remove card play
                turnCount = 0;
                for (int i = 0; i < ListPlayerUI.Length; i++)
                {
                    ListPlayerUI[i].GetComponent<IngamePlayerController>().RemoveBetStatus();
                }
                if(_turnModel.cards.Length > 0)
                {
                    CenterPlayingCard.GetComponent<CenterCardPlaying>().RemoveCardTLMN();
                }
                else
                {
                    CenterPlayingCard.GetComponent<CenterCardPlaying>().ResetCardPlay();
                }
            }
            else
            {
                turnCount++;
            }
            // Each player listed in toiList is shown their rank and has the cards in hand cleared.
            if (_turnModel.toiList.Count > 0)
            {
                for (int i = 0; i < _turnModel.toiList.Count; i++)
                {
                    TienLenToiListModel _toiListModel = _turnModel.toiList[i];
                    UserModel _userFinish = _MatchManager.GetPlayerByUid(_toiListModel.uid);
                    if (_userFinish != null)
                    {
                        _userFinish.PlayerUI.GetComponent<IngamePlayerController>().TLMNEndRank(_toiListModel.rank);
                        _userFinish.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>().ClearOnHandCard();
                    }
                }
            }
            // The fighter is shown +money and the other player -money; money 2000 shows +2000 and
            // -2000. The coin animation flies from the losing seat to the fighter, and nothing is
            // shown if either uid is missing.
            if (_turnModel.isFight)
            {
                UserModel playerFight = _MatchManager.GetPlayerByUid(_turnModel.fighterID);
                UserModel playerBeFight = _MatchManager.GetPlayerByUid(_turnModel.beFightedId);
                if (playerFight != null && playerBeFight != null)
                {
                    Debug.Log("Bị chặt + " + _turnModel.money + "player chat: " + playerFight.UserName + "  Player bi chat: " + playerBeFight.UserName);
                    playerFight.PlayerUI.GetComponent<IngamePlayerController>().ShowMoney(_turnModel.money);
                    playerBeFight.PlayerUI.GetComponent<IngamePlayerController>().ShowMoney(_turnModel.money * -1);
                    ShowCoin(playerBeFight.PlayerUI.transform.root.gameObject, playerBeFight.PlayerUI, playerFight.PlayerUI, new Vector3(30, 70, 0));
                }
            }
            checkMyturn();
        }
    }

    /// <summary>
    /// Shows the final play, applies each player's result, then closes the match. It ends the match
    /// by marking everyone as observing, hiding the buttons and starting the end and reset
    /// coroutines.
    /// </summary>
    private IEnumerator TienLenMatchEnd(TienLenMatchEndModel _endModel)
    {
        UserModel currPlayerTurn = _MatchManager.GetPlayerByUid((int)_endModel.uidWin);
        if (currPlayerTurn != null)
        {
            currPlayerTurn.PlayerUI.GetComponent<IngamePlayerController>().PlayerThingking(false);
            if (_endModel.lastCards.Length > 0)
            {
                // A positive uidTurn means the last cards came from that player's hand. Otherwise
                // they are drawn from the winner's hand.
                if (_endModel.uidTurn > 0)
                {
                    UserModel turnPlayer = _MatchManager.GetPlayerByUid(_endModel.uidTurn);
                    if(_endModel.uidTurn == myPlayer.Uid)
                    {
                        List<GameObject> _listCardPlaying = turnPlayer.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>().GetListCardPlay(_endModel.lastCards);
                        CenterPlayingCard.GetComponent<CenterCardPlaying>().SetPlayingCard(_endModel.lastCards, _listCardPlaying, turnPlayer.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.transform.position);
                    }
                    else if (turnPlayer != null)
                    {
                        CenterPlayingCard.GetComponent<CenterCardPlaying>().SetPlayingCard(_endModel.lastCards, null, turnPlayer.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.transform.position);
                    }
                }
                else
                {
                    if (_endModel.uidWin == myPlayer.Uid)
                    {
                        List<GameObject> _listCardPlaying = currPlayerTurn.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>().GetListCardPlay(_endModel.lastCards);
                        CenterPlayingCard.GetComponent<CenterCardPlaying>().SetPlayingCard(_endModel.lastCards, _listCardPlaying, currPlayerTurn.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.transform.position);
                    }
                    else
                    {
                        CenterPlayingCard.GetComponent<CenterCardPlaying>().SetPlayingCard(_endModel.lastCards, null, currPlayerTurn.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.transform.position);
                    }
                }
            }
        }
        UserModel winPlayer = _MatchManager.GetPlayerByUid((int)_endModel.uidWin);
        // perfectType -1 and every other value take separate result loops. They differ in how
        // hands, ranks and the end status are shown.
        if (_endModel.perfectType == -1)
        {
            for (int i = 0; i < _endModel.ListPlayerResult.Count; i++)
            {
                EndResultModel _endResult = _endModel.ListPlayerResult[i];
                UserModel _userModel = _MatchManager.GetPlayerByUid((int)_endResult.uid);
                if (_userModel == null)
                {
                    continue;
                }
                // Money is set from cash, while ShowMoney below uses money, the change. The local
                // player's balance and out-of-game flag are copied onto myPlayer as well.
                _userModel.IsOutGame = _endResult.outGame;
                _userModel.Money = _endResult.cash;
                _userModel.PlayerUI.GetComponent<IngamePlayerController>().PlayerThingking(false);
                if (_userModel.Uid == myPlayer.Uid)
                {
                    myPlayer.Money = _userModel.Money;
                    myPlayer.IsOutGame = _userModel.IsOutGame;
                }
                // Each listed player other than the winner sends a coin animation to the winner's
                // seat, provided the winner is in the match list.
                if (_userModel.Uid != _endModel.uidWin && winPlayer != null)
                {
                    ShowCoin(_userModel.PlayerUI.transform.root.gameObject, _userModel.PlayerUI, winPlayer.PlayerUI, new Vector3(30, 70, 0));
                }
                Debug.Log("cards: " + _endResult.cards);
                // The sound for the local player depends only on the sign of money, and zero
                // counts as a win. Remaining local cards are redrawn with DrawCard; other players'
                // cards use DrawCardEndGame.
                if (_endResult.uid == myPlayer.Uid)
                {
                    if (_endResult.money >= 0)
                    {
                        MPHelper.DebugLog("Winnnnnnnnn");
                        MPSoundManager.getInstance().PlaySound("thangroi");
                    }
                    else
                    {
                        MPHelper.DebugLog("loseeeeeeeee");
                        MPSoundManager.getInstance().PlaySound("thua");
                    }
                    if (_endResult.cards.Length > 0)
                    {
                        _userModel.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>().DrawCard(CenterCard, _endResult.cards);
                    }
                }
                else
                {
                    if (_endResult.cards.Length > 0)
                    {
                        _userModel.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>().DrawCardEndGame(_endResult.cards, CenterCard);
                    }
                }
                _userModel.PlayerUI.GetComponent<IngamePlayerController>().PlayerChat(_endResult.note);
                _userModel.PlayerUI.GetComponent<IngamePlayerController>().ShowMoney(_endResult.money);
                // In this branch ranks are fixed codes: 100 for the winner and 101 for everyone
                // else.
                if (_userModel.Uid == _endModel.uidWin)
                {
                    _userModel.PlayerUI.GetComponent<IngamePlayerController>().TLMNEndRank(100);
                }
                else
                {
                    _userModel.PlayerUI.GetComponent<IngamePlayerController>().TLMNEndRank(101);
                }
            }
        }
        else
        {
            // In this branch the local hand is not redrawn. Other players with an empty card
            // string have their hand cleared instead.
            for (int i = 0; i < _endModel.ListPlayerResult.Count; i++)
            {
                EndResultModel _endResult = _endModel.ListPlayerResult[i];
                UserModel _userModel = _MatchManager.GetPlayerByUid((int)_endResult.uid);
                if (_userModel == null)
                {
                    continue;
                }
                _userModel.IsOutGame = _endResult.outGame;
                _userModel.Money = _endResult.cash;
                _userModel.PlayerUI.GetComponent<IngamePlayerController>().PlayerThingking(false);
                if (_userModel.Uid == myPlayer.Uid)
                {
                    myPlayer.Money = _userModel.Money;
                    myPlayer.IsOutGame = _userModel.IsOutGame;
                }
                if (_userModel.Uid != _endModel.uidWin && winPlayer != null)
                {
                    ShowCoin(_userModel.PlayerUI.transform.root.gameObject, _userModel.PlayerUI, winPlayer.PlayerUI, new Vector3(30, 70, 0));
                }
                Debug.Log("cards: " + _endResult.cards);
                if (_endResult.uid == myPlayer.Uid)
                {
                    if (_endResult.money >= 0)
                    {
                        MPHelper.DebugLog("Winnnnnnnnn");
                        MPSoundManager.getInstance().PlaySound("thangroi");
                    }
                    else
                    {
                        MPHelper.DebugLog("loseeeeeeeee");
                        MPSoundManager.getInstance().PlaySound("thua");
                    }
                }
                else
                {
                    if (_endResult.cards.Length > 0)
                    {
                        _userModel.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>().DrawCardEndGame(_endResult.cards, CenterCard);
                    }
                    else
                    {
                        _userModel.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>().ClearOnHandCard();
                    }
                }
                _userModel.PlayerUI.GetComponent<IngamePlayerController>().PlayerChat(_endResult.note);
                // EndgameStatus is shown only when the match's GameId is not MPGameId.TLMN.
                if (_MatchManager.GameId != (int)MPGameId.TLMN)
                {
                    _userModel.PlayerUI.GetComponent<IngamePlayerController>().EndgameStatus(_endResult.money);
                }
                // A missing rank of 0 is derived from money: -500 gives 4 and +500 gives 1. With
                // money 0 it stays 0 and no rank is shown.
                if (_endResult.rank == 0 && _endResult.money < 0)
                {
                    _endResult.rank = 4;
                }
                else if (_endResult.rank == 0 && _endResult.money > 0)
                {
                    _endResult.rank = 1;
                }
                if(_endResult.rank > 0)
                {
                    _userModel.PlayerUI.GetComponent<IngamePlayerController>().TLMNEndRank(_endResult.rank);
                }
                _userModel.PlayerUI.GetComponent<IngamePlayerController>().ShowMoney(_endResult.money);
            }
        }
        // After either branch the match is closed. Every player becomes an observer and not ready
        // until the next deal's drawCardGetPokerTienLen clears IsObserve.
        _MatchManager.IsPlaying = false;
        for (int i = 0; i < _MatchManager.ListPlayer.Count; i++)
        {
            UserModel _userData = _MatchManager.ListPlayer[i];
            _userData.IsObserve = true;
            _userData.Ready = false;
        }
        //update ui for match
        UpdateUI();

        BtnDanh.SetActive(false);
        BtnBoLuot.SetActive(false);
        BtnXepBai.SetActive(false);
        BtnBoChon.SetActive(false);
        //update ui for players
        StartCoroutine(UpdatePlayerEnd());

        //reset ui
        StartCoroutine(ResetMatchUI());

        yield return true;
    }

    /// <summary>
    /// Clears the current card selection in the local player's hand without contacting the server.
    /// </summary>
    public void BoChonAction()
    {
        UserModel _myPlayer = _MatchManager.GetPlayerByUid(myPlayer.Uid);
        _myPlayer.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>().DeSelectListCardSelect();
    }

    /// <summary>
    /// Re-sorts the local hand on the client only; no request is sent.
    /// </summary>
    public void ResortCardAction()
    {
        UserModel _myPlayer = _MatchManager.GetPlayerByUid(myPlayer.Uid);
        _myPlayer.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>().ResortListCardPlayer();
    }

    /// <summary>
    /// A count mismatch, such as 9 cards shown against 10 reported, asks the server for the hand
    /// and shows a loading view. The start and ready buttons are hidden while the request is
    /// pending.
    /// </summary>
    private void ChecklostCard(int numCardOnHand)
    {
        UserModel _myPlayer = _MatchManager.GetPlayerByUid(myPlayer.Uid);
        int cardNow = _myPlayer.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>().ListCard.Count;
        if (cardNow != numCardOnHand)
        {
            showProgressLoading("Đang tải dữ liệu...");
            UDPConnection.getInstance().sendRequest(RequestDataModel.GetOnHandCardPlayer(_MatchManager.Match_id));
            BtnStart.SetActive(false);
            BtnReady.SetActive(false);
        }
    }

    /// <summary>
    /// Resyncs the local hand from the '#'-separated card list in an action-10 turn.
    /// </summary>
    private void RedrawLostCard(TienLenTurnModel _turnModel)
    {
        UserModel _myPlayer = _MatchManager.GetPlayerByUid(myPlayer.Uid);
        int cardNow = _myPlayer.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>().ListCard.Count;
        UpdateMyPlayerStatus();
        string[] splitter = { "#" };
        // RemoveEmptyEntries keeps a trailing or doubled '#' from counting, so "a#b#" gives 2
        // entries.
        string[] ListCardTLMN = _turnModel.cards.Split(splitter, System.StringSplitOptions.RemoveEmptyEntries);
        // If the hand holds fewer cards than the server list, it is cleared and redrawn in full.
        // Otherwise CheckTlmnCard reconciles the hand against the list.
        if(cardNow < ListCardTLMN.Length)
        {
            _myPlayer.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>().ClearOnHandCard();
            _myPlayer.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>().DrawCard(CenterCard, _turnModel.cards);
        }
        else
        {
            _myPlayer.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>().CheckTlmnCard(ListCardTLMN);
        }
    }
}
