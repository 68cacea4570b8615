/*
 * Drives the poker table's screen: the player's action buttons send bet requests over UDP, and
 * server replies arrive through pasterDataResponse, keyed by command id. Most replies are parsed
 * inside Task.Run, and the Unity object changes are then queued to UnityMainThreadDispatcher.
 * MinBet and MaxBet are shared between both sides: server messages overwrite them, and the buttons
 * read them as the amounts to send. The sendData flag links a button press to its reply so a
 * loading display appears only when the reply is slow. On start the view waits for loading,
 * rebuilds any hand already in progress, then replays buffered responses.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using BeardedManStudios.Threading;

public class PokerViewController : BaseGamePlayController<PokerPlayerControler>
{
	[SerializeField]
	private Text MatchStatus;

	[SerializeField]
	private GameObject TotalBet;

	/// <summary>
	/// Overwritten by commands 3, 4 and 10 and, on joining mid-hand, from pokerComponent; it is the
	/// amount ViewCardAction sends and drives the view-card button label.
	/// </summary>
	[SerializeField]
	private long MinBet;

	/// <summary>
	/// Overwritten together with MinBet; it is the all-in amount, and the raise button is enabled
	/// only when it exceeds MinBet.
	/// </summary>
	[SerializeField]
	private long MaxBet;

	[SerializeField]
	private GameObject ToPopUp;

	[SerializeField]
	private GameObject GeneralCard;

	/// <summary>
	/// Set true just before a request is sent; pasterDataResponse clears it for any reply with
	/// message type 0 or a nonzero command id, so TienLenShowLoading's delayed check shows loading
	/// only if no such reply came within 0.15 seconds.
	/// </summary>
	private bool sendData;

	/// <summary>
	/// False from the start of a hand (command 3) until UpdatePlayerEndMatch finishes its 4-second
	/// wait; while false, BackAction shows a notice instead of the quit dialog.
	/// </summary>
	private bool isFinishUpdateEndMatch = true;

	protected override void Start()
	{
		base.Start();
		// Runs after base.Start so the base class state it polls (isFinishLoad, listRespone) is
		// already set up.
		StartCoroutine(updateUIFirstTime());
	}

	protected override void Update()
	{
		base.Update();
	}

	/// <summary>
	/// Sends a call with the current MinBet and the false flag, then clears the local player's
	/// thinking indicator at once instead of waiting for the server's command 4.
	/// </summary>
	public void ViewCardAction()
    {
		sendData = true;
		StartCoroutine(TienLenShowLoading("Xem bài"));
		UDPConnection.getInstance().sendRequest(RequestDataModel.XiToCallAction(MinBet,_MatchManager.Match_id, false));
		_MatchManager.GetPlayerByUid(myPlayer.Uid).
			PlayerUI.GetComponent<PokerPlayerControler>().PlayerThingking(false);
	}

	/// <summary>
	/// Leaving is refused while an end-of-match update is pending; otherwise QuitMatch runs only
	/// when the dialog's first button is clicked.
	/// </summary>
	public override void BackAction()
	{
		if (!isFinishUpdateEndMatch)
        {
			showNotificationmsg("Vui Lòng Chờ Hết Ván.");
			return;
		}
		GameObject popup = Instantiate(GameUIInstance.GetPopup());
		popup.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>().setNotificationText("Bạn có muốn thoát game không?");
		popup.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>().showDialog(true);


		Button btOk = popup.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>().btn1.GetComponent<Button>();
		btOk.onClick.AddListener(() => {
			QuitMatch();
		});
	}

	/// <summary>
	/// Waits 0.15 seconds, then shows the loading message only if sendData is still set, that is,
	/// no clearing reply has arrived in between.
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
	/// The only action that sends the true flag; it neither sets sendData nor starts the loading
	/// coroutine, so no loading message follows it.
	/// </summary>
	public  void UpboAction()
    {
		UDPConnection.getInstance().sendRequest(RequestDataModel.XiToCallAction(MinBet, _MatchManager.Match_id, true));
		_MatchManager.GetPlayerByUid(myPlayer.Uid).
			PlayerUI.GetComponent<PokerPlayerControler>().PlayerThingking(false);
	}

	/// <summary>
	/// Only opens the raise popup with the range MinBet..MaxBet and the table minimum; the request
	/// is sent later by CallPopupAction or CallAllInPopupAction.
	/// </summary>
	public void ToAction()
	{
		ToPopUp.SetActive(true);

		BetCallController toPopup = ToPopUp.GetComponent<BetCallController>();
		toPopup.setBetValue(MinBet, MaxBet,_MatchManager.MinBet);
	}

	/// <summary>
	/// Reads the amount chosen in the popup (Curbet) and sends it as a call with the false flag.
	/// </summary>
	public void CallPopupAction()
	{
		sendData = true;
		StartCoroutine(TienLenShowLoading("Tố"));
		BetCallController toPopup = ToPopUp.GetComponent<BetCallController>();
		ToPopUp.SetActive(false);
		UDPConnection.getInstance().sendRequest(RequestDataModel.XiToCallAction(toPopup.Curbet, _MatchManager.Match_id, false));
		_MatchManager.GetPlayerByUid(myPlayer.Uid).
			PlayerUI.GetComponent<PokerPlayerControler>().PlayerThingking(false);
	}
	
	/// <summary>
	/// All-in from inside the raise popup: sends MaxBet regardless of the popup's chosen value.
	/// </summary>
	public void CallAllInPopupAction()
    {
		sendData = true;
		StartCoroutine(TienLenShowLoading("Tất Tay..."));
		ToPopUp.SetActive(false);
		UDPConnection.getInstance().sendRequest(RequestDataModel.XiToCallAction(MaxBet, _MatchManager.Match_id, false));
		_MatchManager.GetPlayerByUid(myPlayer.Uid).
			PlayerUI.GetComponent<PokerPlayerControler>().PlayerThingking(false);
	}

	/// <summary>
	/// All-in from the main button; closes the raise popup first if it happens to be open, then
	/// sends MaxBet like CallAllInPopupAction.
	/// </summary>
	public void ALlInAction()
    {
		if (ToPopUp.activeSelf)
		{
			ToPopUp.SetActive(false);
		}
		sendData = true;
		StartCoroutine(TienLenShowLoading("Tất Tay..."));
		UDPConnection.getInstance().sendRequest(RequestDataModel.XiToCallAction(MaxBet, _MatchManager.Match_id, false));
		_MatchManager.GetPlayerByUid(myPlayer.Uid).
			PlayerUI.GetComponent<PokerPlayerControler>().PlayerThingking(false);
	}

	/// <summary>
	/// After the base handling, clears the leaving player's card type, win image and dealer marker.
	/// </summary>
	public override void UICancelMatch(int uidQuit)
	{
		base.UICancelMatch(uidQuit);
		UserModel user = _MatchManager.GetPlayerByUid(uidQuit);
		user.PlayerUI.GetComponent<PokerPlayerControler>().OnHandCardView.GetComponent<PokerOnhandCardController>().updateTypeCard(101);
		user.PlayerUI.GetComponent<PokerPlayerControler>().DestroyWInImg();
		user.PlayerUI.GetComponent<PokerPlayerControler>().Dealer.SetActive(false);
	}

	/// <summary>
	/// Key "9" is the message type and key "0" the command id; a missing type ignores the reply,
	/// and type 0 only clears sendData. Any nonzero command also clears sendData before being
	/// dispatched below.
	/// </summary>
	public override void pasterDataResponse(IDictionary response)
	{
        base.pasterDataResponse(response);
        if (response["9"] == null)
        {
			return;
		}
		string CommandID = response["0"].ToString();
		int SysMessageType = Convert.ToInt32(response["9"].ToString());
		if (SysMessageType == 0)
		{
			sendData = false;
			return;
		}
		if (int.Parse(CommandID) != 0)
        {
			sendData = false;
		}
		switch (int.Parse(CommandID))
		{
			// Only acts when the uid in key "3" is a known player; resets that player's dealer
			// marker, bet status text and win image.
			case 60:
				{
					Task.Run(() => {
						int uid = int.Parse(response["3"].ToString());
						UserModel _userJoinCheck = _MatchManager.GetPlayerByUid(uid);
						if (_userJoinCheck == null)
						{
							return;
						}
						UnityMainThreadDispatcher.Instance().Enqueue(() =>
						{
							_userJoinCheck.PlayerUI.GetComponent<PokerPlayerControler>().Dealer.SetActive(false);
							_userJoinCheck.PlayerUI.GetComponent<PokerPlayerControler>().UpdateBetStatusText(-101);
							_userJoinCheck.PlayerUI.GetComponent<PokerPlayerControler>().DestroyWInImg();
						});
					});
					break;
				}
			// For commands 6 and 63 from another player, refreshes the status text, which shows
			// only while no hand is running.
			case 6:
            case 63:
				{
					int uid = int.Parse(response["3"].ToString());
					if (uid != myPlayer.Uid)
                    {
						Task.Run(() => {
							UnityMainThreadDispatcher.Instance().Enqueue(() =>
							{
								UpdateMatchStatus(!_MatchManager.IsPlaying);
							});
						});
                    }
					break;
				}
			// Starts a new hand: hand number, own cards ("b"), seating order ("d"), first turn
			// ("e"), bet limits and per-player money ("k") are parsed off the main thread. Then
			// the players are reordered, every player's UI is reset, cards are dealt and the turn,
			// markers and money are drawn, with the pot shown as 0.
			case 3:
                {
					Task.Run(() =>
					{
						// Blocks BackAction until UpdatePlayerEndMatch runs after the hand ends.
						isFinishUpdateEndMatch = false;
						_MatchManager.MatchNumb = int.Parse(response["a"].ToString());
						string Cards = response["b"].ToString();
						IList MatchPlayerList = (IList)response["d"];
						int PlayerId = int.Parse(response["e"].ToString());
						_MatchManager.updateDataPoker(response);
						MinBet = long.Parse(response["l"].ToString());
						MaxBet = long.Parse(response["m"].ToString());
						IList betMoneyList = (IList)response["k"];

						UserModel playerTurn = _MatchManager.GetPlayerByUid(PlayerId);

						UnityMainThreadDispatcher.Instance().Enqueue(() =>
						{
							_MatchManager.ResortPlayerWithOrder(MatchPlayerList);
							_MatchManager.IsPlaying = true;
							resetCardCenter();
							UpdateMatchStatus(false);
							for (int i = 0; i < _MatchManager.ListPlayer.Count; i++)
							{
								UserModel user = _MatchManager.ListPlayer[i];
								user.PlayerUI.GetComponent<PokerPlayerControler>().ResetUI();
								user.PlayerUI.GetComponent<PokerPlayerControler>().PlayerThingking(false);
								user.PlayerUI.GetComponent<PokerPlayerControler>().OnHandCardView.GetComponent<PokerOnhandCardController>().updateTypeCard(0);
							}
							UpdateUI();
							drawCardGetPokerPoker(Cards);
							updateMatchDetail();
							checkMyTurn(playerTurn, MaxBet > MinBet);
							updateDealer();
							updateBetMoney(betMoneyList);
							updateTotalBet(0, true);
						});
					});
					break;
				}
			// One player's action: key "c" is who acted, "k" who plays next, "g"/"h" the new bet
			// limits, "d"/"e" that player's bet and money.
			case 4:
				{
					Task.Run(() =>
					{
						int currentUserId = int.Parse(response["c"].ToString());
						int nextTurnId = int.Parse(response["k"].ToString());
						MinBet = long.Parse(response["g"].ToString());
						MaxBet = long.Parse(response["h"].ToString());
						int betType = int.Parse(response["f"].ToString());
						// A value of 1 in key "m" marks a fold; the local player's fold state is
						// kept because command 11 uses it to decide whether cards are revealed.
						bool isFold = short.Parse(response["m"].ToString()) == 1 ? true : false;

						if (currentUserId == myPlayer.Uid)
						{
							myPlayer.IsFold = isFold;
						}

						if (isFold)
						{
							// A fold overrides the reported bet type with -1 so the status display
							// and the sound below both follow the fold branch.
							betType = -1;
						}

						Debug.Log("Type bet bet: " + betType + " Max :" + MaxBet);
						long money = long.Parse(response["e"].ToString());
						long moneyBet = long.Parse(response["d"].ToString());
						// get player turn id 

						UserModel player = _MatchManager.GetPlayerByUid(currentUserId);
						// Money and bet are stored on the model before the UI is queued, so
						// UpdateData on the main thread reads the new values.
						player.Money = money;
						player.MoneyBet = moneyBet;
						UserModel playerTurn = _MatchManager.GetPlayerByUid(nextTurnId);

						UnityMainThreadDispatcher.Instance().Enqueue(() =>
						{
							checkMyTurn(playerTurn, MaxBet > MinBet);
							player.PlayerUI.GetComponent<PokerPlayerControler>().UpdateData(player);
							player.PlayerUI.GetComponent<PokerPlayerControler>().UpdateBetStatus(betType);
							player.PlayerUI.GetComponent<PokerPlayerControler>().PlayerThingking(false);
							moveChip(player.PlayerUI, TotalBet);
							// Bet types 0 and 1 share a sound; a type not listed here plays
							// nothing.
							switch (betType)
							{
								case -1:
									{
										MPSoundManager.getInstance().PlaySound("fold");
										break;
									}
								case 1:
									{
										MPSoundManager.getInstance().PlaySound("onActCall");
										break;
									}
								case 2:
									{
										MPSoundManager.getInstance().PlaySound("Click");
										break;
									}
								case 0:
									{
										MPSoundManager.getInstance().PlaySound("onActCall");
										break;
									}
								case 3:
									{
										MPSoundManager.getInstance().PlaySound("onActAllIn");
										break;
									}
							}

							// Hides the raise popup only when the action was the local player's.
							if (currentUserId == myPlayer.Uid)
							{
								ToPopUp.SetActive(false);
							}
						});
					});
					break;
				}
			// Match end: key "a" is the final pot and "l" holds one result per player. Each result
			// gets its own PokerEndModel and its own queued UI block, so every closure captures a
			// different result.
			case 11:
				{
					Task.Run(() =>
					{
						_MatchManager.IsPlaying = false;
						long potMoney = long.Parse(response["a"].ToString());
						IList betList = (IList)response["l"];
						for (int i = 0; i < betList.Count; i++)
						{
							PokerEndModel _endUserData = new PokerEndModel();
							_endUserData.PasterDataMatchEnd((IDictionary)betList[i]);
							UnityMainThreadDispatcher.Instance().Enqueue(() =>
							{
								ToPopUp.SetActive(false);
								// Passing null disables all action buttons and hides the raise
								// popup, since nobody has a turn any more.
								checkMyTurn(null, false);
								updateTotalBet(potMoney, true);
								UserModel user = _MatchManager.GetPlayerByUid(_endUserData.Uid);
								if (user != null)
								{
									if (_endUserData.Uid == myPlayer.Uid)
									{
										myPlayer.Money = _endUserData.Cash;
                                        if (_endUserData.WinMoney > 0)
                                        {
											MPSoundManager.getInstance().PlaySound("thangroi");
                                        }
                                        else if (_endUserData.WinMoney < 0)
                                        {
											MPSoundManager.getInstance().PlaySound("thua");
										}
									}
									user.PlayerUI.GetComponent<PokerPlayerControler>().PlayerThingking(false);
									user.Money = _endUserData.Cash;
									user.IsOutGame = _endUserData.OutGame;
									user.PlayerUI.GetComponent<PokerPlayerControler>().UpdateData(user);
									user.PlayerUI.GetComponent<PokerPlayerControler>().EndgamePokerStatus(_endUserData);
									// Cards are revealed and ranked only when neither this player
									// nor the local player folded; the local player's own cards
									// are not reopened.
									if (!_endUserData.IsFold && !myPlayer.IsFold)
                                    {
										if (_endUserData.Uid != myPlayer.Uid)
										{
											user.PlayerUI.GetComponent<PokerPlayerControler>().OnHandCardView.GetComponent<PokerOnhandCardController>().OpenCardEndGame(_endUserData.cards);
										}
										// A winner's hand is highlighted together with the
										// community cards, and chips move from the pot to that
										// player; others get the fixed string "-1#-1" in place of
										// cards.
										if (_endUserData.WinMoney > 0)
										{
											user.PlayerUI.GetComponent<PokerPlayerControler>().OnHandCardView.GetComponent<PokerOnhandCardController>().updateCardPokerEndMatch(_endUserData.CardPlayer, _endUserData.cards, false, false);
											GeneralCard.GetComponent<PokerOnhandCardController>().updateCardPokerEndMatch(_MatchManager.pokerComponent.GeneralCard, _endUserData.CardPlayer, false, true);
											moveChip(TotalBet, user.PlayerUI);
										}
										else
										{
											user.PlayerUI.GetComponent<PokerPlayerControler>().OnHandCardView.GetComponent<PokerOnhandCardController>().updateCardPokerEndMatch(_endUserData.CardPlayer, "-1#-1", true, false);
										}
										Debug.Log("Type bet bet end: "+_endUserData.CardType);
										user.PlayerUI.GetComponent<PokerPlayerControler>().OnHandCardView.GetComponent<PokerOnhandCardController>().updateTypeCard(_endUserData.CardType);
									}                                    
								}
							});
						}

						// Queued after all per-player blocks: clears the stored hand data and
						// starts the 4-second end-of-match coroutine and the reset coroutine.
						UnityMainThreadDispatcher.Instance().Enqueue(() =>
						{
							_MatchManager.pokerComponent.reset();
							StartCoroutine(UpdatePlayerEndMatch());
							StartCoroutine(ResetMatchUI());
							BtnXemBai.GetComponentInChildren<Text>().text = "Xem Bài";
						});
					});
					break;
				}
			// A new community card: the card string in "b" is added to pokerComponent and animated
			// from CenterCard, then the per-round bet views and bet types are cleared and the pot
			// from "g" is shown.
			case 10:
				{
					Task.Run(() =>
					{
						string NewCardString = response["b"].ToString();
						_MatchManager.pokerComponent.addCard(NewCardString);
						int PlayerId = int.Parse(response["c"].ToString());
						MinBet = long.Parse(response["e"].ToString());
						MaxBet = long.Parse(response["f"].ToString());

						long potMoney = long.Parse(response["g"].ToString());

						UserModel playerTurn = _MatchManager.GetPlayerByUid(PlayerId);

						UnityMainThreadDispatcher.Instance().Enqueue(() =>
						{
							MPSoundManager.getInstance().PlaySound("cardPlace1");
							GeneralCard.GetComponent<PokerOnhandCardController>().PokerAddNewCard(CenterCard, NewCardString, 1);
							UpdateMyPlayerStatus();
							checkMyTurn(playerTurn, MaxBet > MinBet);
							resetRoundBetView();
							updateTotalBet(potMoney, true);
							ResetBetTypeWithRound();
						});
					});
					break;
				}
		}
	}

	/// <summary>
	/// The local player is dealt their real card string; every other player is dealt "-1#-1" with
	/// different timing arguments, so only the own hand shows faces.
	/// </summary>
	private void drawCardGetPokerPoker(string Cards)
	{
		MPSoundManager.getInstance().PlaySound("cardPlace1",2,0.5f);
		for (int i = 0; i < _MatchManager.ListPlayer.Count; i++)
		{
			UserModel user = _MatchManager.ListPlayer[i];
			if (user.Uid == myPlayer.Uid)
			{
				user.PlayerUI.GetComponent<PokerPlayerControler>().OnHandCardView.GetComponent<PokerOnhandCardController>().DrawCardBacayDealer(CenterCard, Cards, 1.1f, false, 0f);
			}
			else
			{
				user.PlayerUI.GetComponent<PokerPlayerControler>().OnHandCardView.GetComponent<PokerOnhandCardController>().DrawCardBacayDealer(CenterCard, "-1#-1", 0.6f, false, 10);
			}
		}

	}

	/// <summary>
	/// Destroys every card object under GeneralCard and clears ListCard as well, keeping the
	/// controller's list in step with the empty container.
	/// </summary>
	private void resetCardCenter()
	{
		if (GeneralCard != null)
		{
			foreach (Transform cardImg in GeneralCard.transform)
			{
				Destroy(cardImg.gameObject);
			}
			GeneralCard.GetComponent<PokerOnhandCardController>().ListCard.Clear();
		}
	}

    /// <summary>
    /// A null user disables all four buttons. Otherwise only the turn player shows the thinking
    /// indicator, and the buttons are enabled only on the local player's turn, with raise allowed
    /// only when isTo is true.
    /// </summary>
    private void checkMyTurn(UserModel user,bool isTo)
    {
		if (user == null)
		{
			BtnXemBai.GetComponent<Button>().interactable = false;
			BtnTo.GetComponent<Button>().interactable = false;
			BtnAllIn.GetComponent<Button>().interactable = false;
			BtnUpBo.GetComponent<Button>().interactable = false;
			ToPopUp.SetActive(false);
		}
		else
		{
			for (int i = 0; i < _MatchManager.ListPlayer.Count; i++)
			{
				UserModel player = _MatchManager.ListPlayer[i];
				player.PlayerUI.GetComponent<PokerPlayerControler>().PlayerThingking(player.Uid == user.Uid);
			}

			if (user.Uid == myPlayer.Uid)
			{
				BtnXemBai.GetComponent<Button>().interactable = true;
				BtnTo.GetComponent<Button>().interactable = isTo;
				BtnAllIn.GetComponent<Button>().interactable = true;
				BtnUpBo.GetComponent<Button>().interactable = true;
				// The view-card button shows the call amount when one is owed, for example MinBet
				// 500 gives "THEO " followed by 500 formatted; at 0 it shows the plain view label.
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
				BtnXemBai.GetComponent<Button>().interactable = false;
				BtnTo.GetComponent<Button>().interactable = false;
				BtnAllIn.GetComponent<Button>().interactable = false;
				BtnUpBo.GetComponent<Button>().interactable = false;
			}
		}
	}

    /// <summary>
    /// Creates and resets pokerComponent if it is still missing, so the id checks below never read
    /// a null component.
    /// </summary>
    private void updateDealer()
    {
		if (_MatchManager.pokerComponent == null)
		{
			_MatchManager.pokerComponent = new PokerComponent();
			_MatchManager.pokerComponent.reset();
		}
		// Each marker is hidden first and then set per id; when one uid holds several roles, the
		// later check wins, so a player who is both dealer and small blind shows "SB".
		foreach (UserModel user in _MatchManager.ListPlayer)
		{
			user.PlayerUI.GetComponent<PokerPlayerControler>().Dealer.SetActive(false);
			if (user.Uid == _MatchManager.pokerComponent.DealerId)
            {
				user.PlayerUI.GetComponent<PokerPlayerControler>().Dealer.SetActive(true);
				user.PlayerUI.GetComponent<PokerPlayerControler>().Dealer.GetComponent<DealerPokerControler>().updateText("D");
			}
			if (user.Uid == _MatchManager.pokerComponent.SBId)
            {
				user.PlayerUI.GetComponent<PokerPlayerControler>().Dealer.SetActive(true);
				user.PlayerUI.GetComponent<PokerPlayerControler>().Dealer.GetComponent<DealerPokerControler>().updateText("SB");
			}
			if (user.Uid == _MatchManager.pokerComponent.BBId)
            {
				user.PlayerUI.GetComponent<PokerPlayerControler>().Dealer.SetActive(true);
				user.PlayerUI.GetComponent<PokerPlayerControler>().Dealer.GetComponent<DealerPokerControler>().updateText("BB");
			}
		}
	}

	/// <summary>
	/// Each entry holds the uid ("3"), the remaining money ("n") and the amount already bet ("i");
	/// the model is updated before that player's UI is redrawn.
	/// </summary>
	private void updateBetMoney(IList betMoneyList)
    {
		// update bet money
		for (int i = 0; i < betMoneyList.Count; i++)
        {
			IDictionary superMap = (IDictionary)betMoneyList[i];
			int currentUserId = int.Parse(superMap["3"].ToString());
			UserModel user = _MatchManager.GetPlayerByUid(currentUserId);
			user.Money = long.Parse(superMap["n"].ToString());
			user.MoneyBet = long.Parse(superMap["i"].ToString());
			user.PlayerUI.GetComponent<PokerPlayerControler>().UpdateData(user);
		}
	}

	/// <summary>
	/// Hides each player's bet view and sets it to 0, so the next betting round starts from empty
	/// views.
	/// </summary>
	private void resetRoundBetView()
    {
		for (int i = 0; i < _MatchManager.ListPlayer.Count; i++)
        {
			_MatchManager.ListPlayer[i].PlayerUI.GetComponent<PokerPlayerControler>().BetView.SetActive(false);
			_MatchManager.ListPlayer[i].PlayerUI.GetComponent<PokerPlayerControler>().BetView.GetComponent<BetViewComponent>().UpdateBetMoney(0);
		}
    }

	/// <summary>
	/// Shows or hides the pot and always rewrites its text, even when hidden.
	/// </summary>
	private void updateTotalBet(long money,bool isActive)
    {
		TotalBet.SetActive(isActive);
		TotalBet.GetComponentInChildren<Text>().text = "Tổng: "+MPHelper.FormatGameMoney(money);
	}

	/// <summary>
	/// Yields once per frame until the base class reports loading finished.
	/// </summary>
	private IEnumerator updateUIFirstTime()
	{
		while (!isFinishLoad)
		{
			yield return false;
		}
		// Joining a hand in progress: the pot, markers, community cards and own cards are rebuilt
		// from pokerComponent, the current turn player is highlighted, and the stored bet limits
		// are restored.
		if (_MatchManager.IsPlaying)
		{
			// start update the table
			PokerComponent pokerData = _MatchManager.pokerComponent;
			updateTotalBet(pokerData.TotalBet, true);
			updateDealer();
		
			GeneralCard.GetComponent<PokerOnhandCardController>().PokerAddNewCard(CenterCard, pokerData.GeneralCard, 1);
			UserModel _myPlayer = _MatchManager.GetPlayerByUid(myPlayer.Uid);
			if (_myPlayer.Cards != null)
			{
				drawCardGetPokerPoker(_myPlayer.Cards);
			}
			if (_MatchManager.curTurnId > 0 && _MatchManager.GetPlayerByUid(_MatchManager.curTurnId)!=null)
			{
				_MatchManager.GetPlayerByUid(_MatchManager.curTurnId)
					.PlayerUI.GetComponent<PokerPlayerControler>().PlayerThingking(true);
			}
			MinBet = pokerData.MinOnBet;
			MaxBet = pokerData.MaxOnBet;
		}
		else
		{
			updateTotalBet(0, false);
			if (_MatchManager.pokerComponent == null)
			{
				_MatchManager.pokerComponent = new PokerComponent();
			}
			_MatchManager.pokerComponent.reset();
			updateDealer();
		}
		// Each entry in listRespone is then fed through pasterDataResponse in order, so these
		// replies apply on top of the restored table.
		if (listRespone.Count > 0)
		{
			for (int i = 0; i < listRespone.Count; i++)
			{
				pasterDataResponse(listRespone[i]);
			}
		}
		UpdateMatchStatus(!_MatchManager.IsPlaying);
		// Finally sets the local player's card type to 101, as UICancelMatch does for a leaving
		// player.
		_MatchManager.GetPlayerByUid(myPlayer.Uid).
			PlayerUI.GetComponent<PokerPlayerControler>().OnHandCardView.GetComponent<PokerOnhandCardController>().updateTypeCard(101);
	}

	/// <summary>
	/// Resets every player's bet type display at the start of a new betting round.
	/// </summary>
	private void ResetBetTypeWithRound()
    {
		for (int i = 0; i < _MatchManager.ListPlayer.Count; i++)
		{
			UserModel player = _MatchManager.ListPlayer[i];
			player.PlayerUI.GetComponent<PokerPlayerControler>().resetBetType();
		}
	}


	/// <summary>
	/// Waits 4 seconds so the results stay visible, then allows leaving again.
	/// </summary>
	public IEnumerator UpdatePlayerEndMatch()
    {
		yield return new WaitForSeconds(4f);
		isFinishUpdateEndMatch = true;
		// If a new hand has not started during the wait, clears the community cards, the stored
		// hand data, the bets and card types, and redraws an idle table with the pot hidden.
		if (!_MatchManager.IsPlaying)
		{
			UnityMainThreadDispatcher.Instance().Enqueue(() =>
			 {
				 resetCardCenter();
				 if (_MatchManager.pokerComponent != null)
				 {
					 _MatchManager.pokerComponent.reset();
				 }
				for (int i = 0; i < _MatchManager.ListPlayer.Count; i++)
				{
					UserModel player = _MatchManager.ListPlayer[i];
					_MatchManager.ListPlayer[i].MoneyBet = 0;
					player.PlayerUI.GetComponent<PokerPlayerControler>().OnHandCardView.GetComponent<PokerOnhandCardController>().updateTypeCard(0);
				}
				UpdateUI();
				updateMatchDetail();
				updateDealer();
				updateTotalBet(0, false);
				UpdateMatchStatus(true);
			});
		}

		// Starts UpdatePlayerEnd whether or not the table was cleared.
		StartCoroutine(UpdatePlayerEnd());
	}

	/// <summary>
	/// False empties the status text. True shows one message when more than one player is seated
	/// and another when the player is alone.
	/// </summary>
	private void UpdateMatchStatus(bool show)
    {
        if (!show)
        {
			MatchStatus.text = string.Empty;
			return;
		}
		int _totalPlayer = _MatchManager.ListPlayer.Count; 

		string _withMsg = string.Empty;
		if (_totalPlayer > 1)
		{
			_withMsg = "CHỜ VÁN MỚI BẮT ĐẦU.";
		}
		else
		{
			_withMsg = "ĐỢI NGƯỜI CHƠI.";
		}
		this.MatchStatus.text = _withMsg;
	}
}
