/*
 * Runs the table view for one round-based card game: UI button handlers send bet requests over
 * UDPConnection, and pasterDataResponse reacts to server replies by their action code. Most
 * replies are parsed on a worker thread with Task.Run, and their UI work is then queued to the
 * main thread through UnityMainThreadDispatcher. The field _bacayStatus holds the round phase, and
 * BaCayMatchStatus turns it into the status label and the visibility of the bet button. myCard is
 * filled at match start (case 3) or on resume, and drawCardGetPokerBacay reads it when cards are
 * dealt. On Start, updateUIFirstTime waits for loading, replays buffered responses, and then
 * rebuilds the phase from _MatchManager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using BeardedManStudios.Threading;

/// <summary>
/// Controller of Bacay View
/// </summary>
public class BacayViewController : BaseGamePlayController<BacayPlayControler> {

	/// <summary>
	/// Lower bet bound. It is set from response key "e" at match start and from
	/// _MatchManager.MinBet on resume. It is the minimum passed to the bet popup and the amount
	/// UpboAction sends.
	/// </summary>
	[SerializeField]
	private long MinBet;
	/// <summary>
	/// Upper bet bound from response key "f". It is the maximum passed to the bet popup and the
	/// amount both all-in actions send.
	/// </summary>
	[SerializeField]
	private long MaxBet;
	/// <summary>
	/// Holds the BetCallController. ToAction shows it; it is hidden again after a bet is sent or
	/// when the match ends.
	/// </summary>
	[SerializeField]
	private GameObject ToPopUp;
	[SerializeField]
	private GameObject WinOwner;
	/// <summary>
	/// Countdown object. It is started with 5 seconds on case 47 and 15 seconds on case 3, and
	/// hidden on match end.
	/// </summary>
	[SerializeField]
	private GameObject TimerPlay;
	[SerializeField]
	private Text Message;
	[SerializeField]
	private Text MatchStatus;
	/// <summary>
	/// Set to true just before a request is sent. pasterDataResponse clears it on a status 0 reply
	/// or any reply whose action code is not 0. TienLenShowLoading checks it after 0.15 s, so a
	/// reply that arrives sooner shows no loading indicator.
	/// </summary>
	private bool sendData;
	/// <summary>
	/// Round phase read by BaCayMatchStatus. It moves to DatCuoc on case 3 and to LatBai on case
	/// 47, and returns to ChoVanMoi on case 5.
	/// </summary>
	private BacayStatus _bacayStatus = BacayStatus.ChoVanMoi;
    /// <summary>
    /// Cleared when a match starts (case 3) and set again only by UpdatePlayerEndMatch, 5 seconds
    /// after the match ends. While it is false, BackAction does nothing.
    /// </summary>
    private bool isFinishUpdateEndMatch = true;
	/// <summary>
	/// Card string for the local player, taken from key "b" or from XitoComponent.cards on resume.
	/// It is emptied at match end and passed to DrawCardBacayDealer when dealing.
	/// </summary>
	private string myCard{ get; set; }

	/// <summary>
	/// Base setup runs first, because updateUIFirstTime relies on isFinishLoad and listRespone from
	/// the base controller.
	/// </summary>
	protected override void Start () {
		base.Start ();

        // Update State and Money
        StartCoroutine(updateUIFirstTime());
    }

    protected override void Update () {
		base.Update ();
	}

    /// <summary>
    /// Check Event When Anhdroid click back button.
    /// </summary>
    public override void BackAction()
    {
        // Lock user when finish update end match
        if (!this.isFinishUpdateEndMatch)
        {
            // Back presses are swallowed from match start until 5 seconds after the result, so a
            // player cannot leave mid-round.
            return;
        }
        // Each accepted press creates a new popup instance, whose first button is wired to
        // QuitMatch.
        GameObject popup = Instantiate<GameObject>(GameUIInstance.GetPopup());
        popup.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>().setNotificationText("Bạn có muốn thoát game không?");
        popup.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>().showDialog(true);
        Button btnQuit = popup.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>().btn1.GetComponent<Button>();
        btnQuit.onClick.AddListener(() => {
            QuitMatch();
        });
    }

    /// <summary>
    /// Maps _bacayStatus and the local player's role to the status text and BtnTo. Only a non-owner
    /// who is not observing sees BtnTo, and only during DatCuoc.
    /// </summary>
    private void BaCayMatchStatus()
	{
        UserModel mymodel = _MatchManager.GetPlayerByUid(BaseGameController.myPlayer.Uid);
		switch(_bacayStatus)
		{
		case BacayStatus.ChoVanMoi:
			BtnTo.SetActive(false);
			MatchStatus.text = "Chờ ván mới.";
			break;
		case BacayStatus.DatCuoc:
                // The owner places no bet, so the button stays hidden and the label says the owner
                // is waiting for others.
                if(mymodel.Owner)
                {
					BtnTo.SetActive(false);
					MatchStatus.text = "Chờ người chơi đặt cược.";
				}else{
					MatchStatus.text = "Bắt đầu đặt cược.";
					// Observers get the betting label but no button.
					BtnTo.SetActive(!mymodel.IsObserve);
					BtnTo.GetComponent<Button>().interactable = true;
				}
			break;
		case BacayStatus.LatBai:
			if(mymodel.Owner)
			{
				MatchStatus.text = "Chia bài chờ kết quả.";
			}else{
				MatchStatus.text = "Chờ so bài với chương.";
			}
			// In LatBai the button is disabled and hidden for everyone, owner or not.
			BtnTo.GetComponent<Button>().interactable = false;
			BtnTo.SetActive(false);
			break;
		}
	}

	/// <summary>
	/// Action listenner loading stattus
	/// </summary>
	/// <returns>The show loading.</returns>
	private IEnumerator TienLenShowLoading(string msg){
		// A short delay so that replies arriving within 0.15 s never flash the loading view.
		yield return new WaitForSeconds(0.15f);
		// If the reply already cleared sendData, the loading view is skipped.
		if (sendData) {
			showProgressLoadingIngame (msg);
		}
	}

	#region Badmoding launch UI action

    /// <summary>
    /// Ons the view card action.
    /// </summary>
    public void ViewCardAction()
    {
		// Every UI action below returns early when no match is in progress.
		if (!_MatchManager.IsPlaying) {
			return;
		}
		sendData = true;
		StartCoroutine (TienLenShowLoading("Xem bài..."));
		// Sends XiToCallAction with an amount of 0 and the flag false.
		UDPConnection.getInstance ().sendRequest(RequestDataModel.XiToCallAction (0, _MatchManager.Match_id, false));
	}

    /// <summary>
    /// On so bet on game
    /// </summary>
	public void ToAction()
    {
		if (!_MatchManager.IsPlaying) {
			return;
		}
		ToPopUp.SetActive (true);
		BetCallController toPopUp = ToPopUp.GetComponent<BetCallController> ();
		// The popup is seeded with this view's MinBet and MaxBet plus the match manager's MinBet
		// as its third argument.
		toPopUp.setBetValue (MinBet, MaxBet, _MatchManager.MinBet);
	}
    /// <summary>
    /// Calls the pop up action.
    /// </summary>
	public void CallPopupAction(){
		if (!_MatchManager.IsPlaying) {
			return;
		}
		// Curbet is read from the popup before it is hidden, and that amount is what gets sent.
		BetCallController toPopUp = ToPopUp.GetComponent<BetCallController> ();
		ToPopUp.SetActive (false);
		sendData = true;
		StartCoroutine (TienLenShowLoading ("Tố "));
		UDPConnection.getInstance ().sendRequest(RequestDataModel.XiToCallAction (toPopUp.Curbet, _MatchManager.Match_id, false));
	}
    /// <summary>
    /// Calls the all in popup action.
    /// </summary>
	public void CallAllInPopupAction(){
		if (!_MatchManager.IsPlaying) {
			return;
		}
		ToPopUp.SetActive (false);
		sendData = true;
		StartCoroutine (TienLenShowLoading ("Tố Hết..."));
		// Sends MaxBet, the same request ALlInAction sends.
		UDPConnection.getInstance ().sendRequest(RequestDataModel.XiToCallAction (MaxBet, _MatchManager.Match_id, false));
	}

    /// <summary>
    /// Ons the all in action.
    /// </summary>
	public void ALlInAction() {
		if (!_MatchManager.IsPlaying) {
			return;
		}
        // This action can be reached without the popup, so the popup is closed only if it is open.
        if(this.ToPopUp.activeSelf)
        {
            this.ToPopUp.SetActive(false);
        }
        sendData = true;
		StartCoroutine (TienLenShowLoading ("Tố Hết..."));
		UDPConnection.getInstance().sendRequest(RequestDataModel.XiToCallAction (MaxBet, _MatchManager.Match_id, false));
	}

    /// <summary>
    /// Ons the upbo action.
    /// </summary>
	public void UpboAction() {
        // Ignore if current game not playing
        if (!_MatchManager.IsPlaying) {
			return;
		}
		// The only request sent with true as its third argument. It does not touch sendData and
		// shows no loading view.
		UDPConnection.getInstance().sendRequest(RequestDataModel.XiToCallAction (MinBet, _MatchManager.Match_id, true));
	}
	#endregion

	#region Network Delegate

	/// <summary>
	/// Paster the data response.
	/// </summary>
	/// <param name="response">Response.</param>
	public override void pasterDataResponse (IDictionary response)
    {
		// Shared handling in the base class runs before the game-specific cases.
		base.pasterDataResponse (response);
		// Paster from server.
		if (response ["9"] == null) {
			// Responses without a key "9" are left to the base class.
			return;
		}

		string actionCode = response ["0"].ToString ();
		int status = Convert.ToInt32 (response ["9"].ToString ());
		// A status of 0 ends processing here and clears the loading flag.
		if (status == 0) {
			sendData = false;
			return;
		}

		// Only replies with action code 0 leave sendData set. For those, the pending loading view
		// can still appear.
		if (int.Parse (actionCode) != 0) {
			sendData = false;
		}
		switch (int.Parse (actionCode)) {
			//Load player UI when user click create game. Another user join, and disconnect.
			case 6:
			// Cases 6 and 63 share this block. It acts only when key "3" names another player. The
			// new owner comes from "z", and if "z" is missing it is 0. Example: OwnerID 12 with no
			// "z" calls changeDealer(12, 0), which clears every Owner flag and shows the
			// dealer-selection message.
			case 63: {
				int curPlayerID = int.Parse (response ["3"].ToString ());

				// Curent Player Not Me.
				if (curPlayerID != myPlayer.Uid) {
					// Owner
					int newMasterID = 0;
					if (response ["z"] != null) {
						newMasterID = int.Parse (response ["z"].ToString ());
					}
					changeDealer (_MatchManager.OwnerID, newMasterID);

					// Update other User informations.
					Task.Run (() => {
						// UpdateUI and checkDealer touch Unity objects, so they are queued to the
						// main thread.
						UnityMainThreadDispatcher.Instance ().Enqueue (() => {
							UpdateUI ();
							checkDealer ();
						});
					});
				}
			}
			break;

                //Frist match start
            case 47:
                {
                    // Case 47 does all its work on the main thread. It moves to LatBai, starts a
                    // 5-second timer, resets each non-owner's bet to MinBet, and then deals using
                    // myCard.
                    UnityMainThreadDispatcher.Instance().Enqueue(() => {
                        _MatchManager.IsPlaying = true;
                        _bacayStatus = BacayStatus.LatBai;
                        BaCayMatchStatus();

                        BtnStart.SetActive(false);
                        BtnReady.SetActive(false);

                        MPSoundManager.getInstance().PlaySound("myturn");

                        TimerPlay.SetActive(true);
                        TimerPlay.GetComponent<CounterLabel>().CounterToGameStart(5);
                        for (int i = 0; i < _MatchManager.ListPlayer.Count; i++)
                        {
                            UserModel user = _MatchManager.ListPlayer[i];
                            if (!user.Owner)
                            {
                                user.MoneyBet = _MatchManager.MinBet;
                                _MatchManager.ListPlayer[i].PlayerUI.GetComponent<IngamePlayerController>().ResetUI();
                                _MatchManager.ListPlayer[i].PlayerUI.GetComponent<IngamePlayerController>().PlayerThingking(true);
                                user.PlayerUI.GetComponent<BacayPlayControler>().UpdateData(user);
                            }
                        }

                        drawCardGetPokerBacay();
                    });
                }
                break;
            // Match Start
            case 3:
			// Case 3 parses on a worker thread. Key "a" is MatchNumb, "b" is myCard, "d" is the
			// player order, "e" and "f" are the bet bounds, and "l" is the money list.
			Task.Run(()=> {
				isFinishUpdateEndMatch = false;
				_MatchManager.MatchNumb = int.Parse(response ["a"].ToString());
				myCard = response["b"].ToString();
				IList _playerList = (IList)response ["d"];
				// Players are reordered before the loops below, so ListPlayer indexes follow the
				// server order.
				_MatchManager.ResortPlayerWithOrder (_playerList);
				_MatchManager.IsPlaying = true;

                MinBet = long.Parse (response ["e"].ToString());
				MaxBet = long.Parse (response ["f"].ToString());

				IList betMoneyList = (IList)response ["l"];

                UnityMainThreadDispatcher.Instance().Enqueue (() => {
					// updateBetMoney sets Money and MoneyBet from the list. The loop further down
					// then sets MoneyBet of each non-owner, non-observer to _MatchManager.MinBet.
					updateBetMoney(betMoneyList);
					UpdateMessage(string.Empty);
					UpdateUI ();
					updateMatchDetail();

				// Enters the betting phase. The 15-second timer below covers it.
				_bacayStatus = BacayStatus.DatCuoc;
				BaCayMatchStatus();

				BtnStart.SetActive(false);
				BtnReady.SetActive(false);
				MPSoundManager.getInstance().PlaySound ("myturn");

				TimerPlay.SetActive(true);
                    TimerPlay.GetComponent<CounterLabel>().CounterToGameStart(15);
                    for (int i = 0; i < _MatchManager.ListPlayer.Count; i++) {
						UserModel user = _MatchManager.ListPlayer[i];
						// Observers are not reset and get no thinking indicator.
						if (user.IsObserve == true){
							continue;
						}
						if(!user.Owner)
						{
							user.MoneyBet = _MatchManager.MinBet;
							_MatchManager.ListPlayer[i].PlayerUI.GetComponent<IngamePlayerController>().ResetUI();
							_MatchManager.ListPlayer[i].PlayerUI.GetComponent<IngamePlayerController>().PlayerThingking(true);
							user.PlayerUI.GetComponent<BacayPlayControler>().UpdateData(user);
						}
					}
				});
			});
            break;
        // Player bet
        case 4:
            // Case 4 reports one player's bet. Key "3" is the uid, "a" the bet type, "5" the
            // remaining cash and "6" the current bet.
            Task.Run(()=> {
                int currentUserId = int.Parse (response ["3"].ToString());
                int betType = int.Parse (response ["a"].ToString());
                Debug.Log("Type bet bet: " + betType);
                long cash = long.Parse (response ["5"].ToString());
                long currentBet = long.Parse (response ["6"].ToString());
				UserModel player = _MatchManager.GetPlayerByUid (currentUserId);
                player.Money = cash;
                player.MoneyBet = currentBet;
                UnityMainThreadDispatcher.Instance().Enqueue (() => {
                    player.PlayerUI.GetComponent<BacayPlayControler> ().UpdateData (player);
                    // Only the ALL_FOLD_IN type updates the bet status display.
                    if (betType == (int)PokerPlayType.ALL_FOLD_IN) {
                        player.PlayerUI.GetComponent<BacayPlayControler>().UpdateBetStatus (betType);
                    }
                    player.PlayerUI.GetComponent<BacayPlayControler>().PlayerThingking(false);
                    // Once the local player's own bet comes back, the bet button is disabled and
                    // hidden for the rest of the round.
                    if(currentUserId == myPlayer.Uid)
                    {
                        BtnTo.GetComponent<Button>().interactable = false;
                        BtnTo.SetActive (false);
                    }
                });
            });
            break;
            // Match end
            case 5:
                {
                    Debug.Log("chia bài cho mình end match");
                    Task.Run(()=> {
				    myCard = string.Empty;
				    _MatchManager.IsPlaying = false;
				    int newOwner = int.Parse (response ["z"].ToString());
                        string message = response ["2"].ToString ();
                        IList listPlayerCard = (IList)response ["l"];
                        List<BacayEndModel> endMatchData = new List<BacayEndModel> ();
                        // Counts entries with WinMoney above 0. This count and the entry total go
                        // to EndgameBacayStatus; for example, 4 entries with two winners pass 2
                        // and 4.
                        int countPlayerWIn = 0;
                        for(int i=0; i<listPlayerCard.Count; i++){
                            BacayEndModel _endUserData = new BacayEndModel ();
                            _endUserData.PasterDataMatchEnd ((IDictionary)listPlayerCard[i]);
                            endMatchData.Add (_endUserData);
                            if (_endUserData.WinMoney > 0) {
                                countPlayerWIn++;
                            }
                            if (_endUserData.Uid == myPlayer.Uid) {
                                myPlayer.Money = _endUserData.Cash;
                            }
				    }

                        // One queued action per entry. _endUserData is declared inside the loop,
                        // so each closure keeps its own entry.
                        for(int i=0; i<endMatchData.Count; i++)
                    {
                        BacayEndModel _endUserData = endMatchData[i];
				        UnityMainThreadDispatcher.Instance ().Enqueue (() => {
					        ToPopUp.SetActive (false);
					        UpdateMessage (message);
					        UserModel user = _MatchManager.GetPlayerByUid (_endUserData.Uid);
					        user.PlayerUI.GetComponent<BacayPlayControler> ().PlayerThingking (false);
					        user.Money = _endUserData.Cash;
					        user.IsOutGame = _endUserData.OutGame;
					        user.MoneyBet = 0;
					        user.PlayerUI.GetComponent<BacayPlayControler> ().UpdateData (user);
					        user.PlayerUI.GetComponent<BacayPlayControler> ().EndgameBacayStatus (_endUserData, _MatchManager.OwnerID, countPlayerWIn, endMatchData.Count);
					        if (user.Uid == myPlayer.Uid) {
                                // The local hand opens with a 0.8f value, while other hands use
                                // OpenCardEndGameScale with 1.2f.
                                user.PlayerUI.GetComponent<BacayPlayControler> ().OnHandCardView.GetComponent<PokerOnhandCardController> ().OpenCardBacayEndGame (_endUserData.cards, 0.8f);
						        updateUIWinMyplayer(_endUserData.WinMoney, -1);
					        }else{
						        user.PlayerUI.GetComponent<BacayPlayControler>().OnHandCardView.GetComponent<PokerOnhandCardController>().OpenCardEndGameScale (_endUserData.cards,1.2f);
					        }
						user.Ready = false;
						if(_endUserData.Uid == myPlayer.Uid){
							myPlayer.Money = _endUserData.Cash;
					        // The sound depends on the sign of WinMoney. A result of exactly 0
					        // plays nothing.
					        if (_endUserData.WinMoney > 0) {
						        MPSoundManager.getInstance().PlaySound("thangroi");
					        } else if (_endUserData.WinMoney < 0) {
						        MPSoundManager.getInstance().PlaySound("thua");
					        }
				        }
				    	});
                    }

				    // Queued after the per-player actions. It resets the phase to ChoVanMoi, while
				    // UpdatePlayerEndMatch applies the new owner and unlocks the back button 5
				    // seconds later.
				    UnityMainThreadDispatcher.Instance ().Enqueue (() => {
					    StartCoroutine (UpdatePlayerEndMatch (newOwner));
					    StartCoroutine (ResetMatchUI ());
					    StartCoroutine (UpdatePlayerEnd ());

					    _bacayStatus = BacayStatus.ChoVanMoi;
					    BaCayMatchStatus ();
					    MatchStatus.text = "Chờ bắt đầu ván mới.";
					    TimerPlay.SetActive (false);
				    });
			});
            }
            break;
		// Case 86 sets the owner from "z" directly, without changeDealer, so the dealer-selection
		// message is not shown. It then reveals each entry of "b" and resets the player UI 2
		// seconds later.
		case 86:
			Task.Run(()=> {
				int ownerId = int.Parse(response ["z"].ToString());
				_MatchManager.OwnerID = ownerId;
				myPlayer.Owner =  myPlayer.Uid == ownerId;
				for(int i=0; i < _MatchManager.ListPlayer.Count; i++){
					_MatchManager.ListPlayer[i].Owner = _MatchManager.ListPlayer[i].Uid == ownerId;
				}

				IList _listPlayerCard = (IList)response ["b"];
				UnityMainThreadDispatcher.Instance().Enqueue (() => {
					ChiaBaiTImChuong(_listPlayerCard);
					StartCoroutine(UpdatePlayerChangeDealer());
				});
			});
			break;
		}
	}

    /// <summary>
    /// Updates the bet money.
    /// </summary>
    /// <param name="betMoneyList">Bet money list.</param>
    private void updateBetMoney(IList betMoneyList){
		// Each entry carries key "3" as the uid, "5" as money and "h" as the current bet.
		for(int i = 0; i < betMoneyList.Count; i++){
			IDictionary user = (IDictionary)betMoneyList[i];
			int _id = int.Parse(user["3"].ToString());
			_MatchManager.GetPlayerByUid(_id).Money = long.Parse(user["5"].ToString());
			_MatchManager.GetPlayerByUid(_id).MoneyBet = long.Parse(user["h"].ToString());
		}
	}

    /// <summary>
    /// Chias the bai T im chuong.
    /// </summary>
    /// <param name="_listPlayerCard">List player card when start match</param>
    private void ChiaBaiTImChuong(IList _listPlayerCard){
        // Hide buttons
		BtnReady.SetActive(false);
		BtnStart.SetActive(false);

        // Hides ready and start first. Then, for each entry, it draws one blind card from
        // CenterCard and opens the card string in key "a".
        for (int i = 0; i < _listPlayerCard.Count; i++) {
            IDictionary user = (IDictionary)_listPlayerCard [i];
			int _id = int.Parse(user["3"].ToString());
            string _cards = user ["a"].ToString();
			UserModel otherUser = _MatchManager.GetPlayerByUid (_id);
			otherUser.Ready = false;
			otherUser.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<PokerOnhandCardController>().DrawBaCayBlindCard(CenterCard, 1, 1.0f);
			otherUser.PlayerUI.GetComponent<BacayPlayControler>().OnHandCardView.GetComponent<PokerOnhandCardController>().OpenCardEndGame(_cards);
        }
    }

    /// <summary>
    /// Draw card get poker bacay.
    /// </summary>
    public void drawCardGetPokerBacay()
    {
        // Thinking indicators are cleared for everyone, observers included, before dealing starts.
        for(int i = 0; i < _MatchManager.ListPlayer.Count; i++){
            _MatchManager.ListPlayer[i].PlayerUI.GetComponent<IngamePlayerController>().PlayerThingking(false);
		}
        MPSoundManager.getInstance().PlaySound("cardPlace1", 3, 0.1f);
        for (int i = 0; i < _MatchManager.ListPlayer.Count; i++) {
			UserModel player = _MatchManager.ListPlayer [i];
			if (player.IsObserve) {
				continue;
			}
			// The local hand is dealt myCard with the flag true and a 0.07f value. Other hands
			// receive the fixed string "-1#-1#-1" with the flag false and values 0.5f and 10.0f.
			if (player.Uid == myPlayer.Uid) {
				player.PlayerUI.GetComponent<IngamePlayerController> ().OnHandCardView.GetComponent<PokerOnhandCardController> ().DrawCardBacayDealer (CenterCard, myCard, 0.07f, true, 0);
			} else {
				player.PlayerUI.GetComponent<IngamePlayerController> ().OnHandCardView.GetComponent<PokerOnhandCardController> ().DrawCardBacayDealer (CenterCard,"-1#-1#-1", 0.5f, false, 10.0f);
			}
        }
    }

    /// <summary>
    /// Update game message
    /// </summary>
    /// <param name="msg"></param>
    private void UpdateMessage(string msg)
    {
        Message.text = msg;
    }

    /// <summary>
    /// Checks the dealer.
    /// </summary>
    private void checkDealer() {
		// Clears the dealer's thinking indicator. It returns without change when no listed player
		// has OwnerID, for example when OwnerID is 0.
		UserModel user = _MatchManager.GetPlayerByUid (_MatchManager.OwnerID);
		if (user == null) {
			return;
		}
		user.PlayerUI.GetComponent<IngamePlayerController>().PlayerThingking(false);
	}

    /// <summary>
    /// Updates the player change dealer.
    /// </summary>
    /// <returns>The player change dealer.</returns>
    public IEnumerator UpdatePlayerChangeDealer()
    {
        // The 2-second wait keeps the cards revealed by ChiaBaiTImChuong on screen before ResetUI
        // clears them.
        yield return new WaitForSeconds(2);
        UpdateMessage(string.Empty);
        for (int i = 0; i < _MatchManager.ListPlayer.Count; i++)
        {
            _MatchManager.ListPlayer[i].PlayerUI.GetComponent<IngamePlayerController>().ResetUI();
        }
        UpdateUI();
    }

    /// <summary>
    /// Updates the player end match.
    /// </summary>
    /// <returns>The player end match.</returns>
    public IEnumerator UpdatePlayerEndMatch(int ownerId)
    {
        // Match results stay visible for 5 seconds. Only after that is the back button unlocked
        // and the dealer change applied.
        yield return new WaitForSeconds(5);
        isFinishUpdateEndMatch = true;
		UnityMainThreadDispatcher.Instance().Enqueue(() =>
        {
			changeDealer(_MatchManager.OwnerID, ownerId);
            UpdateUI();
            UpdateMessage(string.Empty);
            updateUIWinMyplayer(-1, -1);
        });
    }

    /// <summary>
    /// First load.
    /// </summary>
    /// <returns>The UI first time.</returns>
    private IEnumerator updateUIFirstTime()
    {
        // Yields once per frame until the base controller finishes loading.
        while (!isFinishLoad)
        {
            yield return false;
        }

        // Load Response When Loading Scene Complate
        if (listRespone.Count > 0) {	
			// Buffered responses are replayed in arrival order, so the _MatchManager state read
			// below already includes them.
			for (int i = 0; i < listRespone.Count; ++i) {
				pasterDataResponse(listRespone[i]);
            }
		}

		if(_MatchManager.IsPlaying){
			//Update Card UI.
			MinBet = _MatchManager.MinBet;
			UserModel myPlay = _MatchManager.GetPlayerByUid (myPlayer.Uid);
			if (myPlay != null && !myPlay.IsObserve) {
				if (_MatchManager.XitoComponent != null && _MatchManager.XitoComponent.cards != null) {
					myCard = _MatchManager.XitoComponent.cards;
				}
				// matchStatus 1 means cards are already dealt and goes to LatBai. Status 3 is
				// betting, but an owner, or a player whose MoneyBet is above MinBet, is treated as
				// LatBai. Example: with MinBet 100, a MoneyBet of 100 still shows BtnTo, while 200
				// hides it.
				if(_MatchManager.matchStatus == 1)
				{
					_bacayStatus = BacayStatus.LatBai;
					BaCayMatchStatus ();
	                drawCardGetPokerBacay();
	            }else if (_MatchManager.matchStatus == 3) {
					_bacayStatus = BacayStatus.DatCuoc;
					if(myPlay.MoneyBet > MinBet || myPlay.Owner){
						myPlay.PlayerUI.GetComponent<IngamePlayerController>().PlayerThingking(false);
						BtnTo.SetActive(false);
						BtnTo.GetComponent<Button>().interactable = false;
						_bacayStatus = BacayStatus.LatBai;
					}else{
						BtnTo.SetActive(true);
						BtnTo.GetComponent<Button>().interactable = true;
					}
					BaCayMatchStatus ();
				}
			}else{
				// Observers, or players not found in the list, follow the same phases but never
				// see BtnTo.
				if(_MatchManager.matchStatus == 1)
				{
					_bacayStatus = BacayStatus.LatBai;
					BaCayMatchStatus ();
					drawCardGetPokerBacay();
				}else if (_MatchManager.matchStatus == 3) {
					_bacayStatus = BacayStatus.DatCuoc;
				}
				BaCayMatchStatus ();
				BtnTo.SetActive(false);
			}
		}else{
			_bacayStatus = BacayStatus.ChoVanMoi;
		}
        // Called again here so the final phase is applied whichever branch ran.
        BaCayMatchStatus ();
        updateUIWinMyplayer(-1,-1);
    }

	/// <summary>
	/// Does nothing when the owner is unchanged. Otherwise it rewrites the Owner flag on myPlayer
	/// and on every listed player. An OwnerID of 0 or below queues the dealer-selection message and
	/// hides the ready and start buttons.
	/// </summary>
	private void changeDealer(int oldId, int newId){
		if (oldId == newId) {
			return;
		}
		_MatchManager.OwnerID = newId;
		myPlayer.Owner = myPlayer.Uid == newId;
		for(int i=0; i < _MatchManager.ListPlayer.Count; i++){
			_MatchManager.ListPlayer [i].Owner = _MatchManager.ListPlayer [i].Uid == newId;
		}

		if (_MatchManager.OwnerID <= 0) {
			UnityMainThreadDispatcher.Instance().Enqueue (() => {
				UpdateMessage ("ĐANG CHỌN CHƯƠNG");
				BtnReady.SetActive (false);
				BtnStart.SetActive (false);
			});
		}
	}

    /// <summary>
    /// Updates the UI when match end.
    /// </summary>
    /// <param name="money">Money.</param>
    /// <param name="exp">Experience.</param>
    private void updateUIWinMyplayer(long money, long exp)
    {
    }
    #endregion
}
