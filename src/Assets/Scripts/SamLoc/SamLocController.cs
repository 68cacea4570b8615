/*
 * Runs the in-match screen for a Sâm card table. It shows or hides the action buttons, deals
 * hands, sends play, pass and sâm-call requests over UDP, and turns server replies into
 * animations. Replies enter through pasterDataResponse, which switches on key "0". Types 3 (deal),
 * 4 (turn) and 5 (end) are parsed on a worker task and then queued onto Unity's main thread. Turn
 * messages pass through BaoSam, which settles the sâm-calling phase before handing off to the
 * TienLenMatchTurn coroutine. UpdateMatchStatus rebuilds the view for a match already in progress
 * once loading finishes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine.UI;

public class SamLocController : BaseGamePlayController<IngamePlayerController>
{
	/// <summary>
	/// Action buttons assigned in the inspector. Which ones are active, and which are interactable,
	/// depends on the match phase and on whose turn it is.
	/// </summary>
	[SerializeField]GameObject BtnDanh;
	[SerializeField]GameObject BtnXepBai;
	[SerializeField]GameObject BtnBoLuot;
	[SerializeField]GameObject BtnBoChon;
	[SerializeField]GameObject BtnBaoSam;
	[SerializeField]GameObject BtnHuySam;
	[SerializeField]GameObject CounterTime;
	[SerializeField]GameObject BaoSamText;
	[SerializeField]Text TxtBaoSam;
	/// <summary>
	/// Turns played since the last new round. It resets to 0 on isNewRound, otherwise goes up by
	/// one per turn, and is passed to CheckCardPlaySound.
	/// </summary>
	private int turnCount = 0;
	/// <summary>
	/// Set when a request goes out. Cleared by any reply with status 0 or a type other than 0, so
	/// TienLenShowLoading can skip the spinner when the reply arrives first.
	/// </summary>
	private bool sendData =false;

	protected override void Start()
	{
		base.Start ();
		// Runs once here and again after every deal (case 3 in pasterDataResponse).
		StartCoroutine(UpdateMatchStatus());
	}
	
	protected override  void Update(){
		base.Update ();
	}
	
	private IEnumerator UpdateMatchStatus()
	{
		// Yields a frame at a time until the base class reports loading is finished, because the
		// match data read below is not usable before then.
		while(!isFinishLoad) {yield return false;}
		if(!_MatchManager.IsPlaying)
		{
			BtnDanh.SetActive(false);
			BtnBoLuot.SetActive(false);
			BtnXepBai.SetActive(false);
			BtnBoChon.SetActive(false);
			BtnBaoSam.SetActive(false);
			BtnHuySam.SetActive(false);
		}
		else
		{
			UserModel _myPlayer = _MatchManager.GetPlayerByUid(myPlayer.Uid);
			// A seated observer during a live match gets no controls and a wait-for-next-game
			// notice.
			if(_myPlayer.IsObserve)
			{
				BtnDanh.SetActive(false);
				BtnBoLuot.SetActive(false);
				BtnXepBai.SetActive(false);
				BtnBoChon.SetActive(false);
				BtnBaoSam.SetActive(false);
				BtnHuySam.SetActive(false);
				ShowNotificatonOnGame("Bàn đang chơi vui lòng đợi hết ván.");
			}
			else
			{
				BtnDanh.SetActive(true);
				BtnBoLuot.SetActive(true);
				BtnXepBai.SetActive(true);
				BtnBoChon.SetActive(true);
				// Only the player whose uid equals curTurnId can play or pass. Whoever holds the
				// turn, local or remote, gets the thinking indicator.
				if(_MatchManager.curTurnId== _myPlayer.Uid)
				{
					_myPlayer.PlayerUI.GetComponent<IngamePlayerController>().PlayerThingking(true);
					BtnDanh.GetComponent<Button>().interactable=true;
					BtnBoLuot.GetComponent<Button>().interactable=true;
				}
				else
				{
					BtnDanh.GetComponent<Button>().interactable=false;
					BtnBoLuot.GetComponent<Button>().interactable=false;
					UserModel currentPlayer = _MatchManager.GetPlayerByUid(_MatchManager.curTurnId);
					if(currentPlayer!=null)
					{
						currentPlayer.PlayerUI.GetComponent<IngamePlayerController>().PlayerThingking(true);
					}
				}
			}
		}
		
		
		// TienLenComponent carries a snapshot of the running match. A non-empty cards string deals
		// the real hand to this player and 10 face-down cards to each other non-observer.
		if(_MatchManager.TienLenComponent!=null)
		{
			if(_MatchManager.TienLenComponent.cards.Length> 0)
			{
				Debug.Log("Chia bài: " + _MatchManager.TienLenComponent.cards);
				for(int i = 0; i < _MatchManager.ListPlayer.Count; i++)
				{
					UserModel player = _MatchManager.ListPlayer[i];
					if(player.Uid == myPlayer.Uid && !player.IsObserve)
					{
						Debug.Log("chia bài cho mình: " +  _MatchManager.TienLenComponent.cards);
						player.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>().DrawCard(CenterCard,  _MatchManager.TienLenComponent.cards);
					}
					else if(!player.IsObserve)
					{
						Debug.Log("chia bài cho người chơi khác");
						player.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>().DrawBlindCard(CenterCard,10);
					}	
				}
				// Emptying cards and lastCards means a later run of UpdateMatchStatus does not
				// deal or place the centre cards a second time.
				_MatchManager.TienLenComponent.cards=string.Empty;
				if(_MatchManager.TienLenComponent.lastCards.Length>0)
				{
					CenterPlayingCard.GetComponent<CenterCardPlaying>().SetPlayingCard(_MatchManager.TienLenComponent.lastCards,null,new Vector3(0,0,0));
					_MatchManager.TienLenComponent.lastCards = string.Empty;
				}
			}
			// A positive samCallId means someone has already called sâm, so the banner names that
			// player.
			if(_MatchManager.TienLenComponent.samCallId>0)
			{
				UserModel _samCallPlayer = _MatchManager.GetPlayerByUid(_MatchManager.TienLenComponent.samCallId);
				BaoSamText.SetActive(true);
				TxtBaoSam.text="Người chơi " +  _samCallPlayer.UserName +  " đã báo sâm";
			}
		}
		
		//Pasterdata
		if(listRespone.Count>0)
		{
			// Replays queued responses in their original order, then empties the list so none is
			// applied twice.
			foreach(IDictionary respone in listRespone)
			{
				pasterDataResponse(respone);
			}
			listRespone.Clear();
		}	
	}
	/// <summary>
	/// Waits 0.15 s and shows the loading overlay only if no reply has cleared sendData in the
	/// meantime. A fast reply therefore never flashes the spinner.
	/// </summary>
	private IEnumerator TienLenShowLoading(string msg){
		yield return new WaitForSeconds(0.15f);
		if(sendData){
			showProgressLoadingIngame(msg);
		}
	}
	
	//Action
	public void DanhAction()
	{
		// Takes the selected cards from this player's hand view. With nothing selected it returns
		// before sendData is set or any request is sent.
		UserModel _myPlayer = _MatchManager.GetPlayerByUid(myPlayer.Uid);
		string cards = _myPlayer.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>().GetListCardSelect();

		if(cards.Length==0) return;	
		sendData = true;
		StartCoroutine(TienLenShowLoading("Đánh bài"));
		// The final false marks a real play. BoLuotAction sends the same request with empty cards
		// and true to pass.
		UDPConnection.getInstance().sendRequest(RequestDataModel.PlayerPlayCard(_MatchManager.Match_id,cards,false));
	}
	
	public void BoLuotAction()
	{
		sendData = true;
		StartCoroutine(TienLenShowLoading("Bỏ lượt"));
		UDPConnection.getInstance().sendRequest( RequestDataModel.PlayerPlayCard(_MatchManager.Match_id ,string.Empty,true));	
	}
	
	/// <summary>
	/// Calls sâm with a true flag. HuySamAction sends the same request with false to decline.
	/// </summary>
	public void BaoSamAction()
	{
		sendData = true;
		StartCoroutine(TienLenShowLoading("Báo Sâm"));
		UDPConnection.getInstance().sendRequest( RequestDataModel.GetBaoSam(_MatchManager.Match_id , true));	
	}
	
	public void HuySamAction()
	{
		sendData = true;
		StartCoroutine(TienLenShowLoading("Hủy Sâm"));
		UDPConnection.getInstance().sendRequest( RequestDataModel.GetBaoSam(_MatchManager.Match_id , false));	
	}
	
	//Method to draw card from server logic
	private void drawCardGetPokerTienLen(string Cards)
	{
		// First resets every seat: clears its UI, marks it thinking, and clears its observe and
		// out-of-game flags, so every listed player is dealt into the new hand.
		for(int i = 0; i < _MatchManager.ListPlayer.Count; i++)
		{
			_MatchManager.ListPlayer[i].PlayerUI.GetComponent<IngamePlayerController>().ResetUI();
			_MatchManager.ListPlayer[i].PlayerUI.GetComponent<IngamePlayerController>().PlayerThingking(true);
			_MatchManager.ListPlayer[i].IsObserve = false;
			_MatchManager.ListPlayer[i].IsOutGame = false;
		}
		Debug.Log("Chia bài: " + Cards);
		// Only the local seat receives the real card string. Each other seat gets 10 face-down
		// cards.
		for(int i = 0; i < _MatchManager.ListPlayer.Count; i++)
		{
			UserModel player = _MatchManager.ListPlayer[i];
			if(player.Uid == myPlayer.Uid)
			{
				Debug.Log("chia bài cho mình: " +  Cards);
				player.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>().DrawCard(CenterCard,  Cards);
			}
			else
			{
				Debug.Log("chia bài cho người chơi khác");
				player.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>().DrawBlindCard(CenterCard,10);
			}	
		}
	}
	public override void pasterDataResponse (IDictionary response)
	{
		base.pasterDataResponse (response);
		// Messages without a "9" status are ignored after the base class has seen them. Status 0
		// only clears sendData.
		if (response ["9"] == null) return;
		
		string type = response["0"].ToString ();
		int status = Convert.ToInt32(response ["9"].ToString ()); 
		if (status == 0)
		{
			sendData = false;
			return;
		} 
		if (int.Parse (type) != 0) {
			sendData=false;
		}
		// Each case parses on a BeardedManStudios task and queues its UI work on
		// UnityMainThreadDispatcher, since Unity objects may only be touched from the main thread.
		switch (int.Parse (type)) 
		{
			case 3:
				Debug.Log("GET_POKER: ");
				// "a" is stored as MatchNumb, "b" holds the local hand and "d" the seat order.
				// Seats are re-sorted before UpdateUI and the deal so each hand lands at the right
				// seat.
				BeardedManStudios.Threading.Task.Run (() => {
					_MatchManager.MatchNumb = int.Parse (response ["a"].ToString ());
					string cards=response ["b"].ToString ();
					IList orderList = (IList)response["d"];
					UnityMainThreadDispatcher.Instance ().Enqueue (() => {	
						MPSoundManager.getInstance().PlaySound("chiabai");
						_MatchManager.ResortPlayerWithOrder(orderList);
						_MatchManager.IsPlaying = true;
						UpdateUI();
						drawCardGetPokerTienLen(cards);
						StartCoroutine(UpdateMatchStatus());
						CounterTime.SetActive(true);
						BaoSamText.SetActive(true);
						// Opens a 20-second window during which players decide whether to call
						// sâm.
						CounterTime.GetComponent<CounterLabel>().CounterToGameStart(20);
						TxtBaoSam.text= "Chờ người chơi báo sâm.";
						// Hides the play buttons and shows BaoSam and HuySam for the calling
						// phase.
						showUISamGetPoker(true);
						updateMatchDetail();
					});
				}, 0);
			break;
			
			case 4:
				BeardedManStudios.Threading.Task.Run (()=> {
					TienLenTurnModel _turnModel = new TienLenTurnModel();
					_turnModel.PasterdataMatchTurn(response);
					UnityMainThreadDispatcher.Instance().Enqueue(() => {
						BaoSam(_turnModel);
						});
					},0);
			break;	
			
			// End messages hide the sâm banner and hand all remaining work to TienLenMatchEnd.
			case 5:
				BeardedManStudios.Threading.Task.Run (()=> {
					TienLenMatchEndModel _endModel = new TienLenMatchEndModel();
					_endModel.PasterdataMatchEnd(response);
					UnityMainThreadDispatcher.Instance().Enqueue(() => {
						BaoSamText.SetActive(false);
						StartCoroutine(TienLenMatchEnd(_endModel));
						});
					},0);	
			break;
			
		}
	}
	
	
	/// <summary>
	/// Flags are tested in a fixed order: callSam, then samNonCall, then samAlert, then an ordinary
	/// turn. In the callSam case the caller's name comes from nextId, and play moves to that uid
	/// when it is positive.
	/// </summary>
	public void BaoSam(TienLenTurnModel turnModel)
	{
		if(turnModel.callSam)
		{
			UserModel _samCallPlayer = _MatchManager.GetPlayerByUid(turnModel.nextId);
			showUISamCall(false);
			showUISamGetPoker(false);
			CounterTime.SetActive(false);
			BaoSamText.SetActive(true);
			TxtBaoSam.text="Người chơi " +  _samCallPlayer.UserName +  " đã báo sâm";
			for(int i = 0; i < _MatchManager.ListPlayer.Count; i++)
			{
				_MatchManager.ListPlayer[i].PlayerUI.GetComponent<IngamePlayerController>().PlayerThingking(false);
			}
			if(turnModel.nextId >0)
			{
				_MatchManager.curTurnId=turnModel.nextId;
				StartCoroutine(TienLenMatchTurn(turnModel));
			}
		}
		else if(turnModel.samNonCall)
		{
			// Everyone has declined, so the calling phase closes. A local player who had not
			// declined explicitly still gets the automatic "Hủy sâm" bubble.
			if(turnModel.samAllNonCall)
			{
				showUISamCall(false);
				CounterTime.SetActive(false);
				BaoSamText.SetActive(false);
				UserModel currPlayer = _MatchManager.GetPlayerByUid(myPlayer.Uid);
				for(int i = 0; i < _MatchManager.ListPlayer.Count; i++)
				{
					_MatchManager.ListPlayer[i].PlayerUI.GetComponent<IngamePlayerController>().PlayerThingking(false);
				}
				if(currPlayer !=null && !currPlayer.IsObserve && !currPlayer.isHuySam)
					currPlayer.PlayerUI.GetComponent<IngamePlayerController>().PlayerChat("Hủy sâm");
				
					
				showUISamGetPoker(false);
				if(turnModel.nextId>0)
				{
					_MatchManager.curTurnId=turnModel.nextId;
					StartCoroutine(TienLenMatchTurn(turnModel));
				}
			}
			else
			{
				// A single decline sets isHuySam so the everyone-declined branch does not show
				// that player's bubble again. Only the local player's sâm buttons are hidden. A
				// positive nextId also ends the calling phase and starts play.
				UserModel _currPlayer = _MatchManager.GetPlayerByUid(turnModel.currID);
				if(_currPlayer!=null)
				{
					_currPlayer.PlayerUI.GetComponent<IngamePlayerController>().PlayerThingking(false);
					_currPlayer.isHuySam = true;
					if(_currPlayer.Uid == myPlayer.Uid)
					{
						showUISamCall(false);
						showUISamGetPoker(false);
						if(!_currPlayer.IsObserve) _currPlayer.PlayerUI.GetComponent<IngamePlayerController>().PlayerChat("Hủy sâm");
					}
					else
					{
						if(!_currPlayer.IsObserve)	 _currPlayer.PlayerUI.GetComponent<IngamePlayerController>().PlayerChat("Hủy sâm");
					}
				}
				if(turnModel.nextId >0)
				{
					CounterTime.SetActive(false);
					BaoSamText.SetActive(false);
					_MatchManager.curTurnId = turnModel.nextId;
					StartCoroutine(TienLenMatchTurn(turnModel));
				}
			}
		}
		else if(turnModel.samAlert)
		{
			UserModel currPlayerTurn = _MatchManager.GetPlayerByUid(turnModel.currID);
			if(currPlayerTurn!=null)
			{
				currPlayerTurn.SamAlert = true;
				currPlayerTurn.PlayerUI.GetComponent<IngamePlayerController>().UpdateBetStatus(4);
			}
			StartCoroutine(TienLenMatchTurn(turnModel));
		}
		else
		{
			StartCoroutine(TienLenMatchTurn(turnModel));
		}
	}

	/// <summary>
	/// False hides the sâm buttons and enables Danh. In BaoSam it is followed by
	/// showUISamGetPoker(false), which makes Danh non-interactable again until checkMyturn runs.
	/// </summary>
	public void showUISamCall(bool samCall)
	{
		if(samCall==true)
		{
			BtnBaoSam.GetComponent<Button>().interactable=true;
			BtnHuySam.GetComponent<Button>().interactable=true;
			BtnBaoSam.SetActive(true);
			BtnHuySam.SetActive(true);
		}
		else
		{
			BtnBaoSam.SetActive(false);
			BtnHuySam.SetActive(false);
			BtnDanh.SetActive(true);
			BtnDanh.GetComponent<Button>().interactable=true;
		}
	}
	
	/// <summary>
	/// True is the calling phase, with only the sâm buttons shown. False is normal play, with play
	/// and pass visible but disabled until checkMyturn enables them.
	/// </summary>
	private void showUISamGetPoker(bool isWaitingCall)
	{
		if(isWaitingCall	)
		{
			BtnDanh.SetActive(false);
			BtnBoLuot.SetActive(false);
			BtnXepBai.SetActive(false);
			BtnBoChon.SetActive(false);
			BtnBaoSam.SetActive(true);
			BtnHuySam.SetActive(true);
		}
		else
		{
			BtnDanh.SetActive(true);
			BtnBoLuot.SetActive(true);
			BtnXepBai.SetActive(true);
			BtnBoChon.SetActive(true);
			BtnBaoSam.SetActive(false);
			BtnHuySam.SetActive(false);
			BtnDanh.GetComponent<Button>().interactable=false;
			BtnBoLuot.GetComponent<Button>().interactable=false;
		}
	}
	
	private void checkMyturn ()
	{
		if(_MatchManager.curTurnId == myPlayer.Uid)
		{
			BtnDanh.GetComponent<Button>().interactable=true;
			BtnBoLuot.GetComponent<Button>().interactable=true;
		}
		else
		{
			BtnDanh.GetComponent<Button>().interactable=false;
			BtnBoLuot.GetComponent<Button>().interactable=false;
		}
	}
	
	//match end and match win method
	private IEnumerator TienLenMatchTurn(TienLenTurnModel _turnModel)
	{
		// Waits one frame before applying the turn.
		yield return true;
		// Action 10 carries this player's full hand and is handled as a resync instead of a play.
		if(_turnModel.action == 10 ) {
			RedrawLostCard(_turnModel);
			yield break;
		}
		UserModel currPlayerTurn = _MatchManager.GetPlayerByUid(_turnModel.currID);
		// curTurnId is updated before the UI work so that checkMyturn at the end enables buttons
		// for the new turn holder.
		_MatchManager.curTurnId = _turnModel.nextId;
		if(currPlayerTurn !=null)
		{
			currPlayerTurn.PlayerUI.GetComponent<IngamePlayerController>().PlayerThingking(false);
			// The local player's played cards move from the actual hand objects. Another player's
			// cards are built from the string (null list) and animate from that player's hand
			// position.
			if(_turnModel.cards.Length>0)
			{
				_MatchManager.CheckCardPlaySound(_turnModel.cards,turnCount);
				if(_turnModel.currID == myPlayer.Uid)
				{
					List<GameObject> _listCardPlaying = currPlayerTurn.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>().GetListCardPlay(_turnModel.cards);
					CenterPlayingCard.GetComponent<CenterCardPlaying>().SetPlayingCard(_turnModel.cards, _listCardPlaying,currPlayerTurn.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.transform.position);
				}
				else
				{
					CenterPlayingCard.GetComponent<CenterCardPlaying>().SetPlayingCard(_turnModel.cards, null,currPlayerTurn.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.transform.position);
				}
			}
		}
		UserModel nextPlayerTurn = _MatchManager.GetPlayerByUid(_turnModel.nextId);
		if(nextPlayerTurn !=null)
		{
			nextPlayerTurn.PlayerUI.GetComponent<IngamePlayerController>().PlayerThingking(true);
			if(nextPlayerTurn.Uid == myPlayer.Uid)
			{
				// When the turn passes to this player, the hand size is checked against the
				// server's nextNumbCard.
				ChecklostCard(_turnModel.nextNumbCard);
			}
		}	
		// A pass plays the fold sound and sets bet status 5, unless the player has a sâm alert
		// status to keep.
		if(_turnModel.isGiveUp){
			MPSoundManager.getInstance ().PlaySound ("fold");
			if(currPlayerTurn !=null && !currPlayerTurn.SamAlert)
			{
				currPlayerTurn.PlayerUI.GetComponent<IngamePlayerController>().UpdateBetStatus(5);
			}
		}
		
		// A new round clears the centre pile, resets turnCount and removes every bet status except
		// SamAlert.
		if(_turnModel.isNewRound)
		{
			CenterPlayingCard.GetComponent<CenterCardPlaying>().ResetCardPlay();
			turnCount = 0;
			for(int i = 0; i < _MatchManager.ListPlayer.Count; i++)
			{
				if(!_MatchManager.ListPlayer[i].SamAlert)
				{
					_MatchManager.ListPlayer[i].PlayerUI.GetComponent<IngamePlayerController>().RemoveBetStatus();
				}
			}
		}
		else
		{
			turnCount++;		
		}
		
		// On a cut, the fighter shows +money and the player who was cut shows the negative. For
		// example, money 500 shows +500 and -500.
		if(_turnModel.isFight)
		{
			UserModel playerFight = _MatchManager.GetPlayerByUid(_turnModel.fighterID);
			UserModel playerBeFight = _MatchManager.GetPlayerByUid(_turnModel.beFightedId);
			if(playerFight!=null && playerBeFight!=null)
			{
				Debug.Log("Bị chặt + "+_turnModel.money +"player chat: " +playerFight.UserName +"  Player bi chat: "+playerBeFight.UserName);
				playerFight.PlayerUI.GetComponent<IngamePlayerController>().ShowMoney(_turnModel.money);
				playerBeFight.PlayerUI.GetComponent<IngamePlayerController>().ShowMoney(_turnModel.money * -1);
			}
		}
		
		checkMyturn();
	}
	
	private IEnumerator TienLenMatchEnd(TienLenMatchEndModel _endModel)
	{
		// The winner's last cards go to the centre the same way a turn's cards do in
		// TienLenMatchTurn.
		UserModel currPlayerTurn = _MatchManager.GetPlayerByUid((int)_endModel.uidWin);
		if(currPlayerTurn !=null)
		{
			currPlayerTurn.PlayerUI.GetComponent<IngamePlayerController>().PlayerThingking(false);
			if(_endModel.lastCards.Length>0)
			{
				if(_endModel.uidWin == myPlayer.Uid)
				{
					List<GameObject> _listCardPlaying = currPlayerTurn.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>().GetListCardPlay(_endModel.lastCards);
					CenterPlayingCard.GetComponent<CenterCardPlaying>().SetPlayingCard(_endModel.lastCards, _listCardPlaying,currPlayerTurn.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.transform.position);
				}
				else
				{
					CenterPlayingCard.GetComponent<CenterCardPlaying>().SetPlayingCard(_endModel.lastCards, null,currPlayerTurn.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.transform.position);
				}
			}
		}

		UserModel winPlayer = _MatchManager.GetPlayerByUid ((int)_endModel.uidWin);
		// Results for uids not found at the table are skipped. For the rest, cash and out-of-game
		// status are copied, SamAlert is cleared, and the local entries are mirrored into
		// myPlayer.
		for (int i = 0; i < _endModel.ListPlayerResult.Count; i++)
		{	
			EndResultModel _endResult	= _endModel.ListPlayerResult[i];
			
			UserModel _userModel = _MatchManager.GetPlayerByUid((int)_endResult.uid);
			if(_userModel ==null)
			{
				continue;
			}
			_userModel.IsOutGame = _endResult.outGame ;
			_userModel.Money=_endResult.cash;
			_userModel.SamAlert = false;
			_userModel.PlayerUI.GetComponent<IngamePlayerController>().PlayerThingking(false);
			if(_userModel.Uid == myPlayer.Uid)
			{
				myPlayer.Money = _userModel.Money;
				myPlayer.IsOutGame=_userModel.IsOutGame;
			}
			//Show animation coin
			if(_userModel.Uid!= _endModel.uidWin && winPlayer !=null)
			{
				ShowCoin (_userModel.PlayerUI.transform.root.gameObject,_userModel.PlayerUI, winPlayer.PlayerUI, new Vector3( 30,70, 0));
			}
			Debug.Log("cards: "+ _endResult.cards);
			// For the local player the sound depends on the sign of money, so 0 counts as a win.
			// Other players' hands are revealed when cards are listed, otherwise cleared.
			if(_endResult.uid == myPlayer.Uid)
			{
				//Win - Lose sound
				if(_endResult.money>=0) 
				{
					MPHelper.DebugLog("Winnnnnnnnn");
					MPSoundManager.getInstance ().PlaySound ("thangroi");
				}
				else{
					MPHelper.DebugLog("loseeeeeeeee");
					MPSoundManager.getInstance ().PlaySound ("thua");
				}
			}
			else if(_endResult.cards.Length>0)
			{
				_userModel.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>().DrawCardEndGame(_endResult.cards,CenterCard);
			}
			else
			{
				_userModel.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>().ClearOnHandCard();
			}
			
			_userModel.PlayerUI.GetComponent<IngamePlayerController>().PlayerChat(_endResult.note);
			_userModel.PlayerUI.GetComponent<IngamePlayerController>().EndgameStatus(_endResult.money);
			_userModel.PlayerUI.GetComponent<IngamePlayerController>().ShowMoney(_endResult.money);
		}
		
		// After the results, every seat becomes a non-ready observer and the play buttons are
		// hidden before the end and reset coroutines start.
		_MatchManager.IsPlaying = false;
		for(int i = 0; i<_MatchManager.ListPlayer.Count; i++)
		{
			UserModel _userData = _MatchManager.ListPlayer[i];
			_userData.IsObserve = true;
			_userData.Ready = false;
		}
		
		UpdateUI();
				
		BtnDanh.SetActive(false);
		BtnBoLuot.SetActive(false);
		BtnXepBai.SetActive(false);
		BtnBoChon.SetActive(false);
		
		StartCoroutine(UpdatePlayerEnd());
		
		StartCoroutine(ResetMatchUI());
		
		yield return true;
	}
	
	public void BoChonAction()
	{
		UserModel _myPlayer = _MatchManager.GetPlayerByUid(myPlayer.Uid);
		_myPlayer.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>().DeSelectListCardSelect();
	}
	
	public void ResortCardAction()
	{
		UserModel _myPlayer = _MatchManager.GetPlayerByUid(myPlayer.Uid);
		_myPlayer.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>().ResortListCardPlayer();
	}
	
	private void ChecklostCard(int numCardOnHand)
	{
		// Zero or a negative count skips the check.
		if(numCardOnHand <= 0 ) return;
		
		UserModel _userData = _MatchManager.GetPlayerByUid(myPlayer.Uid);
		
		int numbCurrCard = _userData.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>().ListCard.Count;
		
		// A mismatch, for example 7 cards reported by the server against 8 in the view, asks the
		// server for the hand and hides Start and Ready while waiting.
		if(numbCurrCard != numCardOnHand)
		{
			showProgressLoading("Đang tải dữ liệu...");
			UDPConnection.getInstance().sendRequest(RequestDataModel.GetOnHandCardPlayer(_MatchManager.Match_id));
			
			BtnStart.SetActive(false);
			BtnReady.SetActive(false);
		}
	}
	
	private void RedrawLostCard(TienLenTurnModel _turnModel)
	{
		UserModel _userData = _MatchManager.GetPlayerByUid(myPlayer.Uid);
		
		int numbCurrCard = _userData.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>().ListCard.Count;
		
		UpdateMyPlayerStatus();
		
		// Splits the "#"-separated hand and drops empty entries, so "x#y#z#" yields 3 cards.
		string[] splitter = new string[] { "#" };
		string[] cardArray = _turnModel.cards.Split(splitter, StringSplitOptions.RemoveEmptyEntries);
		
		// If the view holds fewer cards than the server sent, the hand is cleared and dealt again.
		// Otherwise the existing cards are reconciled through CheckTlmnCard.
		if(numbCurrCard<cardArray.Length )
		{
			_userData.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>().ClearOnHandCard();
			_userData.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>().DrawCard(CenterCard,_turnModel.cards);
		}
		else{
			_userData.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>().CheckTlmnCard(cardArray);
		}
	}
}
