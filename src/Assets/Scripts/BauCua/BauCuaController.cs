/*
 * Drives the client table for a six-pot dice betting game with either a bot dealer or a player
 * dealer. Server responses arrive in pasterDataResponse. Heavier parsing runs on Task.Run threads,
 * and every UI change is queued through UnityMainThreadDispatcher onto the main thread. Shared
 * state is _MatchManager.BauCuaComponent (MatchStatus, DealerId, LastdealerID, pot and history
 * values) plus the local isDealer and countTap flags. A round goes from status 3 (betting opens)
 * through status 4 turn messages (bets, cancels, doubles, betting closed) to status 5 (dice result
 * and payouts), with dealer changes and pot sales in between. Player taps become UDP requests, and
 * the screen only changes when the server's reply comes back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using BeardedManStudios.Threading;

public class BauCuaController : BaseGamePlayController<IngamePlayerController>
{
    /// <summary>
    /// ImgHis1..3 show the three faces of the latest roll. HisText holds six per-face counters,
    /// indexed by face value minus one, and ListImgBC uses the same face-minus-one index for its
    /// sprites.
    /// </summary>
    [SerializeField] private GameObject ImgHis1, ImgHis2, ImgHis3;
    [SerializeField] private Text[] HisText;
    [SerializeField] private Sprite[] ListImgBC;
    [SerializeField] private GameObject[] ListPotUI;
    [SerializeField] private GameObject PopupSellPot, ChipViews;
    [SerializeField] private GameObject PlayerDealer, DealerText, CounterTime;
    /// <summary>
    /// Bet buttons. Their interactable state follows MatchStatus: enabled only while it is 2,
    /// meaning betting is open.
    /// </summary>
    [SerializeField] private GameObject[] ListBtnDatCuoc;
    [SerializeField] private GameObject BatDiaView;
    [SerializeField] public GameObject BotDealer;
    [SerializeField] private GameObject DealerActionUI;
    /// <summary>
    /// True only when the local player is the current player dealer. It is set in updateMatchDealer
    /// and in the status 78 handler, and it blocks DatCuaAction and switches between the chip
    /// picker and the dealer panel.
    /// </summary>
    [SerializeField] private bool isDealer;
    /// <summary>
    /// Counts dealer button taps in a round. It is reset to 1 when a round starts (status 3), and
    /// CheckBtnActionDealer locks all dealer buttons once it passes 3.
    /// </summary>
    [SerializeField] private int countTap = 1;
    // Use this for initialization
    protected override void Start()
    {
        base.Start();
        // The table UI can only be filled after the base controller has finished loading, so the
        // setup waits in a coroutine.
        StartCoroutine(LoadUIStartGame());
    }

    // Update is called once per frame
    protected override void Update()
    {
        base.Update();
    }
    IEnumerator LoadUIStartGame()
    {
        // Yields once per frame until the base class sets isFinishLoad, so _MatchManager data is
        // ready before anything below reads it.
        while (!isFinishLoad)
            yield return false;
        if(_MatchManager.BauCuaComponent!=null)
        updatePotBet();
        ChipViews.GetComponent<ChipController>().setChipMoney(_MatchManager.MinBet);
        UpdateMatchStatus();
        updateMatchDealer();
        // Responses that arrived before loading finished were buffered in listRespone. They are
        // replayed here through the main-thread dispatcher and the buffer is cleared, so each one
        // is handled once.
        if (listRespone.Count > 0)
        {
            UnityEngine.Debug.Log("listRespone :" + listRespone.Count);
            foreach (IDictionary response in listRespone)
            {
                UnityMainThreadDispatcher.Instance().Enqueue(() => pasterDataResponse(response));
            }
            listRespone.Clear();
        }

    }

    /// <summary>
    /// Enables or disables every bet button depending on whether MatchStatus is 2, and posts the
    /// matching dealer speech bubble. It is also used by UpdateMyPlayerStatus when GameId is 10.
    /// </summary>
    public void UpdateMatchStatus()
    {
        if (_MatchManager.BauCuaComponent.MatchStatus == 2)
        {
            for (int i = 0; i < ListBtnDatCuoc.Length; i++)
            {
                GameObject btnPot = ListBtnDatCuoc[i];
                btnPot.GetComponent<Button>().interactable = true;
            }
            ShowDealderText("Mời chọn cửa để đặt");
        }
        else
        {
            for (int i = 0; i < ListBtnDatCuoc.Length; i++)
            {
                GameObject btnPot = ListBtnDatCuoc[i];
                btnPot.GetComponent<Button>().interactable = false;
            }
            ShowDealderText("Chờ nhà cái bắt đầu.");
        }
    }
    /// <summary>
    /// Restores pot amounts and face history from the synced component when joining a table in
    /// progress. Both pot arrays hold numeric strings, and index i must line up with ListPotUI[i].
    /// SyncMoney receives the table-wide total first, then the local player's own stake.
    /// </summary>
    private void updatePotBet()
    {
        var listPotBet = _MatchManager.BauCuaComponent.PotValue;
        var listPotallBet = _MatchManager.BauCuaComponent.PotallValue;
        if (listPotBet != null && listPotallBet!=null)
        {
            for (int i = 0; i < ListPotUI.Length; i++)
            {
                ListPotUI[i].GetComponent<PotBetController>().SyncMoney(long.Parse(listPotallBet[i]), long.Parse(listPotBet[i]));
            }
        }
        var his = _MatchManager.BauCuaComponent.HistoryValue;
        if(his!=null)
        {
            // History always fills exactly six counters, one per face.
            for(int i=0;i<6;i++)
            {
                HisText[i].text = his[i];
            }
        }
    }

    /// <summary>
    /// Unlike updatePotBet, this looks each pot up in ListPot by the controller's PotId, not by
    /// array position. The pot UI order therefore does not need to match the model order here.
    /// </summary>
    private void UpdatePotBetMatchEnd()
    {
        for (int i = 0; i < ListPotUI.Length; i++)
        {
            GameObject PotUI = ListPotUI[i];
            PotBetController _potCtl = PotUI.GetComponent<PotBetController>();
            PotModel _pot = _MatchManager.BauCuaComponent.ListPot[_potCtl.PotId];
            _potCtl.SyncMoney(_pot.PotTotalBet, _pot.PotPlayerBet);
        }

    }

    /// <summary>
    /// Maps a chip id to its stake as a multiple of MinBet: 1 gives x1, 2 gives x3, 3 gives x10, 4
    /// gives x30, and any other id gives 0. For example, with MinBet 1000, chip 3 stakes 10000.
    /// userBet uses the same mapping for both the chip label and the money deducted.
    /// </summary>
    long getMoneyBetWithChip(int chip)
    {
        if (chip == 1)
        {
            return _MatchManager.MinBet;
        }
        else
        if (chip == 2)
        {
            return _MatchManager.MinBet*3;
        }
        else
        if (chip == 3)
        {
            return _MatchManager.MinBet*10;
        }
        else
        if (chip == 4)
        {
            return _MatchManager.MinBet*30;
        }

        return 0;
    }
    /// <summary>
    /// Sends one bet for the pot tapped, using the chip currently selected. It does nothing outside
    /// the betting phase or for the dealer. Nothing changes locally; the chip and money update in
    /// userBet once the server echoes the bet back as a status 4 turn.
    /// </summary>
    public void DatCuaAction(int pot)
    {
        if (_MatchManager.BauCuaComponent.MatchStatus != 2)
        {
            return;
        }
        if (isDealer)
        {
            return;
        }
        Debug.Log("chip bet " + ChipController.CurrentChip);
        UserModel _user = this._MatchManager.GetPlayerByUid(BaseGameController.myPlayer.Uid);
        // Packs chip and pot into a single code, (chip-1)*8 + (pot-1). For example, chip 3 on pot
        // 5 gives 2*8+4 = 20. PasterDataMatch_turn decodes it with %8 and /8. With chips 1 to 4
        // the code stays within 0 to 31, so it never reaches the reserved values 50 and 60.
        int _bet_type = (((ChipController.CurrentChip - 1) * 8) + pot - 1);
        UDPConnection.getInstance().sendRequest(RequestDataModel.BauCuaBetAction(_MatchManager.Match_id, _bet_type));
    }
    public void CancelBetAction()
    {
        // Code 50 is the reserved cancel value; PasterDataMatch_turn maps it back to action 1.
        UDPConnection.getInstance().sendRequest(RequestDataModel.BauCuaBetAction(_MatchManager.Match_id, 50));

    }
    public void DoubleBetAction()
    {
        // Code 60 is the reserved double value; PasterDataMatch_turn maps it back to action 2.
        UDPConnection.getInstance().sendRequest(RequestDataModel.BauCuaBetAction(_MatchManager.Match_id, 60));

    }
    /// <summary>
    /// Shows the three rolled faces and adds each one to its history counter. Faces are 1-based
    /// strings, so "2","2","5" sets the three images and raises HisText[1] by two and HisText[4] by
    /// one. The half-second delay gives the result display time before the history changes, and any
    /// result that is not exactly three entries is ignored.
    /// </summary>
    IEnumerator UpdateHistoryMatch(string[] result)
    {
        yield return new WaitForSeconds(0.5f);
        if (result.Length == 3)
        {
            for (int i = 0; i < result.Length; i++)
            {
                short _dice = (short.Parse(result[i]));
                var _dice_index = _dice - 1;
                switch (i)
                {
                    case 0:
                        {
                            ImgHis1.GetComponent<Image>().sprite = ListImgBC[_dice_index];
                            // The counter text is parsed as an int and rewritten, so it must
                            // already hold a number. updatePotBet seeds these counters from the
                            // server.
                            HisText[_dice_index].text = (int.Parse(HisText[_dice_index].text) + 1).ToString();
                            break;
                        }
                    case 1:
                        {
                            ImgHis2.GetComponent<Image>().sprite = ListImgBC[_dice_index];
                            HisText[_dice_index].text = (int.Parse(HisText[_dice_index].text) + 1).ToString();
                            break;
                        }
                    case 2:
                        {
                            ImgHis3.GetComponent<Image>().sprite = ListImgBC[_dice_index];
                            HisText[_dice_index].text = (int.Parse(HisText[_dice_index].text) + 1).ToString();
                            break;
                        }
                }
            }
        }

    }
    /// <summary>
    /// Parses a status 4 turn message on a worker thread. When "a" is present it holds "uid#code"
    /// for a player bet action. Otherwise the action number comes straight from key "1", and chip,
    /// piece and uid stay 0. The result is handed to match_turnAction on the main thread.
    /// </summary>
    void PasterDataMatch_turn(IDictionary response)
    {
        short action = 0;
        int currID = 0, chip = 0, piece = 0;
        if (response["a"] != null)
        {
            string data = response["a"].ToString();
            string[] delimeter = { "#" };
            string[] _Data = data.Split(delimeter, System.StringSplitOptions.RemoveEmptyEntries);
            // Anything other than exactly two parts leaves action at 0 with chip and piece at 0.
            if (_Data.Length == 2)
            {
                currID = int.Parse(_Data[0]);
                short _bet_type = short.Parse(_Data[1]);
                if (_bet_type == 50)
                {
                    action = 1;
                }
                else
                if (_bet_type == 60)
                {
                    action = 2;
                }
                else
                {
                    // Reverses the encoding from DatCuaAction. For example, code 20 gives piece
                    // 20%8+1 = 5 and chip 20/8+1 = 3.
                    piece = (_bet_type % 8) + 1;
                    chip = (_bet_type / 8) + 1;
                }
            }
        }
        else
        {
            action = short.Parse(response["1"].ToString());
        }

        UnityMainThreadDispatcher.Instance().Enqueue(() => match_turnAction(chip, piece, action,response,currID));
    }
    /// <summary>
    /// Dispatches a parsed turn. Action 0 is a bet, 1 cancels, 2 doubles, 3 closes betting, and 5
    /// and 6 go straight to waiting for the bowl to open. Any other value is ignored.
    /// </summary>
    void match_turnAction(int chip,int piece,short action,IDictionary response,int currID)
    {
        switch (action)
        {
            case 0:
                {
                    userBet(currID, piece, chip);
                    break;
                }
            case 1:
                {

                    UserCancelBet(currID);
                    break;
                }
            case 2:
                {
                    UserDoubleBet(currID);
                    break;
                }
            case 3:
                {
                    // DealerId 0 means the bot deals. Final pot totals are synced from the
                    // response and the open countdown is 5 seconds. With a player dealer, the
                    // dealer gets 10 seconds to act first.
                    if (_MatchManager.BauCuaComponent.DealerId == 0)
                    {
                        ShowDealderText("Kết thúc đặt cược, chờ mở bát.");
                        _MatchManager.BauCuaComponent.pasterDataSyncBetMoney(response);
                        UpdatePotBetMatchEnd();
                        CounterTime.GetComponent<CounterLabel>().CounterToGameStart(5);

                    }
                    else
                    {
                        ShowNotificatonOnGame("Kết thúc đặt cược, chờ nhà cái thực hiện hành động.");
                        if (isDealer)
                        {
                            DealerActionUI.SetActive(true);
                            DealerActionUI.GetComponent<XocDiaDealerController>().UpdateUIMatchEnd(false);
                            ChipViews.SetActive(false);
                            // PotId is 1-based, so subtracting one gives the dealer panel button
                            // index. A pot whose total text reads exactly "0" after trimming has
                            // nothing to sell, so its sell button is disabled.
                            foreach (GameObject pot in ListPotUI)
                            {
                                var totalMoney = pot.GetComponent<PotBetController>().TotalMoney.text;
                                var potId = pot.GetComponent<PotBetController>().PotId - 1;
                                if (totalMoney.Trim() == "0")
                                {
                                    DealerActionUI.GetComponent<XocDiaDealerController>().UpdateBtnBauCua(potId, false);

                                }
                            }
                        }
                        else
                        {
                            DealerActionUI.SetActive(false);
                            ChipViews.SetActive(true);
                        }
                        CounterTime.GetComponent<CounterLabel>().CounterToGameStart(10);
                    }
                    break;
                }
            case 5:
            case 6:
                {
                    ShowDealderText("Kết thúc đặt cược, chờ mở bát.");
                    CounterTime.GetComponent<CounterLabel>().CounterToGameStart(5);
                    break;
                }
        }
    }

    /// <summary>
    /// Animates one bet and charges the bettor. piece picks ListPotUI[piece-1], so it must be 1 or
    /// more. The stake comes from getMoneyBetWithChip, and a balance that would go negative is
    /// clamped to 0.
    /// </summary>
    private void userBet(int uid, int piece, int chip)
    {
        GameObject pot = ListPotUI[piece - 1];
        Vector3 randomBet = pot.GetComponent<PotBetController>().GetRandomChipPos();
        GameObject ChipMove = Instantiate(GameUIInstance.GetChipMove());
        pot.GetComponent<PotBetController>().ListChips.Add(ChipMove);
        ChipMove.transform.SetParent(pot.GetComponent<PotBetController>().BetArea.transform);
        ChipMove.GetComponent<ChipMoveController>().setChipImage(chip,getMoneyBetWithChip(chip));
        UserModel _user = this._MatchManager.GetPlayerByUid(uid);
        _user.Money = _user.Money - getMoneyBetWithChip(chip);
        if (_user.Money < 0)
            _user.Money = 0;
        _user.PlayerUI.GetComponent<PlayerController>().UpdateData(_user);
        // Only the local player's chip flies from the chip picker, and only the local player's
        // own-stake figure rises. Other players' chips start from their seat, and only the pot
        // total changes for them.
        if (uid == BaseGameController.myPlayer.Uid)
        {
            var chipObject = ChipViews.GetComponent<ChipController>().getChipWihId(chip);
            var fromPos = chipObject.transform.position;

            ChipMove.GetComponent<ChipMoveController>().moveChipFromPointToPoint(fromPos, randomBet, uid);
            pot.GetComponent<PotBetController>().UpdateBetMoney(getMoneyBetWithChip(chip), getMoneyBetWithChip(chip));
        }
        else
        {
            var fromPos = _user.PlayerUI.transform.position;
            ChipMove.GetComponent<ChipMoveController>().moveChipFromPointToPoint(fromPos, randomBet, uid);
            pot.GetComponent<PotBetController>().UpdateBetMoney(getMoneyBetWithChip(chip), 0);
        }
    }

    [ContextMenu("ShowDealerText")]
    private void ShowDealderText(string msg)
    {
        if (msg.Length == 0)
            msg = "N/A";
        GameObject ChatBubble = Instantiate(DealerText, DealerText.transform.position, Quaternion.identity);
        ChatBubble.SetActive(true);
        ChatBubble.GetComponent<ChatBubbleController>().ShowChatMsg(msg);
        ChatBubble.transform.SetParent(DealerText.transform.parent);
    }
    /// <summary>
    /// A cancel is applied pot by pot. Each PotBetController removes that user's own chips.
    /// </summary>
    void UserCancelBet(int uid)
    {
        var _user = this._MatchManager.GetPlayerByUid(uid);
        for (int i = 0; i < ListPotUI.Length; i++)
        {
            GameObject pot = ListPotUI[i];
            pot.GetComponent<PotBetController>().userCancelBet(_user);
        }
    }
    /// <summary>
    /// A double is applied per pot, the same way cancel is.
    /// </summary>
    void UserDoubleBet(int uid)
    {
        var _user = _MatchManager.GetPlayerByUid(uid);
        for (int i = 0; i < ListPotUI.Length; i++)
        {
            GameObject pot = ListPotUI[i];
            pot.GetComponent<PotBetController>().userDoubleBet(_user);
        }
    }
    /// <summary>
    /// Asks to become dealer. DealerAction -1 sends the same request with the flag set to true to
    /// step down.
    /// </summary>
    public void CallBossAction()
    {
        showProgressLoadingIngame("Xin cái...");
        UDPConnection.getInstance().sendRequest(RequestDataModel.CallBossAction(_MatchManager.Match_id,false));
    }

    /// <summary>
    /// Rebuilds the dealer area from DealerId and LastdealerID. With a player dealer, that player's
    /// seat is cleared and their PlayerUI is repointed to the PlayerDealer slot, so later
    /// UpdateData calls for them draw in the dealer spot. Without one, a previous dealer, if any,
    /// is put back at a table seat and the bot dealer is shown.
    /// </summary>
    void updateMatchDealer()
    {
        UnityEngine.Debug.Log("updateMatchDealer  " + _MatchManager.BauCuaComponent.LastdealerID);
        if (_MatchManager.BauCuaComponent.DealerId > 0)
        {
            if (_MatchManager.BauCuaComponent.DealerId == BaseGameController.myPlayer.Uid)
            {
                isDealer = true;
            }
            else
            {

                isDealer = false;

            }
            BotDealer.SetActive(false);
            PlayerDealer.SetActive(true);
            // The shared dealer slot is reset before it is reassigned, so data from a previous
            // dealer does not linger.
            PlayerDealer.GetComponent<IngamePlayerController>().ResetUI();
            var _dealer = _MatchManager.GetPlayerByUid(_MatchManager.BauCuaComponent.DealerId);
            _dealer.PlayerUI.GetComponent<PlayerController>().ResetUI();
            _dealer.PlayerUI.GetComponent<PlayerController>().ShowPlayerData(false);
            if (isDealer)
            {
                // The local dealer's own seat is hidden because they now appear in the dealer
                // slot. The chip picker gives way to the dealer panel, and the panel's action
                // buttons are only refreshed while betting is open.
                _dealer.PlayerUI.SetActive(false);
                DealerActionUI.SetActive(true);
                DealerActionUI.GetComponent<XocDiaDealerController>().UpdateUIMatchEnd(true);
                ChipViews.SetActive(false);
                if (_MatchManager.BauCuaComponent.MatchStatus == 2)
                {
                    DealerActionUI.GetComponent<XocDiaDealerController>().UpdateUIAction();

                }
               

            }
            else
            {
                DealerActionUI.SetActive(false);
                ChipViews.SetActive(true);

            }
            _dealer.PlayerUI = PlayerDealer;
            _dealer.PlayerUI.GetComponent<PlayerController>().UpdateData(_dealer);
        }
        else
        {
            // LastdealerID is set by status 78 or status 5 when a dealer steps down or changes. It
            // is cleared after the seat is restored, so the restore runs once.
            if (_MatchManager.BauCuaComponent.LastdealerID >0)
            {
                var _lastDealer = _MatchManager.GetPlayerByUid(_MatchManager.BauCuaComponent.LastdealerID);
                if (_lastDealer.Uid == BaseGameController.myPlayer.Uid)
                {
                    // If the local player was the dealer and has already been marked as out of the
                    // game, the scene switches to the room list instead of giving them a seat
                    // back.
                    if (_lastDealer.IsOutGame)
                    {
                        goToScecen("RoomScene");
                        return;

                    }
                    // The local player always goes back to the first seat slot. Any other former
                    // dealer takes whatever slot getEmtySlotOnTable returns.
                    _lastDealer.PlayerUI = ListPlayerUI[0];
                    _lastDealer.PlayerUI.SetActive(true);
                    _lastDealer.PlayerUI.GetComponent<PlayerController>().UpdateData(_lastDealer);
                    _lastDealer.PlayerUI.GetComponent<PlayerController>().ShowPlayerData(true);
                }
                else
                {
                    GameObject lastDealerSlot = getEmtySlotOnTable();
                    lastDealerSlot.SetActive(true);
                    lastDealerSlot.GetComponent<IngamePlayerController>().UpdateData(_lastDealer);
                    _lastDealer.PlayerUI = lastDealerSlot;
                    _lastDealer.PlayerUI.GetComponent<PlayerController>().ShowPlayerData(true);
                }
                _MatchManager.BauCuaComponent.LastdealerID = 0;
            }
            isDealer = false;
            BotDealer.SetActive(true);
            PlayerDealer.SetActive(false);
            PlayerDealer.GetComponent<IngamePlayerController>().ResetUI();
            DealerActionUI.SetActive(false);
            ChipViews.SetActive(true);
        }
    }

    /// <summary>
    /// Handles the dealer panel buttons. Actions 1 to 6 sell pot number _action and then lock
    /// button _action-1. Action 7 sends the "balance all" request and forces countTap to 3, so the
    /// CheckBtnActionDealer call pushes it past 3 and locks every button. Action -1 steps down from
    /// dealing.
    /// </summary>
    public void DealerAction(int _action)
    {
        switch (_action)
        {
            case 1:
                showProgressLoadingIngame("Bán Cá ...");
                UDPConnection.getInstance().sendRequest(RequestDataModel.DealerSellPot(_MatchManager.Match_id, 1, 1));
                CheckBtnActionDealer(0);
                break;
            case 2:
                showProgressLoadingIngame("Bán Cua ...");
                UDPConnection.getInstance().sendRequest(RequestDataModel.DealerSellPot(_MatchManager.Match_id,2,1));
                CheckBtnActionDealer(1);
                break;
            case 3:
                showProgressLoadingIngame("Bán Gà ...");
                UDPConnection.getInstance().sendRequest(RequestDataModel.DealerSellPot(_MatchManager.Match_id, 3, 1));
                CheckBtnActionDealer(2);
                break;
            case 4:
                showProgressLoadingIngame("Bán Hươu ...");
                UDPConnection.getInstance().sendRequest(RequestDataModel.DealerSellPot(_MatchManager.Match_id, 4, 1));
                CheckBtnActionDealer(3);
                break;
            case 5:
                showProgressLoadingIngame("Bán Tôm ...");
                UDPConnection.getInstance().sendRequest(RequestDataModel.DealerSellPot(_MatchManager.Match_id, 5, 1));
                CheckBtnActionDealer(4);
                break;
            case 6:
                showProgressLoadingIngame("Bán Bầu ...");
                UDPConnection.getInstance().sendRequest(RequestDataModel.DealerSellPot(_MatchManager.Match_id, 6, 1));
                CheckBtnActionDealer(5);
                break;
            case 7:
                showProgressLoadingIngame("Cân hết ...");
                UDPConnection.getInstance().sendRequest(RequestDataModel.DealerAction(_MatchManager.Match_id, 1,1));
                countTap = 3;
                CheckBtnActionDealer(6);
                break;
            case -1:
                showProgressLoadingIngame("Bỏ Cái ...");
                UDPConnection.getInstance().sendRequest(RequestDataModel.CallBossAction(_MatchManager.Match_id, true));
                break;
        }
    }
    /// <summary>
    /// Game 10 only needs the betting buttons refreshed. The other branches drive the ready, start
    /// and turn buttons of the shared base layout.
    /// </summary>
    public override void UpdateMyPlayerStatus()
    {
        var _user = _MatchManager.GetPlayerByUid(BaseGameController.myPlayer.Uid);
        if (_user == null)
        {
            MPHelper.DebugLog("UpdateMyPlayerStatus: ==>>> nulll " + _MatchManager.ListPlayer.Count);
        }

        if (_MatchManager.GameId == 10)
        {
            UpdateMatchStatus();
        }
        else if (_MatchManager.IsPlaying)
        {
            BtnReady.SetActive(false);
            BtnStart.SetActive(false);
            if (_user.IsObserve)
            {
                BtnTo.SetActive(false);
                BtnUpBo.SetActive(false);
                BtnXemBai.SetActive(false);
            }
            else
            {

                BtnTo.SetActive(true);
                BtnUpBo.SetActive(true);
                BtnXemBai.SetActive(true);
                // The three turn buttons are enabled only when the local player holds the current
                // turn.
                BtnTo.GetComponent<Button>().interactable = (_user.Uid == _MatchManager.curTurnId);
                BtnUpBo.GetComponent<Button>().interactable = (_user.Uid == _MatchManager.curTurnId);
                BtnXemBai.GetComponent<Button>().interactable = (_user.Uid == _MatchManager.curTurnId);
            }
        }
        else
        {
            BtnReady.SetActive(!_user.Owner);
            BtnStart.SetActive(_user.Owner);
            BtnTo.SetActive(false);
            BtnUpBo.SetActive(false);
            BtnXemBai.SetActive(false);
            BtnReady.GetComponent<Button>().interactable = true;
            BtnStart.GetComponent<Button>().interactable = true;
        }
    }
    //VERIFY DATA RESPONSE
    public override void pasterDataResponse(IDictionary response)
    {
        if (response["9"] == null)
        {
            base.pasterDataResponse(response);
            return;
        }
        var _status = response["0"].ToString();

        var _result = Convert.ToInt32(response["9"].ToString());
        if (int.Parse(_status) == 4)
        {
            if (_result == 0)
            {

                UnityMainThreadDispatcher.Instance().Enqueue(() => // run your action on main thread
                {
                    hideProgressLoading();
                    if (response["2"] != null)
                    {
                        if (response["2"].ToString().Length > 0)
                        {
                            ShowNotificatonOnGame(response["2"].ToString());
                        }
                    }
                });

                return;

            }
        }
        else
        {
            base.pasterDataResponse(response);
        }

        // A status 4 with a non-zero result skips the base handler and reaches the turn parsing
        // below.
        if (_result == 0)
        {
            return;
        }
        switch (int.Parse(_status))
        {
            // Starts a new round. Seats and pots are cleared, MatchStatus is set to 2 so bets are
            // accepted, the betting countdown is 25 seconds, and countTap goes back to 1 for the
            // dealer's sell buttons.
            case 3:
                {
                    UnityMainThreadDispatcher.Instance().Enqueue(() =>
                    {

                        for (int i = 0; i < _MatchManager.ListPlayer.Count; i++)
                        {
                            var _player = _MatchManager.ListPlayer[i];
                            if (_player != null)
                            {
                                _player.PlayerUI.GetComponent<IngamePlayerController>().ResetUI();
                            }

                        }
                        for (int i = 0; i < ListPotUI.Length; i++)
                        {
                            GameObject pot = ListPotUI[i];
                            pot.GetComponent<PotBetController>().resetUI();
                        }

                        _MatchManager.MatchNumb = short.Parse(response["a"].ToString());
                        this._MatchManager.BauCuaComponent.MatchStatus = 2;
                        ShowDealderText("Mời chọn cửa để đặt");
                        for (int i = 0; i < ListBtnDatCuoc.Length; i++)
                        {
                            GameObject btnPot = ListBtnDatCuoc[i];
                            btnPot.GetComponent<Button>().interactable = true;
                        }
                        BatDiaView.GetComponent<BauCuaComponent>().startAnimation();
                        CounterTime.GetComponent<CounterLabel>().CounterToGameStart(25);
                        if (isDealer)
                        {
                            DealerActionUI.SetActive(true);
                            DealerActionUI.GetComponent<XocDiaDealerController>().UpdateUIMatchEnd(true);
                            // During betting the dealer panel is shown but its quit button is
                            // disabled.
                            DealerActionUI.GetComponent<XocDiaDealerController>().BtnBoCai.GetComponent<Button>().interactable = false;
                            ChipViews.SetActive(false);

                        }
                        else
                        {
                            DealerActionUI.SetActive(false);
                            ChipViews.SetActive(true);


                        }
                        updateMatchDetail();
                        countTap = 1;

                    }
                    );
                    break;
                }
            case 4:
                {
                    // Turn parsing runs off the main thread. PasterDataMatch_turn queues its own
                    // UI work back through the dispatcher.
                    Task.Run(() =>
                    {
                        PasterDataMatch_turn(response);

                    });
                    break;
                }
            // Shows the round result. "a" holds the three faces as "f1#f2#f3", "b" holds the
            // dealer's winnings, "f" lists per-player outcomes, and "c" holds the dealer id for
            // the next round. Each UI step is queued separately, and the dealer and reset step is
            // queued last.
            case 5:
                {
                    Task.Run(() =>
                    {
                        string data = response["a"].ToString();
                        string[] delimeter = { "#" };
                        string[] _Data = data.Split(delimeter, System.StringSplitOptions.RemoveEmptyEntries);

                        //<show kết quả>
                        UnityMainThreadDispatcher.Instance().Enqueue(() => // run your action on main thread
                        {
                            ShowDealderText("Nhà cái mở bát.");

                            BatDiaView.GetComponent<BauCuaComponent>().ShowResultMatchBauCua(_Data);

                            if (_MatchManager.BauCuaComponent.DealerId > 0)
                            {
                                for (int i = 0; i < ListPotUI.Length; i++)
                                {
                                    // A pot wins if its 1-based number equals any of the three
                                    // faces. For example, faces 2, 2, 5 mark pots at indexes 1 and
                                    // 4 as winners and every other pot as a loss. Chips move
                                    // toward PlayerDealer when a player deals, otherwise toward
                                    // BotDealer.
                                    if (i == short.Parse(_Data[0]) - 1 || i == short.Parse(_Data[1]) - 1 || i == short.Parse(_Data[2]) - 1)
                                    {
                                        ListPotUI[i].GetComponent<PotBetController>().showResultMatch(true, PlayerDealer);
                                    }
                                    else
                                    {
                                        ListPotUI[i].GetComponent<PotBetController>().showResultMatch(false, PlayerDealer);

                                    }
                                }
                            }
                            else
                            {
                                for (int i = 0; i < ListPotUI.Length; i++)
                                {
                                    if (i == short.Parse(_Data[0]) - 1 || i == short.Parse(_Data[1]) - 1 || i == short.Parse(_Data[2]) - 1)
                                    {
                                        ListPotUI[i].GetComponent<PotBetController>().showResultMatch(true, BotDealer);
                                    }
                                    else
                                    {
                                        ListPotUI[i].GetComponent<PotBetController>().showResultMatch(false, BotDealer);
                                    }
                                }
                            }


                            StartCoroutine(UpdateHistoryMatch(_Data));
                        });
                        long _dealerWinMoney = long.Parse(response["b"].ToString());
                        UnityMainThreadDispatcher.Instance().Enqueue(() => // run your action on main thread
                        {
                            if (_MatchManager.BauCuaComponent.DealerId > 0)
                            {
                                // A zero dealer result shows no money animation.
                                if (_dealerWinMoney != 0)
                                    StartCoroutine(ShowWinMoney(_dealerWinMoney, PlayerDealer, 0.5f));
                            }
                            else
                            if (_dealerWinMoney != 0)
                                StartCoroutine(ShowWinMoney(_dealerWinMoney, BotDealer, 0.5f));
                        });
                        //</show kết quả>
                        //<show User win>
                        IList user_end = (IList)response["f"];
                        // Each entry is parsed into its own BauCuaEndModel inside the loop body,
                        // so every queued lambda captures that player's data and not the last one.
                        for (int i = 0; i < user_end.Count; i++)
                        {
                            IDictionary u_r = (IDictionary)user_end[i];
                            var _endUserData = new BauCuaEndModel();
                            _endUserData.PasterDataMatchEnd(u_r);
                            UnityMainThreadDispatcher.Instance().Enqueue(() => // run your action on main thread
                            {
                                //update data
                                var _user = _MatchManager.GetPlayerByUid(_endUserData.Uid);
                                _user.Money = _endUserData.Cash;
                                _user.IsOutGame = _endUserData.OutGame;
                                if (_endUserData.Uid == BaseGameController.myPlayer.Uid)
                                {
                                    // The local player's cached balance is kept in step with the
                                    // server cash.
                                    BaseGameController.myPlayer.Money = _user.Money;
                                }
                                _user.PlayerUI.GetComponent<PlayerController>().UpdateData(_user);
                                if (_endUserData.WinMoney != 0)
                                {
                                    _user.PlayerUI.GetComponent<PlayerController>().EndgameStatus(_endUserData.WinMoney);
                                }
                                // The dealer is left out of the per-player money animation. Their
                                // result was already shown through the dealer slot above.
                                if (_user.Uid != _MatchManager.BauCuaComponent.DealerId)
                                    _user.PlayerUI.GetComponent<PlayerController>().showEndMoneyAnitmtionBc(_endUserData);



                            });
                        }
                        //</show User Win>
                    //<Update User Dealer Match END>
                    UnityMainThreadDispatcher.Instance().Enqueue(() => // run your action on main thread
                    {
                        if (isDealer)
                        {
                            DealerActionUI.SetActive(true);
                            DealerActionUI.GetComponent<XocDiaDealerController>().UpdateUIMatchEnd(true);
                        }
                        else
                        {
                            DealerActionUI.SetActive(false);
                        }

                        var _matchDelearId = int.Parse(response["c"].ToString());
                        // When the server names a different dealer for the next round, the
                        // outgoing id is kept in LastdealerID before DealerId changes.
                        // updateMatchDealer needs it to put that player back at a seat.
                        if (_matchDelearId != _MatchManager.BauCuaComponent.DealerId)
                        {
                            _MatchManager.BauCuaComponent.LastdealerID = _MatchManager.BauCuaComponent.DealerId;
                            _MatchManager.BauCuaComponent.DealerId = _matchDelearId;
                            updateMatchDealer();
                        }
                        StartCoroutine(UpdatePlayerEnd());
                        StartCoroutine(ResetMatchUI());

                    });
                    //<Update User Dealer Match END>
                    }
                    );
                    break;
                }
            // Dealer change. "a" is the new dealer id, "b" equal to 1 means the dealer quit, and
            // "3" is the previous dealer. On a quit, DealerId goes to 0, the previous dealer is
            // kept in LastdealerID, and their out-of-game flag comes from "c". Either way the
            // dealer area is rebuilt.
            case 78:
                {
                    Task.Run(() =>
                    {
                        var newDealadeId = int.Parse(response["a"].ToString());
                        bool bossQuit = short.Parse(response["b"].ToString()) == 1;
                        var _lastDealderId = int.Parse(response["3"].ToString());
                        UnityMainThreadDispatcher.Instance().Enqueue(() => // run your action on main thread
                        {
                        if (bossQuit==false)
                        {
                            _MatchManager.BauCuaComponent.DealerId = newDealadeId;

                            if (newDealadeId == BaseGameController.myPlayer.Uid)
                            {
                                isDealer = true;
                            }
                            else
                            {

                                isDealer = false;

                            }

                        }
                        else
                        {
                            _MatchManager.BauCuaComponent.DealerId = 0;
                            _MatchManager.BauCuaComponent.LastdealerID = _lastDealderId;
                            var _user = _MatchManager.GetPlayerByUid(_lastDealderId);
                            _user.IsOutGame = short.Parse(response["c"].ToString()) == 1;
                        }
                            if (response["2"] != null)
                            {
                                ShowNotificatonOnGame(response["2"].ToString());
                            }
                            updateMatchDealer();
                        });
                    });
            
                break;
            }

            // Pot sale message. "a" is the 1-based pot, "1" is the step (1 is the offer, 2 is the
            // outcome), "6" is the total sell amount and "2" is the text. Sales with an amount of
            // zero or less are dropped before anything is queued.
            case 79:
                {
                    Task.Run(() =>
                    {

                        string message = response["2"].ToString();
                        long _TotalSellMoney = long.Parse(response["6"].ToString());
                        int _sellType = short.Parse(response["a"].ToString());
                        int _sellAction = short.Parse(response["1"].ToString());
                        if (_TotalSellMoney <= 0)
                        {
                            return;
                        }
                        UnityMainThreadDispatcher.Instance().Enqueue(() => // run your action on main thread
                        {
                            switch (_sellAction)
                            {
                                case 1:
                                    {
                                        // Offer step: every non-dealer sees the sell popup on the
                                        // offered pot, tagged with the current match id. The
                                        // dealer only sees the message.
                                        if (isDealer == false)
                                        {
                                            for (int i = 0; i < 6; i++)
                                            {
                                                if (i == _sellType - 1)
                                                {
                                                    ListPotUI[i].GetComponent<PotBetController>().MatchId = _MatchManager.Match_id;
                                                    ListPotUI[i].GetComponent<PotBetController>().PopupSell.SetActive(true);
                                                }

                                            }
                                        }
                                        else
                                        {
                                            ShowNotificatonOnGame(message);
                                        }
                                        break;
                                    }
                                case 2:// ketqua
                                    {
                                        var userSellId = int.Parse(response["3"].ToString());
                                        for (int i = 0; i < 6; i++)
                                        {
                                            if (i == _sellType - 1)
                                            {
                                                ListPotUI[i].GetComponent<PotBetController>().NotifiSell(message);
                                            }

                                        }

                                        break;
                                    }
                            }
                        });
                    });
                    break;
                }
            // The dealer chose "balance all". The response is parsed into an action model, and the
            // table shows the 5 second open countdown.
            case 81:
                {

                    Task.Run(() =>
                    {
                        XocDiaActionModel _newAction = new XocDiaActionModel();
                        _newAction.PasterDataDealerAction(response);
                        UnityMainThreadDispatcher.Instance().Enqueue(() => // run your action on main thread
                        {
                            CounterTime.GetComponent<CounterLabel>().CounterToGameStart(5);
                            ShowDealderText("Nhà cái cân hết.");
                        });
                    });
                    break;
                }
            // A player left. The local player's own leave is ignored. If "z" is absent or 0 and a
            // player dealer is set, the dealer is cleared and the table falls back to the bot
            // dealer.
            case 6:
                {
                    int outID = int.Parse(response["3"].ToString());
                    if (outID == BaseGameController.myPlayer.Uid) // check is other
                    {
                        return;
                    }
                    UnityMainThreadDispatcher.Instance().Enqueue(() =>
                    {
                        var byReset = 0;
                        if (response["z"] != null)
                        {
                            byReset = int.Parse(response["z"].ToString());
                        }
                        if (byReset == 0 && _MatchManager.BauCuaComponent.DealerId > 0)
                        {
                            _MatchManager.BauCuaComponent.DealerId = 0;
                            ShowNotificatonOnGame("Nhà cái đã thoát khỏi bàn chơi.");
                            updateMatchDealer();
                        }
                    });
                    break;
                }
        }
    }
    /// <summary>
    /// Limits how many dealer buttons can be used in a round. Starting from countTap 1, each call
    /// disables the tapped button and adds one. On the third call countTap reaches 4, and all seven
    /// buttons (indexes 0 to 6) are disabled. DealerAction 7 sets countTap to 3 first, so a single
    /// call locks everything.
    /// </summary>
    public void CheckBtnActionDealer(int type)
    {
        if (countTap <= 3)
        {
          
            countTap = countTap + 1;
            DealerActionUI.GetComponent<XocDiaDealerController>().UpdateBtnBauCua(type, false);

        }

        if (countTap > 3)
        {
            for (int i = 0; i < 7; i++)
            {
                DealerActionUI.GetComponent<XocDiaDealerController>().UpdateBtnBauCua(i, false);
            }
        }

    }
}
