/*
 * Drives the client side of a Phom card table. Server replies reach pasterDataResponse, are parsed
 * into models on a BeardedManStudios worker task, and the Unity work is queued back to the main
 * thread, usually as a coroutine that moves card objects between each player's OnHandCardView,
 * PhomPlayCardView, PhomEatCardView and PhomHaBaiCardView. Those handlers write curPlayerStatus
 * and the isU, isAnBai, isHaBai and isGuiBai flags, and UpdatePhomPlayerStatus reads them to
 * decide which buttons show. Local actions come in through GamePhomAction, send UDP requests and
 * raise sendData, which a later reply clears. On start, UpdateMatchStatus rebuilds a match already
 * in progress from _MatchManager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using BeardedManStudios.Threading;

public class PlayPhomController : BaseGamePlayController<IngamePlayerController>
{

    /// <summary>
    /// Buttons and the deck image are assigned in the Unity inspector. UpdatePhomPlayerStatus
    /// toggles most of the buttons from curPlayerStatus, and the child Text of ImgBoBai shows the
    /// remaining deck count.
    /// </summary>
    [SerializeField]
    private GameObject BtnDanh;
    [SerializeField]
    private GameObject BtnXepBai;

    [SerializeField]
    private GameObject BtnAn;
    [SerializeField]
    private GameObject BtnHaBai;
    [SerializeField]
    private GameObject BtnGuiBai;
    [SerializeField]
    private GameObject BtnTimeStart;
    [SerializeField]
    private GameObject BtnU;
    [SerializeField]
    private GameObject BtnRutBai;
    [SerializeField]
    private GameObject ImgBoBai;

    /// <summary>
    /// Local turn states. The server's phomStatus codes do not use these numbers: UpdateMatchStatus
    /// maps code 2 to BocBai, code 3 to Habai, and codes 4 and 5 to DanhBai.
    /// </summary>
    enum PhomStatus
    { 
        BocBai =1,
        DanhBai = 2,
        Habai = 3,
       NgoiXem = 4,
       ChoLuot = 5,
        ChoVanMoi= 6
    }

    enum PhomEndStatus
    {
        Normal = 0,//bình thường
        UKhan = 1,//Ù khan
        UThuong = 2,// Ù thường
        UTron = 3,
        U3Tay = 4
    }

    /// <summary>
    /// The local player's current state. The reply handlers set it, and only the switch in
    /// UpdatePhomPlayerStatus reads it.
    /// </summary>
    private PhomStatus curPlayerStatus;

    /// <summary>
    /// isU and isAnBai decide whether BtnU and BtnAn appear. Both are set from server replies and
    /// are cleared at match end.
    /// </summary>
    private bool isU;
    private bool isAnBai;
    /// <summary>
    /// These three flags are static, so every instance shares them and they outlive the controller.
    /// MatchEndAnylytics clears isHaBai and isGuiBai. UpdatePhomPlayerStatus resets firstHaBai on
    /// every call and then copies isHaBai into it only for the DanhBai and Habai states.
    /// </summary>
    public static bool isHaBai;
    public static bool isGuiBai;
    public static bool firstHaBai;
    /// <summary>
    /// Set when a request is sent and cleared by pasterDataResponse. TienLenShowLoading shows its
    /// loading message only while this is still true.
    /// </summary>
    private bool sendData;

    /// <summary>
    /// The played card that is currently animated as eatable for the local player. It is kept so
    /// that the next code 4, 40 or 41 reply can switch the animation off and drop the reference.
    /// </summary>
    private GameObject _cardCanEat;

    // Use this for initialization
    protected override void Start () {
        // UpdateMatchStatus waits for isFinishLoad itself, so it can be started here before
        // loading completes.
        base.Start();
         StartCoroutine(UpdateMatchStatus());
    }

	// Update is called once per frame
	protected override void Update () {
        base.Update();
		
	}

    IEnumerator UpdateMatchStatus()
    {
        // Yielding a value that is not a yield instruction resumes on the next frame, so this loop
        // checks isFinishLoad once per frame.
        while (!isFinishLoad)
        {
            yield return false;
        }
        // No match is in progress: the play and sort buttons are hidden and the state waits in
        // ChoVanMoi for a code 3 deal.
        if (!this._MatchManager.IsPlaying)
        {
            BtnDanh.SetActive(false);
            BtnXepBai.SetActive(false);
            curPlayerStatus = PhomStatus.ChoVanMoi;

        }
        else {
            // A match is running, so the table is rebuilt from the snapshot held in _MatchManager:
            // the turn marker, the deck count, every seated player's cards, and the local button
            // state.
            UserModel _myPlayer = _MatchManager.GetPlayerByUid(BaseGameController.myPlayer.Uid);

            UserModel currentPlayer = _MatchManager.GetPlayerByUid(_MatchManager.curTurnId);
            if (currentPlayer != null) {
                 currentPlayer.PlayerUI.GetComponent<PhomPlayerController>().PlayerThingking(true);
            }

            // The remaining deck count is formatted to two digits, so a count of 7 shows as "07".
            ImgBoBai.GetComponentInChildren<Text>().text = _MatchManager.phomComponent.RemainCard.ToString("00");

            for (int i = 0; i < _MatchManager.ListPlayer.Count; i++)
            {
                UserModel player = _MatchManager.ListPlayer[i];
                // Observers hold no cards, so they are skipped entirely.
                if (!player.IsObserve)
                {
                    if (player.Uid == BaseGameController.myPlayer.Uid)
                    {
                        // The local player gets face-up cards from the stored onHandCard string.
                        // The eaten cards are marked later by showEatCardOnHand, after its own
                        // delay.
                        player.PlayerUI.GetComponent<PhomPlayerController>().OnHandCardView.GetComponent<OnhandCardController>().DrawCard(CenterCard, this._MatchManager.onHandCard);
                        StartCoroutine(showEatCardOnHand(player.EatCard));
                    }
                    else
                    {
                        // Other players get 5 face-down cards here; the deal passes 10 and
                        // BocBaiAnylytics passes 1. Their eaten cards go into PhomEatCardView only
                        // while they have laid no phom, which matches HaBaiAnylytics emptying that
                        // view when a phom is laid.
                        player.PlayerUI.GetComponent<PhomPlayerController>().OnHandCardView.GetComponent<OnhandCardController>().DrawBlindCard(CenterCard, 5);
                        if(player.listHaPhomModel == null || player.listHaPhomModel.Count == 0) {
                          GameObject eatCards = player.PlayerUI.GetComponent<PhomPlayerController>().PhomEatCardView;
                             eatCards.GetComponent<PhomPlayCardController>().ShowPlayCard(player.EatCard, CenterCard, true);
                        }

                    }
                    GameObject PhomPlayCardView = player.PlayerUI.GetComponent<PhomPlayerController>().PhomPlayCardView;
                    PhomPlayCardView.GetComponent<PhomPlayCardController>().ShowPlayCard(player.PlayCard, CenterCard, false);

                    // Each laid phom is rebuilt from its phomGoc string under its idPhom and
                    // animated from the player's hand position. Any cards already sent onto that
                    // phom (cardGui) follow it.
                    if(player.listHaPhomModel != null && player.listHaPhomModel.Count > 0) {
                        
                        GameObject _listPhomUI = player.PlayerUI.GetComponent<PhomPlayerController>().PhomHaBaiCardView;
                        GameObject _onhandCard = player.PlayerUI.GetComponent<PhomPlayerController>().OnHandCardView;
                        foreach(HaPhomModel habaiPhom in player.listHaPhomModel)
                        {
                            _listPhomUI.GetComponent<EndPhomCardController>().AddPhomCardOtherPlayer(habaiPhom.phomGoc, habaiPhom.idPhom, CenterCard, _onhandCard.transform.position);
                            if(habaiPhom.cardGui.Length > 0) {
                                _listPhomUI.GetComponent<EndPhomCardController>().AddGuiPhomCardOtherPlayer(habaiPhom.cardGui, habaiPhom.idPhom, CenterCard, _onhandCard.transform.position);
                            }
                        }
                    }

                }
            }
            // The local seat decides the mode. An observer gets a wait notification and no play
            // buttons. A player gets BtnDanh and BtnXepBai, with BtnDanh interactable only on
            // their own turn.
            if (_myPlayer.IsObserve)
            {
                curPlayerStatus = PhomStatus.NgoiXem;
                BtnDanh.SetActive(false);
                BtnXepBai.SetActive(false);
                ShowNotificatonOnGame("Bàn đang chơi vui lòng đợi hết ván.");
            }
            else {
                BtnDanh.SetActive(true);
                BtnXepBai.SetActive(true);
                if (_MatchManager.curTurnId == _myPlayer.Uid)
                {
                    _myPlayer.PlayerUI.GetComponent<PhomPlayerController>().PlayerThingking(true);
                    BtnDanh.GetComponent<Button>().interactable = true;
                    // The snapshot's phomStatus picks the state: 1 gives BocBai; 2 gives BocBai
                    // plus isAnBai; 3 gives Habai with isHaBai and firstHaBai set; 4 gives DanhBai
                    // with isGuiBai; 5 gives DanhBai. Any other value leaves curPlayerStatus
                    // unchanged.
                    if (_MatchManager.phomComponent.phomStatus == 1)
                    {
                        curPlayerStatus = PhomStatus.BocBai;
                    }
                    else if(_MatchManager.phomComponent.phomStatus == 2)
                    {
                        curPlayerStatus = PhomStatus.BocBai;
                        isAnBai = true;
                    }
                    else if(_MatchManager.phomComponent.phomStatus == 3)
                    {
                        curPlayerStatus = PhomStatus.Habai;
                        isHaBai = true;
                        firstHaBai = true;
                    }
                    else if(_MatchManager.phomComponent.phomStatus == 4)
                    {
                        curPlayerStatus = PhomStatus.DanhBai;
                        isGuiBai = true;
                    }
                    else if(_MatchManager.phomComponent.phomStatus == 5)
                    {
                        curPlayerStatus = PhomStatus.DanhBai;
                    }
                }
                else
                {
                    BtnDanh.GetComponent<Button>().interactable = false;
                    curPlayerStatus = PhomStatus.ChoLuot;
                }

                // When isGuiBai is set, the hand view marks the cards listed in
                // phomComponent.sendCard.
                if(isGuiBai) {
                    GameObject _onhandCard = _myPlayer.PlayerUI.GetComponent<PhomPlayerController>().OnHandCardView;
                    StartCoroutine(_onhandCard.GetComponent<OnhandCardController>().ShowCardGui(this._MatchManager.phomComponent.sendCard));
                }
                

            }
            // Cleared after drawing, so the stored hand string is consumed once.
            this._MatchManager.onHandCard = string.Empty;

        }


        // Runs on both branches, so the buttons match whichever state was chosen above.
        UpdatePhomPlayerStatus();
    }

    IEnumerator showEatCardOnHand(string cards)
    {
        // Waits 1 s, then marks the eaten cards in the local hand. If the snapshot also carries
        // onHandPhom, it applies that phom grouping as well.
        yield return new WaitForSeconds(1f);
        UserModel player = _MatchManager.GetPlayerByUid(BaseGameController.myPlayer.Uid);
        player.PlayerUI.GetComponent<PhomPlayerController>().OnHandCardView.GetComponent<OnhandCardController>().PhomShowEatcard(cards);
        player.PlayerUI.GetComponent<PhomPlayerController>().OnHandCardView.GetComponent<OnhandCardController>().PhomShowEatcard(cards);
        if(this._MatchManager.phomComponent != null && this._MatchManager.phomComponent.onHandPhom.Length > 0) {
            StartCoroutine(UpdatePhomCard(this._MatchManager.phomComponent.onHandPhom));
        }
        // After 2 more seconds the snapshot is dropped. UpdateMatchStatus has already read
        // phomComponent synchronously before this coroutine's first wait ended.
        yield return new WaitForSeconds(2f);
        this._MatchManager.phomComponent = null;
    }

    /// <summary>
    /// Maps an action number to a request method: 1 DanhAction, 2 RutBaiAction, 3 AnBaiAction, 4
    /// ResortCardAction, 5 GuiBaiAction, 6 PhomUAction, 7 HaBaiAction. Any other number does
    /// nothing.
    /// </summary>
    public void GamePhomAction(int action)
    {
        switch (action){
            case 1:
                DanhAction();
                break;
            case 3:
                AnBaiAction();
                break;
            case 4:
                ResortCardAction();
                break;
            case 2:
                RutBaiAction();
                break;
            case 7:
                HaBaiAction();
                break;
           case 6:
                PhomUAction();
                break;
            case 5:
                GuiBaiAction();
                break;
        }
       
    }

    void UpdatePhomPlayerStatus()
    {
        // Button visibility is rebuilt only from curPlayerStatus and the flags, so every handler
        // that changes state has to call this afterwards. firstHaBai is reset here before the
        // switch. BtnXepBai is hidden only in ChoVanMoi and NgoiXem; every other state leaves it
        // as it was.
        firstHaBai = false;
        switch (curPlayerStatus)
        {
            case PhomStatus.BocBai:
                // In BocBai, BtnAn appears only when isAnBai is set. That happens after a code 4
                // reply with canEat 1, or when the snapshot has phomStatus 2.
                BtnAn.SetActive(isAnBai);
                BtnAn.GetComponent<Button>().interactable = true;
                BtnRutBai.SetActive(true);
                BtnRutBai.GetComponent<Button>().interactable = true;
                BtnDanh.SetActive(false);
                BtnDanh.GetComponent<Button>().interactable = false;
                BtnU.SetActive(false);
                BtnHaBai.SetActive(false);
                BtnGuiBai.SetActive(false);
                break;
            case PhomStatus.ChoLuot:
                BtnAn.SetActive(false);
                BtnRutBai.SetActive(false);
                // ChoLuot keeps BtnDanh visible but disabled while the other players take their
                // turns.
                BtnDanh.SetActive(true);
                BtnDanh.GetComponent<Button>().interactable = false;

                BtnU.SetActive(false);
                BtnHaBai.SetActive(false);
                BtnGuiBai.SetActive(false);

                break;
            case PhomStatus.ChoVanMoi:
                BtnAn.SetActive(false);
                BtnRutBai.SetActive(false);
                BtnDanh.SetActive(false);
                BtnU.SetActive(false);
                BtnHaBai.SetActive(false);
                BtnXepBai.SetActive(false);
                BtnGuiBai.SetActive(false);
                break;
            case PhomStatus.DanhBai:
                BtnAn.SetActive(false);
                BtnRutBai.SetActive(false);
                BtnDanh.SetActive(true);
                BtnDanh.GetComponent<Button>().interactable = true;
                // DanhBai shows each optional button according to its flag. For example, isHaBai
                // true, isU false and isGuiBai false shows BtnDanh and BtnHaBai only.
                BtnHaBai.SetActive(isHaBai);
                BtnU.SetActive(isU);
                BtnGuiBai.SetActive(isGuiBai);
                firstHaBai = isHaBai;
                break;
            case PhomStatus.Habai:
                BtnAn.SetActive(false);
                BtnRutBai.SetActive(false);
                BtnDanh.SetActive(false);
                // Habai hides BtnDanh, so the local player is offered BtnHaBai (and BtnU when isU
                // is set). The code 42 reply later returns them to DanhBai.
                BtnHaBai.SetActive(true);
                BtnU.SetActive(isU);
                BtnGuiBai.SetActive(false);
                firstHaBai = isHaBai;
                break;
            case PhomStatus.NgoiXem:
                BtnAn.SetActive(false);
                BtnRutBai.SetActive(false);
                BtnDanh.SetActive(false);
                BtnU.SetActive(false);
                BtnHaBai.SetActive(false);
                BtnXepBai.SetActive(false);
                BtnGuiBai.SetActive(false);
                break;
        }
    }

    public void ResortCardAction()
    {
        UserModel userPlay = _MatchManager.GetPlayerByUid(BaseGameController.myPlayer.Uid);
        // Re-sorts the local hand view only; nothing is sent to the server.
        userPlay.PlayerUI.GetComponent<PhomPlayerController>().OnHandCardView.GetComponent<OnhandCardController>().ResortListCardPhom();
    }

    public override void pasterDataResponse(IDictionary response)
    {
        // The base handling runs for every reply. The Phom handling below needs key "9" to be
        // present.
        base.pasterDataResponse(response);

        if (response["9"] == null)
        {
            return;
        }

        // Key "0" is the reply code and key "9" is its error code; int.Parse throws on non-numeric
        // text before any case runs. An error code of 0 clears sendData and returns, so the cases
        // run only when "9" is nonzero. For example, {"0":"4","9":"1"} clears sendData and handles
        // case 4, while {"0":"0","9":"1"} keeps sendData set and matches no case.
        string code = response["0"].ToString();
        int errorCode = int.Parse(response["9"].ToString());
        if(errorCode == 0)
        {
            this.sendData = false;
            return;
        }
        if(int.Parse(code) != 0){
            this.sendData = false;
        }
        switch (int.Parse(code))
        {
            //Bắt đầu ván mới
            case 3:
                Debug.Log("GET_POKER_NEW: ");
                // Parsing runs on the worker task. Unity objects such as the Text label and player
                // GameObjects are touched inside the Enqueue callback on the main thread.
                BeardedManStudios.Threading.Task.Run(() =>
                {
                    isHaBai = false;
                    this._MatchManager.MatchNumb = int.Parse(response["f"].ToString());
                    string cards = response["b"].ToString();
                    int begin_uid = int.Parse(response["c"].ToString());
                    IList orderList = (IList)response["d"];
                    // "g" (the count shown on ImgBoBai) and "h" are parsed as short. isU is set
                    // only when "h" equals 1.
                    int cardRemain = short.Parse(response["g"].ToString());
                    isU = short.Parse(response["h"].ToString()) == 1;
                    string _phomCard = response["i"].ToString();
                    UnityMainThreadDispatcher.Instance().Enqueue(() =>
                    {
                        ImgBoBai.GetComponentInChildren<Text>().text = cardRemain.ToString("00");
                        MPSoundManager.getInstance().PlaySound("chiabai");
                        // Seats are reordered from "d" before UpdateUI and the deal, so the cards
                        // are dealt into the new seat order.
                        this._MatchManager.ResortPlayerWithOrder(orderList);
                        this._MatchManager.IsPlaying = true;
                        this._MatchManager.curTurnId = begin_uid;
                        this.UpdateUI();

                        this.drawCardGetPokerPhom(cards);
                        UserModel _player = _MatchManager.GetPlayerByUid(begin_uid);
                        if(_player != null) {
                        _player.PlayerUI.GetComponent<PhomPlayerController>().PlayerThingking(true);
                        }
                        
                        BtnXepBai.SetActive(true);
                        // The player named in "c" starts in DanhBai rather than BocBai; everyone
                        // else waits in ChoLuot.
                        if (begin_uid == BaseGameController.myPlayer.Uid)
                        {
                            curPlayerStatus = PhomStatus.DanhBai;
                        }
                        else
                        {
                            curPlayerStatus = PhomStatus.ChoLuot;
                        }
                        UpdatePhomPlayerStatus();

                        // A non-empty "i" holds the local phom grouping, which UpdatePhomCard
                        // applies 0.1 s later.
                        if(_phomCard.Length > 0) {
                            StartCoroutine(UpdatePhomCard(_phomCard));
                        }

                        updateMatchDetail();
                    });
                }, 0);

                break;

            //Đánh bài
            case 4:
                BeardedManStudios.Threading.Task.Run(() =>
                {
                    // "a" is the played card string, "3" the uid of the player who played, "b" the
                    // uid of the next player, and "c" the canEat value. When "i" is present, the
                    // reply also carries a card move between PhomPlayCardViews, which
                    // SwapCardAnylytics handles.
                    string cards = response["a"].ToString();
                    int curID = int.Parse(response["3"].ToString());
                    int nextID = int.Parse(response["b"].ToString());

                    int canEat = int.Parse(response["c"].ToString());
                    if (response["i"] != null)
                    {
                        PhomSwapCardModel _swapCardModel = new PhomSwapCardModel();
                         _swapCardModel.PasterDataModel(response);
                         UnityMainThreadDispatcher.Instance().Enqueue(() =>
                            {
                                StartCoroutine(SwapCardAnylytics(_swapCardModel));
                            });
                    }
                    UserModel currPlayerTurn = _MatchManager.GetPlayerByUid(curID);
                    UserModel nextPlayer = _MatchManager.GetPlayerByUid(nextID);

                    // currPlayerTurn and nextPlayer are looked up on the worker task, but they are
                    // used only inside this main-thread callback.
                    UnityMainThreadDispatcher.Instance().Enqueue(() =>
                    {
                        {
                            currPlayerTurn.PlayerUI.GetComponent<PhomPlayerController>().PlayerThingking(false);
                            nextPlayer.PlayerUI.GetComponent<PhomPlayerController>().PlayerBocBaiTimer();

                            // Any eatable highlight left from the previous play is switched off
                            // before the new card lands.
                            if(_cardCanEat != null)
                            {
                                _cardCanEat.GetComponent<PhomCardController>().ShowAnimationCanEat(false);
                                _cardCanEat = null;
                            }
                            GameObject cardPlay;
                            // For the local player, the card object leaves OnHandCardView and goes
                            // into PhomPlayCardView. Both the moved object and the object
                            // AddPlayerCard returns are reset and have their Outline disabled. The
                            // state becomes ChoLuot, and an optional "d" refreshes the phom
                            // grouping of the remaining hand.
                            if (curID == BaseGameController.myPlayer.Uid)
                            {
                                GameObject PhomPlayCardView = currPlayerTurn.PlayerUI.GetComponent<PhomPlayerController>().PhomPlayCardView;
                                cardPlay = currPlayerTurn.PlayerUI.GetComponent<PhomPlayerController>().OnHandCardView.GetComponent<OnhandCardController>().GetCardPlayPhom(cards);
                                cardPlay.GetComponent<PhomCardController>().reset();
                                Outline outLine = cardPlay.GetComponent<Outline>();
                                outLine.enabled = false;
                                GameObject _CardPlay = PhomPlayCardView.GetComponent<PhomPlayCardController>().AddPlayerCard(cardPlay);
                                _CardPlay.GetComponent<PhomCardController>().reset();
                                Outline _outLine = _CardPlay.GetComponent<Outline>();
                                _outLine.enabled = false;
                                curPlayerStatus = PhomStatus.ChoLuot;

                                MPSoundManager.getInstance().PlaySound("an_di_anh");
                                if(response["d"] != null) {
                                    string phomCard = response["d"].ToString();
                                    StartCoroutine(UpdatePhomCard(phomCard));
                                }

                            }
                            else
                            {
                                GameObject PhomPlayCardView = currPlayerTurn.PlayerUI.GetComponent<PhomPlayerController>().PhomPlayCardView;
                                // For other players, the card is created from the string and
                                // animated from their OnHandCardView position.
                                cardPlay = PhomPlayCardView.GetComponent<PhomPlayCardController>().AddOtherPlayerCard(cards, currPlayerTurn.PlayerUI.GetComponent<PhomPlayerController>().OnHandCardView.transform.position, CenterCard);
                                MPSoundManager.getInstance().PlaySound("cardPlace1");
                            }


                            // When the turn passes to the local player, the state becomes BocBai.
                            // With canEat 1, the just-played card is animated and stored in
                            // _cardCanEat. isAnBai follows canEat, so with canEat 0 only BtnRutBai
                            // is offered and BtnAn stays hidden.
                            if (nextID == BaseGameController.myPlayer.Uid)
                            {
                                curPlayerStatus = PhomStatus.BocBai;
                                if(canEat == 1) {
                                   cardPlay.GetComponent<PhomCardController>().ShowAnimationCanEat(true);
                                    _cardCanEat = cardPlay;
                                }
                                isAnBai = (canEat == 1);
                            }

                            // Called even when neither player is local; the state is then
                            // unchanged and the buttons are simply refreshed.
                            UpdatePhomPlayerStatus();
                        }
                    });

                }, 0);
                break;
            //Bốc bài
            case 40:

                BeardedManStudios.Threading.Task.Run(() =>
                {
                    // PhomBocBaiModel parses the whole reply off the main thread. The deck label
                    // and the highlight reset wait for the callback.
                    PhomBocBaiModel _bocbaiModel = new PhomBocBaiModel();
                    _bocbaiModel.PasterDataModel(response);

                    UnityMainThreadDispatcher.Instance().Enqueue(() =>
                    {
                        StartCoroutine(BocBaiAnylytics(_bocbaiModel));
                        this.ImgBoBai.GetComponentInChildren<Text>().text = _bocbaiModel.cardRemain.ToString("00");
                        if(_cardCanEat != null)
                        {
                            _cardCanEat.GetComponent<PhomCardController>().ShowAnimationCanEat(false);
                            _cardCanEat = null;
                        }

                    });

                }, 0);
                break;

            //Ăn bài
            case 41:
                BeardedManStudios.Threading.Task.Run(() =>
                {
                    PhomAnBaiModel _phomAnBai = new PhomAnBaiModel();
                    _phomAnBai.PasterDataModel(response);

                    UnityMainThreadDispatcher.Instance().Enqueue(() =>
                    {
                        // The eatable highlight is cleared before AnBaiAnylytics moves the card
                        // into place.
                        if(_cardCanEat != null)
                        {
                            _cardCanEat.GetComponent<PhomCardController>().ShowAnimationCanEat(false);
                            _cardCanEat = null;
                        }
                        StartCoroutine(AnBaiAnylytics(_phomAnBai));

                    });

                    // AnBaiAnylytics yields one frame before doing anything, while
                    // SwapCardAnylytics moves its card before its first yield. A swap queued with
                    // the same reply can therefore be applied before the eat.
                    if (response["i"] != null)
                    {
                        PhomSwapCardModel _swapCardModel = new PhomSwapCardModel();
                        _swapCardModel.PasterDataModel(response);
                        UnityMainThreadDispatcher.Instance().Enqueue(() =>
                        {
                            StartCoroutine(SwapCardAnylytics(_swapCardModel));
                        });
                    }

                }, 0);
                break;

            //Hạ bài
            case 42:
                BeardedManStudios.Threading.Task.Run(() =>
                {
                    PhomHaBaiModel _phomHaBai = new PhomHaBaiModel();
                    _phomHaBai.PasterDataModel(response);

                    UnityMainThreadDispatcher.Instance().Enqueue(() =>
                    {
                        StartCoroutine(HaBaiAnylytics(_phomHaBai));
                    });

                }, 0);
                break;

            //Kết thúc ván bài
            case 11:
                BeardedManStudios.Threading.Task.Run(() =>
                {
                    // IsPlaying drops on the worker task, before the end handling starts, so
                    // ResetPhomMatchUI sees the match as over unless a new deal sets it again.
                    this._MatchManager.IsPlaying = false;
                    PhomEndMatchModel _endMatchModel = new PhomEndMatchModel();
                    _endMatchModel.PasterDataModel(response);

                    UnityMainThreadDispatcher.Instance().Enqueue(() =>
                    {

                        // These start together: MatchEndAnylytics shows the results on its next
                        // frame, ResetPhomMatchUI clears the seats 5 s later, and UpdatePlayerEnd
                        // runs alongside. The deck label is emptied at once.
                        StartCoroutine(MatchEndAnylytics(_endMatchModel));
                        StartCoroutine(ResetPhomMatchUI());
                        StartCoroutine(UpdatePlayerEnd());
                        ImgBoBai.GetComponentInChildren<Text>().text = string.Empty;
                    });

                }, 0);
                break;

            //Gửi bài cho
            case 43:
                BeardedManStudios.Threading.Task.Run(() =>
                {
                    PhomGuiBaiModel _guibaiModel = new PhomGuiBaiModel();
                    _guibaiModel.PasterDataModel(response);

                    UnityMainThreadDispatcher.Instance().Enqueue(() =>
                    {
                        StartCoroutine(GuiBaiAnylytics(_guibaiModel));
                        // isGuiBai is cleared for every code 43 reply, whoever sent the cards.
                        // Because GuiBaiAnylytics yields a frame first, it already sees the flag
                        // cleared when it refreshes the buttons.
                        isGuiBai = false;

                    });

                }, 0);
                break;
        }

    }

    public IEnumerator ResetPhomMatchUI()
    {
        // Reset the match after finish
        yield return new WaitForSeconds(5f);
        // Re-checked after the wait: if a code 3 deal set IsPlaying during those 5 s, the freshly
        // dealt table is left alone.
        if (!this._MatchManager.IsPlaying) {

            for (int i = 0; i < _MatchManager.ListPlayer.Count; i++)
            {

                this._MatchManager.ListPlayer[i].PlayerUI.GetComponent<PhomPlayerController>().ResetPhomPlayer();

            }
            if (CenterPlayingCard != null)
                CenterPlayingCard.GetComponent<CenterCardPlaying>().ResetCardPlay();
        }
    }

    void drawCardGetPokerPhom(string Cards)
    {
        // The first pass resets every seat's UI and thinking marker. Clearing IsObserve and
        // IsOutGame makes every listed player an active participant.
        for(int i = 0; i < this._MatchManager.ListPlayer.Count; i++)
        {
            _MatchManager.ListPlayer[i].PlayerUI.GetComponent<PhomPlayerController>().ResetUI();
            _MatchManager.ListPlayer[i].PlayerUI.GetComponent<PhomPlayerController>().PlayerThingking(false);    
            _MatchManager.ListPlayer[i].IsObserve = false;
            _MatchManager.ListPlayer[i].IsOutGame = false;
        }
        Debug.Log("Chia bài: " + Cards);
        // The second pass deals: the local player gets the face-up cards in Cards, and every other
        // player gets 10 face-down cards.
        for (int i = 0; i < this._MatchManager.ListPlayer.Count; i++)
        {
            UserModel player = this._MatchManager.ListPlayer[i];
            if (player.Uid == BaseGameController.myPlayer.Uid) 
            {
                Debug.Log("chia bài cho mình: " + Cards);
                player.PlayerUI.GetComponent<PhomPlayerController>().OnHandCardView.GetComponent<OnhandCardController>().DrawCard(CenterCard, Cards);
            }
            else
            {
                Debug.Log("chia bài cho người chơi khác");
                player.PlayerUI.GetComponent<PhomPlayerController>().OnHandCardView.GetComponent<OnhandCardController>().DrawBlindCard(CenterCard, 10);
            }

        }
    }

    IEnumerator TienLenShowLoading(string msg)
    {
       
        // Because of the 0.15 s delay, a reply that clears sendData within that time shows no
        // loading indicator at all.
        yield return new WaitForSeconds(0.15f);
         if (this.sendData){
            showProgressLoadingIngame(msg);
        }
    }

    private void DanhAction()
    {
      
        UserModel userPlay = _MatchManager.GetPlayerByUid(BaseGameController.myPlayer.Uid);
        // GetListCardSelect returns the selection as a string; an empty string sends nothing.
        string cards = userPlay.PlayerUI.GetComponent<PhomPlayerController>().OnHandCardView.GetComponent<OnhandCardController>().GetListCardSelect();
        if(cards.Length == 0)
        {
            return;
        }
        // A selection string of three or more characters is not sent; the hand is re-sorted
        // instead.
        if(cards.Length >= 3)
        {
            ResortCardAction();
            return;
        }
         // sendData is raised before the coroutine starts, so TienLenShowLoading sees it set
         // unless a reply clears it first.
         this.sendData = true;
         StartCoroutine(TienLenShowLoading("Đánh bài"));
         UDPConnection.getInstance().sendRequest(RequestDataModel.PhomDanhBai(this._MatchManager.Match_id, cards));
        
        
    }

    private void RutBaiAction()
    {
         // Only sendData and the loading coroutine change locally. The new card arrives with the
         // code 40 reply.
         this.sendData = true;
         StartCoroutine(TienLenShowLoading("Rút bài"));
         UDPConnection.getInstance().sendRequest(RequestDataModel.PhomBocBai(this._MatchManager.Match_id));
    }

    private void HaBaiAction()
    {
        UserModel userPlay = _MatchManager.GetPlayerByUid(BaseGameController.myPlayer.Uid);
        string cards = userPlay.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>().GetListCardSelect();
        // cardNumber is the count the hand reports from GetNumberCardPhom. With no selection and a
        // positive count, nothing is sent yet: a confirmation dialog opens, and only its ok button
        // sends an empty request through HaBaiEmty. With a selection, or with no selection and a
        // count of 0, the selection string is sent as it is.
        int cardNumber = userPlay.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>().GetNumberCardPhom();
        if (cards.Length == 0 && cardNumber > 0)
        {
            ShowNotificatonOnGame("Bạn cần chọn phỏm để hạ.");
            // A new popup is instantiated on each call. Only the ok button gets a listener here;
            // the close button is just relabelled.
            GameObject _popup = Instantiate(GameUIInstance.GetPopup());
            _popup.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>().setNotificationText("Bạn chưa chọn quân bài để hạ phỏm, bạn có muốn tiếp tục hạ bài không ?");
            _popup.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>().showDialog(true);
            Button ok = _popup.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>().btn1.GetComponent<Button>();
            Button cancel = _popup.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>().btnClose.GetComponent<Button>();
             ok.GetComponentInChildren<Text>().text = "Tiếp tục";
             cancel.GetComponentInChildren<Text>().text = "Hạ lại";
             ok.onClick.AddListener(() =>
                {
                    HaBaiEmty();
                });

        }
        else
        {
            this.sendData = true;
            StartCoroutine(TienLenShowLoading("Hạ bài"));
            UDPConnection.getInstance().sendRequest(RequestDataModel.PhomHaBai(this._MatchManager.Match_id, cards));
        }
       
    }

    private void HaBaiEmty()
    {
        // Sends the lay request with an empty card string and uses the same loading behaviour as
        // the other actions.
        this.sendData = true;
        StartCoroutine(TienLenShowLoading("Hạ bài"));
        UDPConnection.getInstance().sendRequest(RequestDataModel.PhomHaBai(this._MatchManager.Match_id, string.Empty));
    }

    private void AnBaiAction()
    {
         // Local state is unchanged until the code 41 reply arrives.
         this.sendData = true;
         StartCoroutine(TienLenShowLoading("Ăn bài"));
        UDPConnection.getInstance().sendRequest(RequestDataModel.PhomAnBai(this._MatchManager.Match_id));
    }

    private bool checkHaPhom()
    {
          // Used after a draw when laying is required but no phom string came back. With zero phom
          // cards in hand, it sends an empty lay request at once and returns false so the caller
          // skips the button refresh; otherwise it returns true.
          UserModel userPlay = _MatchManager.GetPlayerByUid(BaseGameController.myPlayer.Uid);
          int cardNumber = userPlay.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>().GetNumberCardPhom();
          if(cardNumber == 0)
          {
                 UDPConnection.getInstance().sendRequest(RequestDataModel.PhomHaBai(this._MatchManager.Match_id, string.Empty));
                 return false;
          }
          return true;
    }

    IEnumerator BocBaiAnylytics(PhomBocBaiModel _bocbaiModel)
    {
        // Handles a code 40 reply one frame after it starts. The drawing player gets the thinking
        // marker and a sound, then the local and other-player paths split.
        yield return true;
        UserModel currPlayerTurn = _MatchManager.GetPlayerByUid(_bocbaiModel.uid);
        currPlayerTurn.PlayerUI.GetComponent<PhomPlayerController>().PlayerThingking(true);
        MPSoundManager.getInstance().PlaySound("cardPlace1");
        // For the local drawer, isU and isHaBai come from the reply and the card is added face up;
        // the state becomes DanhBai, or Habai when isHabai is set. Trace: isHabai true, phom empty
        // and a phom count of 0 means checkHaPhom sends an empty request and returns false, so the
        // buttons keep their BocBai layout until the code 42 reply.
        if(_bocbaiModel.uid == BaseGameController.myPlayer.Uid)
        {
            this.isU = _bocbaiModel.isU;
            isHaBai = _bocbaiModel.isHabai;

            currPlayerTurn.PlayerUI.GetComponent<PhomPlayerController>().OnHandCardView.GetComponent<OnhandCardController>().PhomAddNewCard(CenterCard, _bocbaiModel.card);
            if(_bocbaiModel.phom.Length > 0) {
                StartCoroutine(UpdatePhomCard(_bocbaiModel.phom));
            }
            //Đến lượt mình đánh bài
            curPlayerStatus = PhomStatus.DanhBai;
            if (isHaBai)
            {
                curPlayerStatus = PhomStatus.Habai;
                if (_bocbaiModel.phom.Length == 0)
                {
                    if (this.checkHaPhom())
                    {
                        UpdatePhomPlayerStatus();
                    }
                }
                else
                {
                    UpdatePhomPlayerStatus();
                }
                
            }
            else
            {
                 UpdatePhomPlayerStatus();
            }
        }
        else
        {
            // Another player's draw adds one face-down card to their hand.
            currPlayerTurn.PlayerUI.GetComponent<PhomPlayerController>().OnHandCardView.GetComponent<OnhandCardController>().DrawBlindCard(CenterCard, 1);

        }
    }

    IEnumerator AnBaiAnylytics(PhomAnBaiModel _anbaiModel)
    {
        // Handles a code 41 reply one frame after it starts.
        yield return true;
        // update money
        UserModel fightPlayer = _MatchManager.GetPlayerByUid(_anbaiModel.uidFight);
        UserModel beFightPlayer = _MatchManager.GetPlayerByUid(_anbaiModel.uidBefight);
        // Money moves from the uidBefight player to the uidFight player. With money 500, the first
        // shows +500 and gains 500, the second shows -500 and loses 500, and then both money
        // labels refresh.
        fightPlayer.PlayerUI.GetComponent<PhomPlayerController>().ShowMoney(_anbaiModel.money);
        beFightPlayer.PlayerUI.GetComponent<PhomPlayerController>().ShowMoney(-_anbaiModel.money);
        GameObject beFightCardPlay = beFightPlayer.PlayerUI.GetComponent<PhomPlayerController>().PhomPlayCardView;
                    
        fightPlayer.Money += (long)_anbaiModel.money;
        beFightPlayer.Money -= (long)_anbaiModel.money;
        fightPlayer.PlayerUI.GetComponent<PhomPlayerController>().UpdatePlayerMoney(fightPlayer);
        beFightPlayer.PlayerUI.GetComponent<PhomPlayerController>().UpdatePlayerMoney(beFightPlayer);

        //Update thẻ bài
        if (_anbaiModel.uidFight == BaseGameController.myPlayer.Uid)
        {
            // For a local eater, the card object leaves the other player's PhomPlayCardView and
            // joins the hand with the phomBai grouping. isU follows the reply, and the state
            // becomes DanhBai, or Habai when isHabai is set.
            GameObject _cardEat = beFightCardPlay.GetComponent<PhomPlayCardController>().GetCardEatOrMove(_anbaiModel.card);
            GameObject fightOnHandCard = fightPlayer.PlayerUI.GetComponent<PhomPlayerController>().OnHandCardView;
            fightOnHandCard.GetComponent<OnhandCardController>().AddNewPhomCard(_cardEat, _anbaiModel.phomBai);
            fightPlayer.PlayerUI.GetComponent<PhomPlayerController>().PlayerThingking(true);
            this.isU = _anbaiModel.isU;
            isHaBai = _anbaiModel.isHabai;
            curPlayerStatus = PhomStatus.DanhBai;
            MPSoundManager.getInstance().PlaySound("minh_xin");
            if(isHaBai) {
               curPlayerStatus = PhomStatus.Habai;
            }
            StartCoroutine(UpdatePhomCard(_anbaiModel.phomBai));
            UpdatePhomPlayerStatus();

        }
        else
        {
            // For any other eater, the card goes into their PhomEatCardView with its yellow border
            // shown.
            GameObject _cardEat = beFightCardPlay.GetComponent<PhomPlayCardController>().GetCardEatOrMove(_anbaiModel.card);
            GameObject eatCard = fightPlayer.PlayerUI.GetComponent<PhomPlayerController>().PhomEatCardView;
            GameObject _card = eatCard.GetComponent<PhomPlayCardController>().AddPlayerCard(_cardEat);
            _card.GetComponent<PhomCardController>().BoderYellow.SetActive(true);
            MPSoundManager.getInstance().PlaySound("myturn");


        }
    }

    private void PhomUAction()
    {
         this.sendData = true;
        StartCoroutine(TienLenShowLoading("Ù"));
        // No local state changes until a reply comes back.
        UDPConnection.getInstance().sendRequest(RequestDataModel.PhomU(this._MatchManager.Match_id));
    }

    private void GuiBaiAction()
    {
        UserModel userPlay = _MatchManager.GetPlayerByUid(BaseGameController.myPlayer.Uid);
        string cards = userPlay.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>().GetListCardSelect();
        // Nothing is sent without a selection; a notification is shown instead.
        if(cards.Length == 0)
        {
            ShowNotificatonOnGame("Bạn cần chọn Quân bài để gửi.");
            return;
        }
         this.sendData = true;
        StartCoroutine(TienLenShowLoading("Gửi bài"));
        UDPConnection.getInstance().sendRequest(RequestDataModel.PhomGuiBai(this._MatchManager.Match_id, cards));
    }


    #region phomRequest

    IEnumerator SwapCardAnylytics(PhomSwapCardModel _swapModel)
    {
        // Moves the card named in card from the fromUID player's PhomPlayCardView to the toUID
        // player's view. All the work happens before the single yield.
        Debug.Log("SwapCardAnylytics :" + _swapModel.card);


        UserModel movePlayer = _MatchManager.GetPlayerByUid(_swapModel.fromUID);
        UserModel receivePlayer = _MatchManager.GetPlayerByUid(_swapModel.toUID);

        GameObject _moveOnhand = movePlayer.PlayerUI.GetComponent<PhomPlayerController>().PhomPlayCardView;
        GameObject _receiveOnhand = receivePlayer.PlayerUI.GetComponent<PhomPlayerController>().PhomPlayCardView;

        GameObject _cardMove = _moveOnhand.GetComponent<PhomPlayCardController>().GetCardEatOrMove(_swapModel.card);

        if(_cardMove == null) {
            Debug.Log("=====>>>>>  NULLLLLLLL");
        }

        _receiveOnhand.GetComponent<PhomPlayCardController>().AddPlayerCard(_cardMove);
        yield return true;
    }

    IEnumerator HaBaiAnylytics(PhomHaBaiModel _habaiModel)
    {
        // Handles a code 42 reply one frame after it starts; curUId is the player who laid.
        yield return true;
        UserModel curPlayer = _MatchManager.GetPlayerByUid(_habaiModel.curUId);
        curPlayer.PlayerUI.GetComponent<IngamePlayerController>().PlayerThingking(true);
        GameObject _onhandCard = curPlayer.PlayerUI.GetComponent<PhomPlayerController>().OnHandCardView;
        GameObject _listPhomUI = curPlayer.PlayerUI.GetComponent<PhomPlayerController>().PhomHaBaiCardView;
        // A non-empty cardGui starts that player's turn timer. For the local player it also sets
        // isGuiBai and highlights those cards. isHaBai is cleared in both cases.
        if(_habaiModel.cardGui.Length > 0) {

            curPlayer.PlayerUI.GetComponent<PhomPlayerController>().PlayerBocBaiTimer();
        }
        if (_habaiModel.curUId == BaseGameController.myPlayer.Uid)
        {
            if(_habaiModel.cardGui.Length > 0) {
                 isGuiBai = true;
                 isHaBai = false;

                 StartCoroutine(_onhandCard.GetComponent<OnhandCardController>().ShowCardGui(_habaiModel.cardGui));

            }
            else
            {
                isGuiBai = false;
                isHaBai = false;
            }
            

            // Each phom string at index i is turned into the hand's own card objects and placed in
            // slot i of PhomHaBaiCardView.
            for(int i=0; i < _habaiModel.listPhom.Count; i++)
            {
                string cards = _habaiModel.listPhom[i];
                List<GameObject> _listCardPhom = _onhandCard.GetComponent<OnhandCardController>().GetListCardPhom(cards);
                _listPhomUI.GetComponent<EndPhomCardController>().AddPhomCard(_listCardPhom, i);
            }

            // After laying, the local player returns to DanhBai.
            curPlayerStatus = PhomStatus.DanhBai;
            UpdatePhomPlayerStatus();
        }
        else
        {
             GameObject eatPhomCard = curPlayer.PlayerUI.GetComponent<PhomPlayerController>().PhomEatCardView;
             // For other players, PhomEatCardView is emptied and each phom is built from its
             // string, animated from their hand position.
             eatPhomCard.GetComponent<PhomPlayCardController>().ResetCards();
            for(int i = 0; i < _habaiModel.listPhom.Count; i++)
            {
                string cards = _habaiModel.listPhom[i];
                _listPhomUI.GetComponent<EndPhomCardController>().AddPhomCardOtherPlayer(_habaiModel.listPhom[i], i, CenterCard, _onhandCard.transform.position);
            }
        }

    }

    IEnumerator GuiBaiAnylytics(PhomGuiBaiModel _guiBaiModel)
    {
        // Handles a code 43 reply one frame after it starts.
        yield return true;
        UserModel sendPlayer = _MatchManager.GetPlayerByUid(_guiBaiModel.uidSend);
        sendPlayer.PlayerUI.GetComponent<IngamePlayerController>().PlayerThingking(true);
        GameObject _onhandCard = sendPlayer.PlayerUI.GetComponent<PhomPlayerController>().OnHandCardView;
        // Each CardGuiBai entry names a receiver, the cards and the target phomID. The local
        // sender's own card objects move from the hand into the receiver's PhomHaBaiCardView;
        // another sender's cards are created from strings and animated from that sender's hand.
        if (_guiBaiModel.uidSend == BaseGameController.myPlayer.Uid)
        {
           
            for(int i = 0; i < _guiBaiModel.listCardsGui.Count; i++) {
                CardGuiBai _cardsGui = _guiBaiModel.listCardsGui[i];
                UserModel revicePlayer = _MatchManager.GetPlayerByUid(_cardsGui.uidRevice);
                List<GameObject> _listCardPhom = _onhandCard.GetComponent<OnhandCardController>().GetListCardPhom(_cardsGui.cards);
                GameObject _listPhomUI = revicePlayer.PlayerUI.GetComponent<PhomPlayerController>().PhomHaBaiCardView;
                _listPhomUI.GetComponent<EndPhomCardController>().AddGuiPhomCard(_listCardPhom, _cardsGui.phomID);
            }
            
            // The local sender returns to DanhBai. isGuiBai is already false, so BtnGuiBai hides.
            curPlayerStatus = PhomStatus.DanhBai;
            UpdatePhomPlayerStatus();
        }
        else
        {
            for(int i=0; i < _guiBaiModel.listCardsGui.Count; i++) {
                CardGuiBai _cardsGui = _guiBaiModel.listCardsGui[i];
                UserModel revicePlayer = _MatchManager.GetPlayerByUid(_cardsGui.uidRevice);
                GameObject _listPhomUI = revicePlayer.PlayerUI.GetComponent<PhomPlayerController>().PhomHaBaiCardView;
                _listPhomUI.GetComponent<EndPhomCardController>().AddGuiPhomCardOtherPlayer(_cardsGui.cards, _cardsGui.phomID, CenterCard, _onhandCard.transform.position);  
            }
        }
       

    }

    IEnumerator MatchEndAnylytics(PhomEndMatchModel _endModel)
    {
        yield return true;
        UserModel winPlayer = this._MatchManager.GetPlayerByUid(_endModel.winUID);

        // endStatus picks a rank code for the winner: 4 or 5 gives 202, 2 or 3 gives 200, and 1
        // gives 201. Any other value keeps -1, and the server's ranks stand.
        int winRank = -1;
        switch(_endModel.endStatus) {
            case 4:
            case 5:
                winRank = 202;
                break;
             case 2:
             case 3:
                winRank = 200;
                break;
             case 1:
                winRank = 201;
                break;
        }


        
        

        for (int i = 0; i < _endModel.listPlayer.Count; i++)
        {
            PhomEndPlayerModel _playerData = _endModel.listPlayer[i];
            UserModel playerData = _MatchManager.GetPlayerByUid(_playerData.uidPlayer);
                    // Money is replaced with the server total rather than adjusted.
                    playerData.Money = (long)_playerData.money;
                    playerData.PlayerUI.GetComponent<IngamePlayerController>().PlayerThingking(false);
                    playerData.IsOutGame = _playerData.outGame;

                    // Rank overrides: the winner takes winRank when it is positive. With 202,
                    // every other player becomes 205 unless already ranked 204; with 200 or 201,
                    // every other player becomes 199. After that, a winner still ranked 203
                    // becomes 1 with no note, which can happen only when winRank stayed -1. For
                    // example, endStatus 3 gives the winner 200 and everyone else 199.
                    if(winRank > 0 && _playerData.uidPlayer == _endModel.winUID) {
                         _playerData.rank = winRank;
                    }
                    else if(winRank == 202) {
                        //Trắng làng
                         if(_playerData.rank != 204)
                             _playerData.rank = 205;
                    }
                    else if(winRank > 0) {
                         _playerData.rank = 199;
                    }
                     if(_playerData.uidPlayer == _endModel.winUID && _playerData.rank == 203) {
                         _playerData.rank = 1;
                         _playerData.note = string.Empty;
                     }
                    // For the local player, the static myPlayer is synced and a win or lose sound
                    // plays. End cards are drawn only when the server sent some and the hand view
                    // is already empty.
                    if(playerData.Uid == BaseGameController.myPlayer.Uid) {
                        BaseGameController.myPlayer.Money = playerData.Money ;
                        BaseGameController.myPlayer.IsOutGame = playerData.IsOutGame;

                       if(_endModel.winUID ==  BaseGameController.myPlayer.Uid) {
                            MPSoundManager.getInstance().PlaySound("thangroi");
                       }
                        else {
                            MPSoundManager.getInstance().PlaySound("thua");
                        }

                        if(_playerData.cards.Length > 0 && playerData.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>().ListCard.Count == 0) {
                            playerData.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>().DrawCardEndGame2(_playerData.cards, CenterCard);
                        }
                        
                    }
                   
                    else {
                             // Other players' hands are revealed from the server string, or
                             // cleared when the string is empty.
                             if(_playerData.cards.Length > 0) {
                                playerData.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>().DrawCardEndGame2(_playerData.cards, CenterCard);
                            }
                            else
                            {
                                playerData.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>().ClearOnHandCard();
                            }

                       
                    }
                    GameObject eatPhomCard = playerData.PlayerUI.GetComponent<PhomPlayerController>().PhomEatCardView;
                    if(eatPhomCard != null) {
                          eatPhomCard.GetComponent<PhomPlayCardController>().ResetCards();
                    }
                    // Every listed player becomes an observer until the next deal, and Ready is
                    // set from Owner.
                    playerData.IsObserve = true;
                    playerData.Ready = playerData.Owner;
                    


                    playerData.PlayerUI.GetComponent<IngamePlayerController>().PhomEndRank(_playerData.rank);
                    playerData.PlayerUI.GetComponent<IngamePlayerController>().ShowMoney(_playerData.winMoney);
                    if(_playerData.note != null && _playerData.note.Length > 0){
                        playerData.PlayerUI.GetComponent<IngamePlayerController>().PlayerChat(_playerData.note);
                    }

                    playerData.PlayerUI.GetComponent<IngamePlayerController>().UserReady(playerData.Ready);
                    

        }

        // When the reply carries a last card, it is shown as played by curTurnUID: the local card
        // object is moved, or one is created for another player. Nothing is shown if that uid is
        // not in the player list.
        if(_endModel.lastCard.Length > 0)
        {
           UserModel currPlayerTurn = _MatchManager.GetPlayerByUid(_endModel.curTurnUID);
           if (currPlayerTurn != null)
            {
                GameObject cardPlay;

                if (_endModel.curTurnUID == BaseGameController.myPlayer.Uid)
                {
                    GameObject PhomPlayCardView = currPlayerTurn.PlayerUI.GetComponent<PhomPlayerController>().PhomPlayCardView;
                    cardPlay = currPlayerTurn.PlayerUI.GetComponent<PhomPlayerController>().OnHandCardView.GetComponent<OnhandCardController>().GetCardPlayPhom(_endModel.lastCard);
                    Outline outLine = cardPlay.GetComponent<Outline>();
                    outLine.enabled = false;
                    GameObject _CardPlay = PhomPlayCardView.GetComponent<PhomPlayCardController>().AddPlayerCard(cardPlay);
                    _CardPlay.GetComponent<PhomCardController>().reset();
                }
                else {
                    GameObject PhomPlayCardView = currPlayerTurn.PlayerUI.GetComponent<PhomPlayerController>().PhomPlayCardView;
                    cardPlay = PhomPlayCardView.GetComponent<PhomPlayCardController>().AddOtherPlayerCard(_endModel.lastCard, currPlayerTurn.PlayerUI.GetComponent<PhomPlayerController>().OnHandCardView.transform.position, CenterCard);
                }
           } 
        }
        // The winner's phoms are laid out the same way as in HaBaiAnylytics: the local player's
        // card objects go by slot, other players' phoms are built from strings.
        if(_endModel.listPhom.Count > 0 ) {

            GameObject _listPhomUI = winPlayer.PlayerUI.GetComponent<PhomPlayerController>().PhomHaBaiCardView;
            GameObject _onhandCard = winPlayer.PlayerUI.GetComponent<PhomPlayerController>().OnHandCardView;
            if (winPlayer.Uid == BaseGameController.myPlayer.Uid)
            {
                for(int i=0; i < _endModel.listPhom.Count; i++)
                {
                    string cards = _endModel.listPhom[i];
                    List<GameObject> _listCardPhom = _onhandCard.GetComponent<OnhandCardController>().GetListCardPhom(cards);
                    _listPhomUI.GetComponent<EndPhomCardController>().AddPhomCard(_listCardPhom, i);
                }
            }
            else
            {
                for(int i = 0; i < _endModel.listPhom.Count; i++)
                {
                    string cards = _endModel.listPhom[i];
                    _listPhomUI.GetComponent<EndPhomCardController>().AddPhomCardOtherPlayer(_endModel.listPhom[i], i, CenterCard, _onhandCard.transform.position);
                }
            }
        }

        UpdateMyPlayerStatus();
         // All the turn flags are cleared, and ChoVanMoi hides every button until the next deal.
         isAnBai = false;
          isU = false;
          isHaBai = false;
          isGuiBai = false;
         curPlayerStatus = PhomStatus.ChoVanMoi;
         UpdatePhomPlayerStatus();

    }

    IEnumerator UpdatePhomCard(string phomcard)
    {
            // Waits 0.1 s, so the hand controller's own UpdatePhomCard coroutine, started on this
            // MonoBehaviour, runs after any card changes the caller made in the same frame.
            yield return new WaitForSeconds(0.1f);
            UserModel _myPlayer = _MatchManager.GetPlayerByUid(BaseGameController.myPlayer.Uid);
            GameObject _onhand = _myPlayer.PlayerUI.GetComponent<PhomPlayerController>().OnHandCardView;
            StartCoroutine(_onhand.GetComponent<OnhandCardController>().UpdatePhomCard(phomcard));
    }

    #endregion
}
