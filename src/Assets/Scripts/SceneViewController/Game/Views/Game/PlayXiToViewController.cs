/*
 * Runs the client side of a Xì Tố table. It restores buttons, bets and hands when the player loads
 * into a match already in progress. It turns server responses into seat, pot and card updates, and
 * it sends the player's bet and card-choice requests over UDP. UpdateMatchStatus waits for
 * isFinishLoad, rebuilds the view from _MatchManager, and then replays any responses held in
 * listRespone through pasterDataResponse. Turn and new-round messages overwrite MinBet, MaxBet and
 * _MatchManager.curTurnId, and the button handlers later send those values back. Response parsing
 * is wrapped in Task.Run, while UI changes are queued through UnityMainThreadDispatcher.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BeardedManStudios.Forge.Networking;
using BeardedManStudios.Forge.Networking.Generated;
using BeardedManStudios.Forge.Networking.Unity;
using BeardedManStudios.Threading;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// The four action buttons, CenterCard, ListPlayerUI, _MatchManager, listRespone and myPlayer are
/// not declared here, so they come from BaseGamePlayController; the generic argument is the
/// per-seat component fetched from every PlayerUI.
/// </summary>
public class PlayXiToViewController : BaseGamePlayController<IngamePlayerController>
{
	/// <summary>
	/// The CanvasManager on this object exposes a Dialog carrying both the DialogManager and the
	/// XitoSelectCardController that the card-choice flow drives.
	/// </summary>
	[SerializeField] GameObject SelectCard;
	[SerializeField] Text TotalBet;
	/// <summary>
	/// MinBet is the amount sent when calling or checking, and it is shown on BtnXemBai. Server
	/// messages overwrite it in UpdateMatchStatus, XiToNewRound and XitoTurnAction, so the
	/// Inspector value only lasts until the first of these arrives.
	/// </summary>
	[SerializeField] long MinBet;
	/// <summary>
	/// MaxBet is the amount sent for an all-in; checkMyTurn enables BtnTo only while MaxBet is
	/// greater than MinBet.
	/// </summary>
	[SerializeField] long MaxBet;
	/// <summary>
	/// Popup whose BetCallController picks a custom bet; every turn result, opened card and match
	/// end closes it so that a stale amount cannot be sent.
	/// </summary>
	[SerializeField] GameObject ToPopUp;

	// Use this for initialization
	protected override void Start()
	{
		base.Start();

		// Runs as a coroutine so that it can wait across frames until loading is done.
		StartCoroutine(UpdateMatchStatus());
	}

	// Update is called once per frame
	protected override void Update()
	{
		base.Update();
	}

	IEnumerator UpdateMatchStatus()
	{
		// Yielding false waits one frame per pass; the base controller is expected to set
		// isFinishLoad.
		while (!isFinishLoad)
		{
			yield return false;
		}

		int cardsLength = 0;

		// With no match in progress, all four action buttons are hidden.
		if (!_MatchManager.IsPlaying)
		{
			BtnAllIn.SetActive(false);
			BtnUpBo.SetActive(false);
			BtnTo.SetActive(false);
			BtnXemBai.SetActive(false);
		}
		else
		{
			UserModel _myPlayer = _MatchManager.GetPlayerByUid(BaseGameController.myPlayer.Uid);
			// An observer joined mid-hand: buttons stay hidden and a notice asks them to wait for
			// the hand to end.
			if (_myPlayer.IsObserve)
			{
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
				// Buttons are shown to seated players but made clickable only on that player's own
				// turn; otherwise the thinking marker goes to whoever holds curTurnId.
				if (_MatchManager.curTurnId == _myPlayer.Uid)
				{
					_myPlayer.PlayerUI.GetComponent<IngamePlayerController>().PlayerThingking(true);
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


			// Rebuilds every non-observing seat's bet, limits and cards from the data held in
			// _MatchManager.
			for (int i = 0; i < _MatchManager.ListPlayer.Count; i++)
			{
				UserModel _userData = _MatchManager.ListPlayer[i];
				if (!_userData.IsObserve)
				{
					_userData.PlayerUI.GetComponent<IngamePlayerController>().UpdateBetMoney(_userData);
					// Limits are copied only when positive, so a zero leaves the current MinBet or
					// MaxBet in place.
					if (_MatchManager.minOnBet > 0)
					{
						MinBet = _MatchManager.minOnBet;
					}
					if (_MatchManager.maxOnbet > 0)
					{
						MaxBet = _MatchManager.maxOnbet;
					}
					if (_userData.Cards.Length > 0)
					{
						// "-1#" is rewritten to "-1#-1", so the split below yields two entries; a
						// folded player holding it gets two face-down cards instead of one.
						if (_userData.Cards.Equals("-1#"))
						{
							_userData.Cards = "-1#-1";
						}
						// This is the character length of the last drawn Cards string, not a card
						// count. For example, "-1#-1" gives 5, and that value is passed to
						// PlaySound after the loop.
						cardsLength = _userData.Cards.Length;
						if (_userData.IsFold)
						{
							string[] separators = new string[] { "#" };
							// Folded players only show face-down cards, one per "#"-separated
							// entry; empty entries are dropped.
							string[] _onhand = _userData.Cards.Split(separators, StringSplitOptions.RemoveEmptyEntries);
							_userData.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>().DrawXitoBlindCard(CenterCard, _onhand.Length);
							// -1 is the same bet type that XitoTurnAction treats as a fold.
							_userData.PlayerUI.GetComponent<IngamePlayerController>().UpdateBetStatus(-1);
						}
						else
						{
							// The label reads "THEO" plus the amount when there is something to
							// call, and "XEM BÀI" when MinBet is 0.
							if (_userData.Uid == myPlayer.Uid)
							{
								if (MinBet > 0)
								{
									BtnXemBai.GetComponentInChildren<Text>().text = "THEO " + MPHelper.FormatMoney(MinBet);
								}
								else
								{
									BtnXemBai.GetComponentInChildren<Text>().text = "XEM BÀI";
								}
								// The player's own hand is drawn from XitoComponent.cards first,
								// and then the rejoin draw applies the player's Cards string on
								// top.
								_userData.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>().DrawXitoCard(CenterCard, _MatchManager.XitoComponent.cards);
								_userData.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>().XitoRejoindDrawCard(_userData.Cards);
							}
							else
							{
								_userData.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>().DrawXitoCard(CenterCard, _userData.Cards);
							}
						}
						// Clearing Cards after drawing makes the Length > 0 check skip this player
						// on any later pass.
						_userData.Cards = string.Empty;
					}
				}
			}
			MPSoundManager.getInstance().PlaySound("cardPlace1", cardsLength, .2f);
		}
		// Responses gathered in listRespone are applied only after the state above has been
		// rebuilt, and the list is then emptied so that none is replayed twice.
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
	/// Calls or checks at MinBet; UpboAction sends the same request with the flag set to true.
	/// </summary>
	public void ViewCardAction()
	{
		showProgressLoadingIngame("Xem bài...");
		UDPConnection.getInstance().sendRequest(RequestDataModel.XiToCallAction(MinBet, _MatchManager.Match_id, false));
	}

	/// <summary>
	/// Opens the bet popup bounded by MinBet and MaxBet; the chosen amount is read back from Curbet
	/// in CallPopupAction.
	/// </summary>
	public void ToAction()
	{
		ToPopUp.SetActive(true);
		BetCallController _Tocontroller = ToPopUp.GetComponent<BetCallController>();
		_Tocontroller.setBetValue(MinBet, MaxBet, _MatchManager.MinBet);
	}
	public void UpboAction()
	{
		UDPConnection.getInstance().sendRequest(RequestDataModel.XiToCallAction(MinBet, _MatchManager.Match_id, true));
	}
	public void CallPopupAction()
	{
		showProgressLoadingIngame("Tố");
		BetCallController _Tocontroller = ToPopUp.GetComponent<BetCallController>();
		ToPopUp.SetActive(false);
		UDPConnection.getInstance().sendRequest(RequestDataModel.XiToCallAction(_Tocontroller.Curbet, _MatchManager.Match_id, false));
	}

	/// <summary>
	/// The all-in variants always send MaxBet, whatever value is in the popup.
	/// </summary>
	public void CallAllInPopupAction()
	{
		showProgressLoadingIngame("Tố Hết");
		ToPopUp.SetActive(false);
		UDPConnection.getInstance().sendRequest(RequestDataModel.XiToCallAction(MaxBet, _MatchManager.Match_id, false));
	}

	public void AllInAction()
	{
		showProgressLoadingIngame("Tố Hết");
		if (ToPopUp.activeSelf)
		{
			ToPopUp.SetActive(false);
		}
		UDPConnection.getInstance().sendRequest(RequestDataModel.XiToCallAction(MaxBet, _MatchManager.Match_id, false));
	}

	/// <summary>
	/// The chosen card is identified by the name of the clicked GameObject, so the card objects'
	/// names must match what OpenXiToCard expects.
	/// </summary>
	public void SelectCardAction()
	{
		string _card = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.name;
		showProgressLoadingIngame("Chọn bài...");
		UDPConnection.getInstance().sendRequest(RequestDataModel.OpenXiToCard(_card, _MatchManager.Match_id));
		DialogManager dialogController = SelectCard.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>();
		dialogController.CloseAction();
	}
	/// <summary>
	/// Handles the first deal. Every seat is reset and marked thinking; the local player's seat
	/// draws the dealt Cards string, and every other seat draws two face-down cards.
	/// </summary>
	void drawCardGetPokerXito(string Cards)
	{
		for (int i = 0; i < _MatchManager.ListPlayer.Count; i++)
		{
			_MatchManager.ListPlayer[i].PlayerUI.GetComponent<IngamePlayerController>().ResetUI();
			_MatchManager.ListPlayer[i].PlayerUI.GetComponent<IngamePlayerController>().PlayerThingking(true);
		}
		Debug.Log("Chia bài: " + Cards);
		MPSoundManager.getInstance().PlaySound("cardPlace1", 2, .5f);
		for (int i = 0; i < _MatchManager.ListPlayer.Count; ++i)
		{
			UserModel _user = _MatchManager.ListPlayer[i];
			if (_user.Uid == myPlayer.Uid)
			{
				Debug.Log("chia bài cho mình: " + Cards);
				_user.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>().DrawXitoCard(CenterCard, Cards);
			}
			else
			{
				Debug.Log("chia bài cho người chơi khác");
				_user.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>().DrawXitoBlindCard(CenterCard, 2);
			}
		}
	}

	/// <summary>
	/// Enables the buttons only when uid matches the local player, with BtnTo following isTO. When
	/// the JOIN_TURN handler passes 0, all four buttons are disabled.
	/// </summary>
	void checkMyTurn(int uid, bool isTO)
	{
		Debug.Log("check myturn: "+uid+"====="+myPlayer.Uid);
		if (uid == myPlayer.Uid)
		{
			BtnXemBai.GetComponent<Button>().interactable = true;
			BtnTo.GetComponent<Button>().interactable = isTO;
			BtnAllIn.GetComponent<Button>().interactable = true;
			BtnUpBo.GetComponent<Button>().interactable = true;
			// The label is set only on the enabling branch; the disabled buttons keep their
			// previous text.
			if (MinBet > 0)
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
			BtnXemBai.GetComponent<Button>().interactable = false; ;
			BtnTo.GetComponent<Button>().interactable = false;
			BtnUpBo.GetComponent<Button>().interactable = false;
			BtnAllIn.GetComponent<Button>().interactable = false;
		}
	}

	/// <summary>
	/// Parses the round data on the calling thread and then queues the UI work. Key "n" equal to 1
	/// means the new cards are dealt face up, "e" and "f" set the bet limits, "d" names the next
	/// player, and "m" lists each player's new card.
	/// </summary>
	void XiToNewRound(IDictionary response)
	{
		IList _ListPlayer = (IList)response["m"];

		bool cardVisible = short.Parse(response["n"].ToString()) == 1;

		MinBet = long.Parse(response["e"].ToString());
		MaxBet = long.Parse(response["f"].ToString());
		int nextId = int.Parse(response["d"].ToString());
		_MatchManager.curTurnId = nextId;
		UnityMainThreadDispatcher.Instance().Enqueue(() =>
	    {
		    // The label is reset before checkMyTurn, which replaces it with "THEO" and the amount
		    // when MinBet is above zero.
		    BtnXemBai.GetComponentInChildren<Text>().text = "XEM BÀI";
	        // For example, MinBet 100 with MaxBet 100 makes isTO false, leaving BtnTo disabled.
	        checkMyTurn(nextId, MaxBet > MinBet);

		    MPSoundManager.getInstance().PlaySound("myturn");
		    // Thinking markers and bet-type badges are cleared on every seat before only the next
		    // player is marked.
		    for (int i = 0; i < ListPlayerUI.Length; i++)
		    {
			    ListPlayerUI[i].GetComponent<IngamePlayerController>().PlayerThingking(false);
			    ListPlayerUI[i].GetComponent<IngamePlayerController>().resetBetType();
		    }

		    UserModel _nextPlayer = _MatchManager.GetPlayerByUid(nextId);
		    if (_nextPlayer != null)
		    {
			    _nextPlayer.PlayerUI.GetComponent<IngamePlayerController>().PlayerThingking(true);
		    }

		    MPSoundManager.getInstance().PlaySound("cardPlace1");
		    for (int i = 0; i < _ListPlayer.Count; i++)
		    {
			    XiToTurnUser playerData = new XiToTurnUser();
			    playerData.PasterData((IDictionary)_ListPlayer[i]);
			    UserModel _playerData = _MatchManager.GetPlayerByUid(playerData.Uid);
			    // Folded players get no new card; entries for unknown uids are skipped by the null
			    // check below.
			    if (_playerData != null && _playerData.IsFold) continue;
			    if (_playerData != null)
			    {
				    Debug.Log("loi khong hien thi dc bai cua user==========" + _playerData.IsFold);
				    _playerData.Money = playerData.Cash;
				    _playerData.CardType = playerData.CardType;
				    _playerData.ForcusCard = playerData.ForcusCards;

				    // When cards are face up, every player's card is added visibly and the local
				    // player's focus cards are highlighted. Otherwise only the local player sees
				    // and opens their card, while the others get one blind card.
				    if (cardVisible)
				    {
					    _playerData.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>().XiToAddNewCard(CenterCard, playerData.cards);

					    if (playerData.ForcusCards.Length > 0 && _playerData.Uid == BaseGameController.myPlayer.Uid)
					    {
						    _playerData.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>().ShowForcusCard(playerData.ForcusCards);
					    }
				    }
				    else
				    {
					    if (_playerData.Uid == myPlayer.Uid)
					    {
						    _playerData.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>().XiToAddNewCard(CenterCard, playerData.cards);
						    _playerData.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>().OpenCard(playerData.cards);
					    }
					    else
					    {
						    _playerData.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>().DrawXitoBlindCard(CenterCard, 1);
					    }
				    }
			    }
		    }
	    });
	}

	/// <summary>
	/// Applies one player's action. The model fields and the shared limits and turn id are set
	/// before queuing, so the queued UI step reads MinBet and MaxBet as already updated.
	/// </summary>
	void XitoTurnAction(IDictionary response)
	{
		XiToTurnModel _turnModel = new XiToTurnModel();
		_turnModel.PasterData(response);
		UserModel _curPlayer = _MatchManager.GetPlayerByUid(_turnModel.CurID);
		UserModel _nextPlayer = _MatchManager.GetPlayerByUid(_turnModel.NextID);
		_MatchManager.curTurnId = _turnModel.NextID;
		MinBet = _turnModel.MinBet;
		MaxBet = _turnModel.MaxBet;

		UnityMainThreadDispatcher.Instance().Enqueue(() =>
		{
			if (ToPopUp.activeSelf)
			{
				ToPopUp.SetActive(false);
			}
			TotalBet.text = "Tổng: " + MPHelper.FormatMoney(_turnModel.TotalBet);
			if (_curPlayer != null)
				{
				_curPlayer.PlayerUI.GetComponent<IngamePlayerController>().PlayerThingking(false);
				_curPlayer.MoneyBet = _turnModel.CurBet;
				_curPlayer.Money = _turnModel.Cash;
				// On a fold, the seat's cards are turned off before the seat data and bet status
				// are refreshed.
				_curPlayer.IsFold = _turnModel.IsFold;
				if (_turnModel.IsFold)
				{
					_curPlayer.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>().OffOnCard();
				}
				_curPlayer.PlayerUI.GetComponent<IngamePlayerController>().UpdateData(_curPlayer);
				_curPlayer.PlayerUI.GetComponent<IngamePlayerController>().UpdateBetStatus(_turnModel.BetType);
			}
			// BtnTo stays available only while raising room remains above the call amount.
			checkMyTurn(_turnModel.NextID, MaxBet > MinBet);
			if (_nextPlayer != null)
			{
				_nextPlayer.PlayerUI.GetComponent<IngamePlayerController>().PlayerThingking(true);
			}
			// Plays a sound per bet type; -1 plays the fold sound, 0 and 1 share one sound, and
			// any other value plays nothing.
			switch (_turnModel.BetType)
			{
				case (-1):
					MPSoundManager.getInstance().PlaySound("fold");
					break;
				case (1):
					MPSoundManager.getInstance().PlaySound("onActCall");
					break;
				case (2):
					MPSoundManager.getInstance().PlaySound("Click");
					break;
				case (0):
					MPSoundManager.getInstance().PlaySound("onActCall");
					break;
				case (3):
					MPSoundManager.getInstance().PlaySound("onActAllIn");
					break;
			}
		});
	}

	/// <summary>
	/// Waits one second so that focus cards appear after the end-of-game card reveal queued
	/// alongside this coroutine.
	/// </summary>
	IEnumerator ShowForcusCardMatchEnd(XiToTurnUser _endUserData, UserModel _playerData)
	{
		yield return new WaitForSeconds(1f);
		if (_endUserData.ForcusCards.Length > 0)
		{
			_playerData.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>().ShowForcusCard(_endUserData.ForcusCards);
		}
	}

    //Client nhận message
    public override void pasterDataResponse(IDictionary response)
	{
		// The base controller handles the response first; this override then acts only when key
		// "9" is present and nonzero.
		base.pasterDataResponse(response);
		if (response["9"] == null)
		{
			return;
		}
		string _commandCode = response["0"].ToString();
		int _retVal = Convert.ToInt32(response["9"].ToString());
		if (_retVal == 0)
		{
			return;
		}
		switch (int.Parse(_commandCode))
		{
			// First deal: key "a" sets the match number, "c" the pot and "b" the dealt cards, and
			// "d" reorders the seats before any drawing.
			case (int)GameResquest.PLAY_GAME_RESULT://GAME_START_3-- rải lần 1
				Task.Run(() =>
				{
					_MatchManager.MatchNumb = int.Parse(response["a"].ToString());
					long potMoney = long.Parse(response["c"].ToString());
					string cards = response["b"].ToString();
					
					// Seats are reordered and IsPlaying is set before the UI is queued, so
					// UpdateUI and the deal see the new order.
					_MatchManager.ResortPlayerWithOrder((IList)response["d"]);

					_MatchManager.IsPlaying = true;

				    UnityMainThreadDispatcher.Instance().Enqueue(() =>
				    {
					    TotalBet.text = "Tổng: " + MPHelper.FormatMoney(potMoney);

					    BtnXemBai.GetComponentInChildren<Text>().text = "XEM BÀI";
					    UpdateUI();

					    drawCardGetPokerXito(cards);
					    updateMatchDetail();
					    // The card-selection dialog is filled with the dealt cards and opened;
					    // SelectCardAction closes it after a pick.
					    SelectCard.SetActive(true);
					    DialogManager dialogController = SelectCard.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>();

					    XitoSelectCardController XCardController = SelectCard.GetComponent<CanvasManager>().Dialog.GetComponent<XitoSelectCardController>();
					    XCardController.SetSelectCard(cards);
					    dialogController.showDialog(true);
				    });
				});
				break;
			case (int)GameResquest.JOIN_TURN://GAME_START_4-- rải lần 2
				Task.Run(() =>
				{
					// Key "k" equal to 1 means one player revealed a chosen card; otherwise the
					// message is either a new round or a betting turn.
					bool cardVisible = short.Parse(response["k"].ToString()) == 1;

					if (cardVisible)
					{
						string _openCard = response["c"].ToString();
						long Money = long.Parse(response["5"].ToString());
						int uid = int.Parse(response["3"].ToString());

						long BetMoney = long.Parse(response["e"].ToString());

						UserModel playerTurn = _MatchManager.GetPlayerByUid(uid);
						// A message for a player not at the table is dropped.
						if (playerTurn == null)
						{
							return;
						}
						playerTurn.Money = Money;
						playerTurn.MoneyBet = BetMoney;
						long potMoney = long.Parse(response["d"].ToString());

						UnityMainThreadDispatcher.Instance().Enqueue(() =>
						{
							playerTurn.PlayerUI.GetComponent<IngamePlayerController>().PlayerThingking(false);
							playerTurn.PlayerUI.GetComponent<IngamePlayerController>().UpdateBetMoney(playerTurn);
							playerTurn.PlayerUI.GetComponent<IngamePlayerController>().UpdatePlayerMoney(playerTurn);
							TotalBet.text = "Tổng: " + MPHelper.FormatMoney(potMoney);

							if (playerTurn.Uid == myPlayer.Uid)
							{
								playerTurn.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>().OpenCard(_openCard);
								DialogManager dialogController = SelectCard.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>();
								dialogController.CloseAction();
								// Once the local player's card is open, the selection dialog
								// closes and every action button is disabled until the next turn
								// message.
								checkMyTurn(0, false);
							}
							else
							{
								playerTurn.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>().OpenBlind(1, _openCard);
							}

							if (ToPopUp.activeSelf)
							{
								ToPopUp.SetActive(false);
							}
						});
					}
					else
					{
						// Key "l" equal to 1 starts a new betting round, which also closes any
						// selection dialog still open.
						bool isNewRound = short.Parse(response["l"].ToString()) == 1;
						if (isNewRound)
						{
							XiToNewRound(response);
						    UnityMainThreadDispatcher.Instance().Enqueue(() =>
						    {
						        if (SelectCard.activeSelf)
						        {
						            SelectCard.SetActive(false);
						        }
						    });
						}
						else
						{
							XitoTurnAction(response);
						}
					}
				});
				break;
			// Match end: thinking markers and the popup are cleared first, and then the result
			// list in key "l" is parsed.
			case (int)GameResquest.MATCH_END://GAME_END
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

				    // The fold counters are filled by the first loop before any per-player closure
				    // runs, so each closure sees the final counts.
				    bool myPlayerFold = false;
				    int numberFold = 0;
				    Task.Run(() =>
				    {
				        _MatchManager.IsPlaying = false;
				        IList _listPlayerEnd = (IList)response["l"];
				        List<XiToTurnUser> _XiToTurnUserLst = new List<XiToTurnUser>();
				        for (int i = 0; i < _listPlayerEnd.Count; i++)
				        {
				            XiToTurnUser _endUserData = new XiToTurnUser();
				            _endUserData.PasterDataMatchEnd((IDictionary) _listPlayerEnd[i]);
				            _XiToTurnUserLst.Add(_endUserData);

				            if (_endUserData.IsFold && _endUserData.Uid == myPlayer.Uid)
				            {
				                myPlayerFold = true;
				            }
				            if (_endUserData.IsFold)
				            {
				                numberFold++;
				            }
				        }
				        // A separate loop queues one UI update per player; each closure captures
				        // its own _endUserData declared inside the loop.
				        for (int i = 0; i < _listPlayerEnd.Count; i++)
				        {
				            XiToTurnUser _endUserData = _XiToTurnUserLst[i];

				            UnityMainThreadDispatcher.Instance().Enqueue(() =>
				            {
				                UserModel _playerData = _MatchManager.GetPlayerByUid(_endUserData.Uid);
				                if (_playerData == null)
				                {
				                    return;
				                }
				                _playerData.Money = _endUserData.Cash;
				                _playerData.IsOutGame = _endUserData.OutGame;
				                _playerData.PlayerUI.GetComponent<IngamePlayerController>().UpdateData(_playerData);
				                _playerData.PlayerUI.GetComponent<IngamePlayerController>().EndgameStatus(_endUserData);
				                _playerData.Ready = false;
                                StartCoroutine(ShowForcusCardMatchEnd(_endUserData, _playerData));

				                _playerData.PlayerUI.GetComponent<IngamePlayerController>().ShowMoney(_endUserData.WinMoney);
				                if (_endUserData.Uid == BaseGameController.myPlayer.Uid)
				                {
				                    BaseGameController.myPlayer.Money = _endUserData.Cash;
				                    if (_endUserData.WinMoney > 0)
				                    {
				                        MPSoundManager.getInstance().PlaySound("thangroi");
				                    }
				                    else if (_endUserData.WinMoney < 0)
				                    {
				                        MPSoundManager.getInstance().PlaySound("thua");
				                    }
				                }

				                // Cards are revealed only when at least two players stayed in, the
				                // local player did not fold, and this player did not fold. For
				                // example, with 3 players and 2 folds, 2 < 2 fails and nothing is
				                // shown.
				                if (numberFold < _listPlayerEnd.Count - 1 && !myPlayerFold && !_endUserData.IsFold)
				                {
				                    _playerData.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>().OpenCardXitoEndGame(CenterCard, _endUserData.cards);
				                    _playerData.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>().UpdateXiToTypeCard(_endUserData.CardType);
				                }

				                // The fold flag is cleared so that the next match starts with
				                // every seat active.
				                _playerData.IsFold = false;
				            });
				        }

				        // Queued after the per-player updates, this refreshes the table and starts
				        // the delayed resets.
				        UnityMainThreadDispatcher.Instance().Enqueue(() =>
				        {
				            //Sau một khoảng wait nhất định sẽ đuổi người chơi hết tiền và dọn bàn
				            UpdateUI();

				            StartCoroutine(ResetMatchUI());
				            StartCoroutine(UpdatePlayerEnd());
							StartCoroutine(ResetTotalBet());
				        });
				    });
				});
				break;


		}
	}
	/// <summary>
	/// After two seconds, the pot text returns to "0" unless a new match has already set IsPlaying.
	/// </summary>
	IEnumerator ResetTotalBet()
	{
		yield return new WaitForSeconds(2f);
		if (!_MatchManager.IsPlaying)
		{
			TotalBet.text = "0";
		}
	}
}
