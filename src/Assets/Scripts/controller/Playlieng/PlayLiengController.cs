/*
 * Runs the table for a three-card betting game: it waits for the scene to finish loading, sets up
 * the action buttons from the current match state, sends bet actions over UDP, and reacts to
 * server responses. pasterDataResponse dispatches on the response code: 3 starts a match, 4
 * applies one turn and 5 ends the match. Responses with code 3, and the second pass of code 5, are
 * parsed on worker tasks through Task.Run, while every Unity UI change is pushed onto
 * UnityMainThreadDispatcher. MinBet, MaxBet, sendData and the _MatchManager fields are shared
 * between those worker tasks, the dispatcher callbacks and the button handlers. Responses already
 * held in listRespone are replayed once UpdateMatchStatus finishes its setup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BeardedManStudios.Threading;
using UnityEngine;
using UnityEngine.UI;

public class PlayLiengController : BaseGamePlayController<IngamePlayerController>
{

    /// <summary>
    /// Pot display; updateTotalBet toggles it and writes the "Tổng: " total into its child Text.
    /// </summary>
    [SerializeField]
    GameObject TotalBet;

    /// <summary>
    /// Amount sent by ViewCardAction and UpboAction and shown on the BtnXemBai label. It is
    /// overwritten by match manager values, by turn messages and by code 3 start messages, so it is
    /// written on worker tasks and read on the main thread.
    /// </summary>
    [SerializeField]
    long MinBet;

    /// <summary>
    /// Amount sent for all-in actions; ToAction also passes it to the popup as the upper limit.
    /// </summary>
    [SerializeField]
    long MaxBet;

    /// <summary>
    /// Popup carrying a BetCallController. ToAction opens it, the call handlers close it, and
    /// response codes 4 and 5 also close it if it is open.
    /// </summary>
    [SerializeField]
    GameObject ToPopUp;

    /// <summary>
    /// Set to true just before a request is sent. pasterDataResponse clears it when a response
    /// arrives with status 0 or a non-zero code. TienLenShowLoading shows the spinner only if the
    /// flag is still true after 0.15 s, so fast replies never show it.
    /// </summary>
    bool sendData;

    protected override void Start()
    {
        base.Start();
        // The coroutine itself waits on isFinishLoad, so starting it right after base.Start is
        // safe even before loading completes.
        StartCoroutine(UpdateMatchStatus());
    }

    protected override void Update()
    {
        base.Update();
    }

    /// <summary>
    /// Rebuilds the table once loading is done. A playing match shows the buttons, makes them
    /// interactable only for the turn holder, marks whoever is thinking and redraws dealt cards.
    /// Queued responses are applied afterwards, on top of that state.
    /// </summary>
    IEnumerator UpdateMatchStatus()
    {
        while (!isFinishLoad)
        {
            // Any value that is not a YieldInstruction resumes the coroutine on the next frame, so
            // this polls once per frame.
            yield return false;
        }
        // The pot is hidden at zero; later turn or start messages show it with real values.
        updateTotalBet(0, false);
        if (!_MatchManager.IsPlaying)//Manage trang thai cua ban choi
        {
            BtnAllIn.SetActive(false);
            BtnUpBo.SetActive(false);
            BtnTo.SetActive(false);
            BtnXemBai.SetActive(false);
        }
        else
        {
            UserModel _myPlayer = _MatchManager.GetPlayerByUid(BaseGameController.myPlayer.Uid);
            // A seated observer gets all four buttons hidden plus a notice to wait for the hand to
            // end.
            if (_myPlayer.IsObserve)
            {
                //Hien thi giao dien quan sat

                BtnAllIn.SetActive(false);
                BtnUpBo.SetActive(false);
                BtnTo.SetActive(false);
                BtnXemBai.SetActive(false);

                ShowNotificatonOnGame("Bàn đang chơi vui lòng đợi hết ván.");
            }
            else
            {
                BtnAllIn.SetActive(true);
                BtnUpBo.SetActive(true);
                BtnTo.SetActive(true);
                BtnXemBai.SetActive(true);

                // Only the turn holder gets interactable buttons. Otherwise the current turn
                // player's thinking indicator is shown, if that player is still in the list.
                if (_MatchManager.curTurnId == _myPlayer.Uid)
                {
                    _myPlayer.PlayerUI.GetComponent<IngamePlayerController>().PlayerThingking(true);
                    //kiem tra luot
                    BtnAllIn.GetComponent<Button>().interactable = true;
                    BtnUpBo.GetComponent<Button>().interactable = true;
                    BtnTo.GetComponent<Button>().interactable = true;
                    BtnXemBai.GetComponent<Button>().interactable = true;
                }
                else
                {
                    BtnAllIn.GetComponent<Button>().interactable = false;
                    BtnUpBo.GetComponent<Button>().interactable = false;
                    BtnTo.GetComponent<Button>().interactable = false;
                    BtnXemBai.GetComponent<Button>().interactable = false;
                    UserModel currentPlayer = _MatchManager.GetPlayerByUid(_MatchManager.curTurnId);
                    if (currentPlayer != null)
                    {
                        currentPlayer.PlayerUI.GetComponent<IngamePlayerController>().PlayerThingking(true);
                    }

                }

            }

            // Observers get no cards. The own seat is drawn face-up from the stored card string,
            // and every other active seat gets three blind cards.
            if (_MatchManager.XitoComponent.cards.Length > 0)
            {
                Debug.Log("Chia bài: " + _MatchManager.XitoComponent.cards);
                for (int i = 0; i < _MatchManager.ListPlayer.Count; i++)
                {
                    UserModel player = _MatchManager.ListPlayer[i];
                    if (!player.IsObserve)
                    {
                        if (player.Uid == BaseGameController.myPlayer.Uid && !player.IsObserve)
                        {
                            player.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>().DrawLiengCard(CenterCard, _MatchManager.XitoComponent.cards);
                        }
                        else if (!player.IsObserve)
                        {
                            Debug.Log("chia bài cho người chơi khác");
                            player.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>().DrawLiengBlindCard(CenterCard, 3);
                        }
                    }
                }
            }

            // The string is cleared so a later pass cannot redraw the same hand.
            _MatchManager.XitoComponent.cards = string.Empty;

            // Only positive match values replace the current limits; zero or negative values keep
            // the serialized or previous MinBet and MaxBet.
            if (_MatchManager.minOnBet > 0)
            {
                MinBet = _MatchManager.minOnBet;
            }

            if (_MatchManager.maxOnbet > 0)
            {
                MaxBet = _MatchManager.maxOnbet;
            }

            // The label rule is the same as in checkMyTurn: MinBet 200 shows "THEO " plus the
            // formatted 200, and MinBet 0 shows "XEM BÀI".
            if(MinBet > 0)
            {
                BtnXemBai.GetComponentInChildren<Text>().text = "THEO " + MPHelper.FormatMoney(MinBet);
            }
            else
            {
                BtnXemBai.GetComponentInChildren<Text>().text = "XEM BÀI";
            }
        }

        // Queued responses are applied in arrival order and the list is then cleared, so none is
        // handled twice.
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
    /// Shows the loading text only when no response has cleared sendData within 0.15 s.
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
    /// Sends MinBet with the flag set to false, the same request shape that CallPopupAction and the
    /// all-in handlers use.
    /// </summary>
    public void ViewCardAction()
    {
        sendData = true;
        StartCoroutine(TienLenShowLoading("Xem bài..."));
        UDPConnection.getInstance().sendRequest(RequestDataModel.XiToCallAction(MinBet, _MatchManager.Match_id, false));
    }

    /// <summary>
    /// Only opens and seeds the popup with MinBet, MaxBet and the match's MinBet; the request is
    /// sent later by CallPopupAction or CallAllInPopupAction.
    /// </summary>
    public void ToAction()
    {
        ToPopUp.SetActive(true);
        BetCallController BetController = ToPopUp.GetComponent<BetCallController>();
        BetController.setBetValue(MinBet, MaxBet, _MatchManager.MinBet);
    }

    /// <summary>
    /// Sends MinBet with the flag set to true. Unlike the other actions, it neither sets sendData
    /// nor starts the loading coroutine.
    /// </summary>
    public void UpboAction()
    {
        // gửi message up bo lên
        UDPConnection.getInstance().sendRequest(RequestDataModel.XiToCallAction(MinBet, _MatchManager.Match_id, true));
    }
    /// <summary>
    /// The amount comes from the popup's Curbet, so the popup must have been seeded by ToAction
    /// first.
    /// </summary>
    public void CallPopupAction()
    {
        BetCallController BetController = ToPopUp.GetComponent<BetCallController>();
        ToPopUp.SetActive(false);
        sendData = true;
        StartCoroutine(TienLenShowLoading("Tố ..."));
        UDPConnection.getInstance().sendRequest(RequestDataModel.XiToCallAction(BetController.Curbet, _MatchManager.Match_id, false));
    }
    /// <summary>
    /// Sends MaxBet, the same request that AllInAction sends.
    /// </summary>
    public void CallAllInPopupAction()
    {
        ToPopUp.SetActive(false);
        sendData = true;
        StartCoroutine(TienLenShowLoading("Tố Hết..."));
        UDPConnection.getInstance().sendRequest(RequestDataModel.XiToCallAction(MaxBet, _MatchManager.Match_id, false));
    }
    public void AllInAction()
    {
        // Because the popup is closed only when it is open, this works both from the main button
        // and while the popup is showing.
        if (ToPopUp.activeSelf)
        {
            ToPopUp.SetActive(false);
        }
        sendData = true;
        StartCoroutine(TienLenShowLoading("Tố Hết..."));
        UDPConnection.getInstance().sendRequest(RequestDataModel.XiToCallAction(MaxBet, _MatchManager.Match_id, false));
    }



    /**
	 * - Vẽ bài cho user
	 *
	 * @param  cards string
	 */
    public void drawCardGetPokerLieng(string Cards)
    {
        // Every seat's UI is reset before dealing so cards from the previous hand are cleared.
        // Unlike UpdateMatchStatus, this loop has no observer check: every listed player gets
        // cards.
        for (int i = 0; i < _MatchManager.ListPlayer.Count; i++)
        {
            UserModel player = _MatchManager.ListPlayer[i];
            player.PlayerUI.GetComponent<IngamePlayerController>().ResetUI();
        }
        Debug.Log("Chia bài: " + Cards);

        MPSoundManager.getInstance().PlaySound("cardPlace1", 3, 0.1f);

        for (int i = 0; i < _MatchManager.ListPlayer.Count; i++)
        {
            UserModel player = _MatchManager.ListPlayer[i];
            if (player.Uid == BaseGameController.myPlayer.Uid)
            {
                Debug.Log("chia bài cho mình: " + Cards);
                player.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>().DrawLiengCard(CenterCard, Cards);
            }
            else
            {
                Debug.Log("chia bài cho người chơi khác");
                player.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>().DrawLiengBlindCard(CenterCard, 3);
            }
        }

    }


    /**
	 * - Cập nhật lượt chơi
	 *
	 * @param  response IDictionary
	 */

    private void LiengTurnAction(IDictionary response)
    {
        // Called from a worker task for code 4. Match state, curTurnId, MinBet and MaxBet are
        // updated immediately, and the player UI is updated later on the main thread.
        XiToTurnModel _turnModel = new XiToTurnModel();
        _turnModel.PasterData(response);
        UserModel _curPlayer = _MatchManager.GetPlayerByUid(_turnModel.CurID);
        UserModel _nextPlayer = _MatchManager.GetPlayerByUid(_turnModel.NextID);
        _MatchManager.curTurnId = _turnModel.NextID;
        MinBet = _turnModel.MinBet;
        MaxBet = _turnModel.MaxBet;

        UnityMainThreadDispatcher.Instance().Enqueue(() =>
        {
            updateTotalBet(_turnModel.TotalBet, true);
            // A null player is skipped and keeps no UI update.
            if (_curPlayer != null)//Neu thang dang boc bai tinh den cuoi thi khong o trong match danh sach match
            {
                _curPlayer.PlayerUI.GetComponent<IngamePlayerController>().PlayerThingking(false);
                _curPlayer.MoneyBet = _turnModel.CurBet;
                _curPlayer.Money = _turnModel.Cash;
                _curPlayer.IsFold = _turnModel.IsFold;
                _curPlayer.PlayerUI.GetComponent<IngamePlayerController>().UpdateData(_curPlayer);
                _curPlayer.PlayerUI.GetComponent<IngamePlayerController>().UpdateBetStatus(_turnModel.BetType);
            }
            // BtnTo is enabled only when MaxBet > MinBet. For example, MinBet 100 and MaxBet 100
            // disable it, while MaxBet 500 enables it.
            checkMyTurn(_turnModel.NextID, MaxBet > MinBet);
            if (_nextPlayer != null)
            {
                _nextPlayer.PlayerUI.GetComponent<IngamePlayerController>().PlayerThingking(true);
            }


            //TÍNH NĂNG ÂM THANH TÀ NÊ
            switch (_turnModel.BetType)
            {
                case -1:
                    MPSoundManager.getInstance().PlaySound("fold");
                    break;
                case 1:
                    MPSoundManager.getInstance().PlaySound("onActCall");
                    break;
                case 2:
                    MPSoundManager.getInstance().PlaySound("Click");
                    break;
                case 0:
                    MPSoundManager.getInstance().PlaySound("onActCall");
                    break;
                case 3:
                    MPSoundManager.getInstance().PlaySound("onActAllIn");
                    break;

            }

        });
    }

    /// <summary>
    /// The base class handles the response first. Responses without key "9" are ignored here, and
    /// status 0 only clears sendData.
    /// </summary>
    public override void pasterDataResponse(IDictionary response)
    {
        base.pasterDataResponse(response);
        if (response["9"] == null)
        {
            return;
        }

        string codePlay = response["0"].ToString();
        int _Status = Convert.ToInt32(response["9"].ToString());

        if (_Status == 0)
        {
            sendData = false;
            return;
        }

        // Any non-zero code ends the loading window. A code 0 response with non-zero status keeps
        // sendData set.
        if (int.Parse(codePlay) != 0)
        {
            sendData = false;
        }

        switch (int.Parse(codePlay))
        {
            case 3:
                // Parsing and match-state updates run off the main thread; every Unity call sits
                // inside the enqueued lambda.
                Task.Run(() =>
                {
                    _MatchManager.MatchNumb = int.Parse(response["a"].ToString());

                    long potMoney = long.Parse(response["g"].ToString());

                    string cards = response["b"].ToString();//danh sach bai da chia

                    int beginUid = int.Parse(response["c"].ToString());

                    MinBet = long.Parse(response["e"].ToString());


                    MaxBet = long.Parse(response["f"].ToString());


                    IList _listPlayerStart = (IList)response["l"];//Mang list danh sach nguoi duoc phep choi
                    // Each uid listed in "l" becomes an active player with fresh money and cleared
                    // observe, fold and out-game flags. Uids not found in the match are skipped.
                    for (int i = 0; i < _listPlayerStart.Count; i++)
                    {
                        IDictionary _playerStartData = (IDictionary)_listPlayerStart[i];

                        int playerUid = int.Parse(_playerStartData["3"].ToString());
                        long playerMoney = long.Parse(_playerStartData["5"].ToString());

                        UserModel player = _MatchManager.GetPlayerByUid(playerUid);
                        if (player != null)
                        {
                            player.Money = playerMoney;
                            player.IsObserve = false;
                            player.IsFold = false;
                            player.IsOutGame = false;
                        }

                    }

                    // resort danh sach player theo order
                    IList _listOrders = (IList)response["d"]; //Danh sach Uid nguoi duoc phep choi
                    // Players are reordered before any UI is drawn, so seats follow the server's
                    // order.
                    _MatchManager.ResortPlayerWithOrder(_listOrders);
                    _MatchManager.IsPlaying = true;
                    _MatchManager.curTurnId = beginUid;


                    UnityMainThreadDispatcher.Instance().Enqueue(() =>
                    {
                        //goi la bat dau luot choi
                        updateTotalBet(potMoney, true);
                        // The label is reset here, but checkMyTurn below rewrites it with MinBet
                        // when the first turn belongs to this client.
                        BtnXemBai.GetComponentInChildren<Text>().text = "XEM BÀI";
                        UpdateUI();
                        updateMatchDetail();
                        // Cards are dealt before checkMyTurn runs with isTo true, so the first
                        // actor can use BtnTo whatever the bet limits are.
                        drawCardGetPokerLieng(cards);
                        checkMyTurn(beginUid, true);
                        UserModel _curPlayer = _MatchManager.GetPlayerByUid(_MatchManager.curTurnId);
                        if (_curPlayer != null)
                        {
                            _curPlayer.PlayerUI.GetComponent<IngamePlayerController>().PlayerThingking(true);
                        }
                    });

                });

                break;
            case 4:
                Task.Run(() =>
                {

                    // LiengTurnAction enqueues its own UI work first, so the popup is closed after
                    // the turn UI has been applied.
                    LiengTurnAction(response);
                    UnityMainThreadDispatcher.Instance().Enqueue(() =>
                    {
                        if (ToPopUp.activeSelf)
                        {
                            ToPopUp.SetActive(false);
                        }
                    });
                });
                break;
            case 5:
                // Thinking indicators are cleared and the popup is closed before any end-of-match
                // data is queued.
                UnityMainThreadDispatcher.Instance().Enqueue(() =>
                {
                    for (int i = 0; i < _MatchManager.ListPlayer.Count; i++)
                    {
                        _MatchManager.ListPlayer[i].PlayerUI.GetComponent<IngamePlayerController>().PlayerThingking(false);
                    }
                    if (ToPopUp.activeSelf)
                    {
                        ToPopUp.SetActive(false);
                    }
                });
                Task.Run(() =>
                {
                    // The first pass counts folds and notes whether the own seat folded; both
                    // values are needed before any card is revealed.
                    bool myPlayerFold = false;
                    int numberFold = 0;
                    _MatchManager.IsPlaying = false;
                    long potMoney = long.Parse(response["a"].ToString());
                    IList _listPlayerEnd = (IList)response["l"];
                    List<XiToTurnUser> listEndUser = new List<XiToTurnUser>();
                    //tinh toan cac gia tri;
                    for (int i = 0; i < _listPlayerEnd.Count; i++)
                    {
                        XiToTurnUser _userEndData = new XiToTurnUser();
                        _userEndData.PasterDataMatchEnd((IDictionary)_listPlayerEnd[i]);
                        listEndUser.Add(_userEndData);
                        if (_userEndData.IsFold && _userEndData.Uid == BaseGameController.myPlayer.Uid)
                        {
                            myPlayerFold = true;
                        }
                        if (_userEndData.IsFold)
                        {
                            numberFold++;
                        }
                    }
                    for (int i = 0; i < _listPlayerEnd.Count; i++)
                    {
                        XiToTurnUser _endUserData = listEndUser[i];
                        // Each player gets a separate main-thread callback. _endUserData is a
                        // fresh local per iteration, so each closure sees its own entry.
                        UnityMainThreadDispatcher.Instance().Enqueue(() =>
                        {
                            updateTotalBet(potMoney, true);
                            UserModel _endPlayer = _MatchManager.GetPlayerByUid(_endUserData.Uid);
                            if (_endPlayer == null)
                            {
                                return;
                            }
                            _endPlayer.Money = _endUserData.Cash;
                            _endPlayer.IsOutGame = _endUserData.OutGame;
                            _endPlayer.PlayerUI.GetComponent<IngamePlayerController>().UpdateData(_endPlayer);

                            _endPlayer.PlayerUI.GetComponent<IngamePlayerController>().EndgameStatus(_endUserData);
                            // Opponents' cards are revealed only when at least two players stayed
                            // in, the own seat did not fold, and the shown player did not fold and
                            // is not this client. For example, with 4 players and 3 folds, 3 < 3
                            // is false, so nothing is opened.
                            if (numberFold < _listPlayerEnd.Count - 1 && !myPlayerFold && !_endUserData.IsFold && _endPlayer.Uid != BaseGameController.myPlayer.Uid)
                            {
                                _endPlayer.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>().OpenCardEndGame(_endUserData.cards);
                            }
                            _endPlayer.Ready = false;
                            _endPlayer.PlayerUI.GetComponent<IngamePlayerController>().ShowMoney(_endUserData.WinMoney);
                            if (_endUserData.Uid == BaseGameController.myPlayer.Uid)
                            {
                                BaseGameController.myPlayer.Money = _endUserData.Cash;
                                if (_endUserData.WinMoney > 0)
                                {
                                    //thang TÀ NÊ
                                    MPSoundManager.getInstance().PlaySound("thangroi");
                                }
                                else if (_endUserData.WinMoney < 0)
                                {
                                    //thua TÀ NÊ
                                    MPSoundManager.getInstance().PlaySound("thua");
                                }
                            }
                            // A negative CardType leaves the hand-rank display hidden.
                            if (_endUserData.CardType >= 0)
                            {
                                _endPlayer.PlayerUI.GetComponent<IngamePlayerController>().ShowLiengEndPoint(_endUserData.CardType);
                            }
                        });

                    }

                    // This is queued after every per-player callback, so the reset coroutines
                    // start only once all end results are shown.
                    UnityMainThreadDispatcher.Instance().Enqueue(() =>
                    {
                        UpdateUI();
                        StartCoroutine(ResetMatchUI());
                        StartCoroutine(UpdatePlayerEnd());
                        StartCoroutine(ResetTotalBet());
                    });
                });
                break;
        }
    }

    /// <summary>
    /// After 2 s the pot is hidden only if no new match has set IsPlaying in the meantime.
    /// </summary>
    IEnumerator ResetTotalBet()
    {
        yield return new WaitForSeconds(2.0f);
        if (!_MatchManager.IsPlaying)
        {
            updateTotalBet(0, false);
        }
    }


    private void updateTotalBet(long potMoney, bool show)
    {
        // The text is written even when the pot is hidden, so showing it again needs a fresh
        // value.
        TotalBet.SetActive(show);
        TotalBet.GetComponentInChildren<Text>().text = "Tổng: " + MPHelper.FormatMoney(potMoney);
    }


    /// <summary>
    /// Every button is interactable only when uid is this client's. BtnTo also depends on isTo, and
    /// the BtnXemBai label follows the same MinBet rule as UpdateMatchStatus.
    /// </summary>
    private void checkMyTurn(int uid, bool isTo)
    {
        Debug.Log("check myturn: " + uid + "=====" + BaseGameController.myPlayer.Uid);
        if (uid == BaseGameController.myPlayer.Uid)
        {
            BtnXemBai.GetComponent<Button>().interactable = true;
            BtnTo.GetComponent<Button>().interactable = isTo;
            BtnAllIn.GetComponent<Button>().interactable = true;
            BtnUpBo.GetComponent<Button>().interactable = true;
            if(MinBet > 0)
            {
                BtnXemBai.GetComponentInChildren<Text>().text = "THEO " + MPHelper.FormatMoney(MinBet);
            }
            else
            {
                BtnXemBai.GetComponentInChildren<Text>().text = "XEM BÀI";
            }

        }
        else
        {
            BtnXemBai.GetComponent<Button>().interactable = false;
            BtnTo.GetComponent<Button>().interactable = false;
            BtnUpBo.GetComponent<Button>().interactable = false;
            BtnAllIn.GetComponent<Button>().interactable = false;
        }
    }

}
