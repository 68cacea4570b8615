/*
 * Drives the client-side view of a Xóc Đĩa table: it turns server responses into pot, chip, dealer
 * and history UI, and turns button presses into UDP requests. pasterDataResponse is the entry
 * point, keyed by the message type in "0" and the status in "9". Heavier parsing runs inside
 * Task.Run, and every Unity object change is queued on UnityMainThreadDispatcher, so queued steps
 * run in the order they were enqueued. XocdiaComponent on the match manager holds the shared
 * state: MatchStatus, DealerId, LastdealerID and PotBuy. isDealer decides whether the local player
 * sees dealer controls or chip buttons.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BeardedManStudios.Threading;
using UnityEngine;
using UnityEngine.UI;

public class PlayXocDiaViewController : BaseGamePlayController<IngamePlayerController>
{
	/// <summary>
	/// Seat shown when a real player is the dealer; updateMatchDealer moves that player's PlayerUI
	/// onto this object.
	/// </summary>
	[SerializeField]private GameObject PlayerDealer;
	/// <summary>
	/// Seat shown when DealerId is 0, meaning no player holds the dealer role.
	/// </summary>
	[SerializeField] public GameObject BotDealer;
	/// <summary>
	/// Pot views read by three different index schemes: by each PotBetController's PotId in
	/// updatePotBet, by piece - 1 in userBet, and by position in the match-end result, where index
	/// 0 wins on an even sum and index 1 on an odd sum.
	/// </summary>
	[SerializeField]private GameObject[] ListPotUI;
	[SerializeField]private GameObject[] ListBtnDatCuoc;
	/// <summary>
	/// Template for dealer speech bubbles; ShowDealderText clones it for each message.
	/// </summary>
	[SerializeField]private GameObject DealerText;
	[SerializeField]private GameObject ChipViews;
	[SerializeField]private GameObject BatDiaView;
	[SerializeField]private GameObject CounterTime;
	[SerializeField]private GameObject DealerActionUI;
	[SerializeField]private GameObject BtnsCuocUI;
	[SerializeField]private GameObject PopupSellPot;
	
	/// <summary>
	/// True only while the local player is the dealer. updateMatchDealer and the type 78 handler
	/// set it, and it hides chip betting in favour of DealerActionUI.
	/// </summary>
	[SerializeField] bool isDealer;
	
	[SerializeField]private GameObject HistoryList;
	[SerializeField]private GameObject ItemHistoryXD;
	
	/// <summary>
	/// Prefab cloned once per bet to animate a chip flying into a pot.
	/// </summary>
	[SerializeField]private GameObject _ChipMove;
	
	[SerializeField] private Scrollbar historyBar;

	/// <summary>
	/// Starts the coroutine that applies the room's state once the base class reports loading
	/// finished.
	/// </summary>
	protected override void Start () {
		base.Start();
		StartCoroutine(LoadUIStartGame());
	}

	protected override void Update ()
	{
		base.Update();
	}

	/// <summary>
	/// Polls each frame until isFinishLoad is set, then applies pot totals, chip values, status and
	/// dealer from the match manager. Responses held in listRespone during loading are replayed on
	/// the main thread and the list is cleared, so they are handled only once.
	/// </summary>
	IEnumerator LoadUIStartGame()
	{
		while (!isFinishLoad)
		{
			yield return false;
		}
		
		if (_MatchManager.XocdiaComponent != null) {
			Debug.Log ("===========XocdiaComponent not null");
			updatePotBet ();
		}
		ChipViews.GetComponent<ChipController>().setChipMoney(_MatchManager.MinBet);
		UpdateMatchStatus();						
		updateMatchDealer();
		//handler delay respone
		if (listRespone.Count > 0) {
			Debug.Log ("listRespone :"+listRespone.Count);
			foreach (var respone in listRespone) {
				UnityMainThreadDispatcher.Instance ().Enqueue (() => {
					pasterDataResponse (respone);
				});
			}
			listRespone.Clear ();
		}
	}
	
	/// <summary>
	/// Copies the total and own-player amounts from XocdiaComponent.ListPot into every pot view,
	/// looking each pot up by its PotId.
	/// </summary>
	private void updatePotBet()
	{
		for (int i = 0; i < ListPotUI.Length; i++)
		{
			GameObject PotUI = ListPotUI[i];
			PotBetController _item = PotUI.GetComponent<PotBetController>();
			PotModel PotData = _MatchManager.XocdiaComponent.ListPot[_item.PotId];
			_item.SyncMoney(PotData.PotTotalBet, PotData.PotPlayerBet);
		}
	}

	/// <summary>
	/// Only MatchStatus 2 enables the bet buttons. Every other status locks them and tells the
	/// player to wait for the dealer.
	/// </summary>
	public void UpdateMatchStatus()
	{
		if (_MatchManager.XocdiaComponent.MatchStatus == 2)
		{
			//active button 
			for (int i = 0; i < ListBtnDatCuoc.Length; i++)
			{
				GameObject btn = ListBtnDatCuoc[i];
				btn.GetComponent<Button>().interactable = true;
			}
			ShowDealderText("Mời chọn cửa để đặt");
		}
		else
		{
			//disable button 
			for (int i = 0; i < ListBtnDatCuoc.Length; i++)
			{
				GameObject btn = ListBtnDatCuoc[i];
				btn.GetComponent<Button>().interactable = false;
			}
			ShowDealderText("Chờ nhà cái bắt đầu.");
		}
	}

	[ContextMenu("ShowDealerText")]
	void ShowDealderText(string msg)
	{
		if(msg.Length == 0)
		{
			msg = "test text";
		}
		GameObject obj = Instantiate(DealerText, DealerText.transform.position, Quaternion.identity);
		obj.SetActive(true);
		obj.GetComponent<ChatBubbleController>().ShowChatMsg(msg);
		obj.transform.SetParent(DealerText.transform.parent);
	}

	/// <summary>
	/// Chip ids 1 to 4 map to 1, 3, 10 and 30 times MinBet. With MinBet 1000, chip 3 gives 10000.
	/// Any other id gives 0.
	/// </summary>
	private long getMoneyBetWithChip(int chip)
	{
		switch (chip)
		{
			case 1:
				return _MatchManager.MinBet * 1;
			case 2:
				return _MatchManager.MinBet * 3;
			case 3:
				return _MatchManager.MinBet * 10;
			case 4:
				return _MatchManager.MinBet * 30;
		}
		return 0;
	}
	
	/// <summary>
	/// Dat cua action
	/// </summary>
	/// <param name="pot"></param>
	public void DatCuaAction(int pot)
	{
		// Ignored outside the betting phase (status 2), and for the dealer, who never bets.
		if (_MatchManager.XocdiaComponent.MatchStatus != 2 || isDealer)
		{
			return;
		}

		// Packs chip and pot into one code as (chip - 1) * 6 + (pot - 1). Chip 2 on pot 3 gives 6
		// + 2 = 8. PasterDataMatch_turn reverses this, and with chips 1 to 4 and pots 1 to 6 the
		// code stays within 0 to 23, below the 50 and 60 used for cancel and double.
		int _betModel = (ChipController.CurrentChip - 1) * 6 + pot - 1;
		UDPConnection.getInstance().sendRequest(RequestDataModel.XocDiaBetAction(_MatchManager.Match_id, _betModel));
	}

	/// <summary>
	/// Huy cua dat cuoc
	/// </summary>
	public void CancelBetAction()
	{
		// Code 50 is the cancel-all-bets request, matched by action 1 in PasterDataMatch_turn.
		UDPConnection.getInstance().sendRequest(RequestDataModel.XocDiaBetAction(_MatchManager.Match_id, 50));
	}

	/// <summary>
	///  x2 bet
	/// </summary>
	public void DoubleBetAction()
	{
		// Code 60 asks to repeat the player's bets, matched by action 2 in PasterDataMatch_turn.
		UDPConnection.getInstance().sendRequest(RequestDataModel.XocDiaBetAction(_MatchManager.Match_id, 60));
	}

	/// <summary>
	/// Trigger user bet
	/// </summary>
	/// <param name="uid"></param> user id
	/// <param name="chip"></param> chip id
	/// <param name="piece"></param> chip piece
	private void userBet(int uid, int piece, int chip)
	{
		//updata ui
		GameObject PotUI = ListPotUI[piece - 1];
		// The chip is parented to the pot's BetArea and recorded in ListChips, so later reset,
		// cancel and result calls on PotBetController can reach it.
		Vector3 _potPos = PotUI.GetComponent<PotBetController>().GetRandomChipPos();
		GameObject _chipMove = Instantiate(_ChipMove);
		PotUI.GetComponent<PotBetController>().ListChips.Add(_chipMove);
		_chipMove.transform.SetParent(PotUI.GetComponent<PotBetController>().BetArea.transform);
		_chipMove.transform.localPosition = new Vector3(0,0,0);
		_chipMove.GetComponent<ChipMoveController>().setChipImage(chip, getMoneyBetWithChip(chip));
		//ui move
		Vector3 _startPos;
		UserModel _user = _MatchManager.GetPlayerByUid(uid);
		// The bettor's balance is lowered locally and floored at 0, and the match-end message
		// later overwrites it with the server's cash value.
		_user.Money -= getMoneyBetWithChip(chip);
		if (_user.Money < 0)
			_user.Money = 0;
		_user.PlayerUI.GetComponent<PlayerController>().UpdateMoneyPlayer(_user);

		// The local player's chip flies from the chosen chip button, and the amount is counted
		// both in the pot total and as the player's own bet. Other players' chips fly from their
		// seat and add only to the total.
		if (uid == myPlayer.Uid)
		{
			GameObject _Chip = ChipViews.GetComponent<ChipController>().getChipWihId(chip);
			_startPos = _Chip.transform.position;
			_chipMove.GetComponent<ChipMoveController>().moveChipFromPointToPoint(_startPos, _potPos, uid);
			PotUI.GetComponent<PotBetController>().UpdateBetMoney(getMoneyBetWithChip(chip),getMoneyBetWithChip(chip));
		}
		else
		{
			_startPos = _user.PlayerUI.transform.position;
			_chipMove.GetComponent<ChipMoveController>().moveChipFromPointToPoint(_startPos, _potPos, uid);
			PotUI.GetComponent<PotBetController>().UpdateBetMoney(getMoneyBetWithChip(chip),0);
		}
	}

	/// <summary>
	/// Has each pot view return this player's chips. The amounts are handled inside
	/// PotBetController.
	/// </summary>
	private void UserCancelBet(int uid)
	{
		UserModel _user = _MatchManager.GetPlayerByUid(uid);
		//return all chip
		for (int i = 0; i < ListPotUI.Length; i++) {
			GameObject PotUI = ListPotUI[i];
			PotUI.GetComponent<PotBetController> ().userCancelBet (_user);
		}
	}

	/// <summary>
	/// Has each pot view double this player's chips, matching the code 60 request.
	/// </summary>
	private void UserDoubleBet(int uid)
	{
		UserModel _user = _MatchManager.GetPlayerByUid(uid);
		for (int i = 0; i < ListPotUI.Length; i++) {
			GameObject PotUI = ListPotUI[i];
			PotUI.GetComponent<PotBetController> ().userDoubleBet (_user);
		}
	}
	
	//user bet
	private void PasterDataMatch_turn(IDictionary response)
	{
		int action = 0;
		int currID = 0;
		int chip = 0;
		int piece = 0;

		// A bet message carries "a" as "uid#code". Code 50 cancels, 60 doubles, and anything else
		// is decoded as piece = code % 6 + 1 and chip = code / 6 + 1, so code 8 gives pot 3 with
		// chip 2. Without "a", the action number comes from "1" instead.
		object _actionValue = response["a"];
		if (_actionValue != null) {
			string bettRespon = response ["a"].ToString ();
			string[] arrBett = bettRespon.Split (new string[] { "#" }, StringSplitOptions.RemoveEmptyEntries);
			if (arrBett.Length == 2) {
				currID = Int32.Parse (arrBett [0]);
				int _bett = short.Parse (arrBett [1]);
				if (_bett == 50) {
					//cancel bet action
					action = 1;
				} else if (_bett == 60) {
					//double bet action
					action = 2;
				} else {
					piece = (_bett % 6) + 1;
					chip = (_bett / 6) + 1;
				}
			}
		} else {
			action = short.Parse(response["1"].ToString());
		}
		// Parsing ran outside the Unity thread, so all UI changes are queued to the main thread
		// here.
		UnityMainThreadDispatcher.Instance().Enqueue(() => {
			switch (action)
			{
				//bettng
				case 0:
					userBet(currID, piece,chip);
					break;
				//cancel bet 
				case 1:
					UserCancelBet(currID);
					break;
				//double bet
				case 2:
					UserDoubleBet(currID);
					break;
				//end turn
				case 3:
					// With no player dealer, betting closes right away: pot totals are synced from
					// this response and a 5 second countdown runs. With a player dealer, status
					// moves to 4 and the dealer gets the action panel for 10 seconds.
					if(_MatchManager.XocdiaComponent.DealerId == 0) {
						ShowDealderText("Kết thúc đặt cược, chờ mở bát.");
						_MatchManager.XocdiaComponent.pasterDataSyncBetMoney(response);
					    updatePotBet();
						CounterTime.GetComponent<CounterLabel>().CounterToGameStart(5);
					}else{
						_MatchManager.XocdiaComponent.MatchStatus = 4;
						ShowNotificatonOnGame("Kết thúc đặt cược, chờ nhà cái thực hiện hành động.");
						if (isDealer)
						{
							DealerActionUI.SetActive(true);
							DealerActionUI.GetComponent<XocDiaDealerController>().UpdateUIMatchEnd(false);
							ChipViews.SetActive(false);
						}
						else
						{
							DealerActionUI.SetActive(false);
							ChipViews.SetActive(true);
						}
						CounterTime.GetComponent<CounterLabel>().CounterToGameStart(10);
					}
					break;
				//buy pot anction for player
				case 5:
				// Actions 5 and 6 both end the pot sale: status moves to 5 and any open buy-pot
				// dialog is closed.
				case 6:
					_MatchManager.XocdiaComponent.MatchStatus = 5;
					ShowDealderText("Kết thúc đặt cược, chờ mở bát.");
					CounterTime.GetComponent<CounterLabel>().CounterToGameStart(5);
					if (PopupSellPot.activeSelf)
					{
						PopupSellPot.SetActive(false);
					}
					break;
			}
		});
	}

	private void updateMatchDealer()
	{
		Debug.Log("updateMatchDealer  " + _MatchManager.XocdiaComponent.LastdealerID);
		// A positive DealerId means a player is dealer. Otherwise the bot dealer is shown, and a
		// previous dealer stored in LastdealerID is first given a normal seat back.
		if (_MatchManager.XocdiaComponent.DealerId > 0)
		{
			if (_MatchManager.XocdiaComponent.DealerId == myPlayer.Uid)
			{
				isDealer = true;
			}
			else
			{
				isDealer = false;
			}

			UserModel DealerUser = _MatchManager.GetPlayerByUid(_MatchManager.XocdiaComponent.DealerId);
			// The dealer's old seat is cleared before PlayerUI is switched to PlayerDealer further
			// down.
			DealerUser.PlayerUI.GetComponent<PlayerController>().ShowPlayerData(false);
			if (isDealer)
			{
				DealerUser.PlayerUI.SetActive(false);
				DealerActionUI.SetActive(true);
				DealerActionUI.GetComponent<XocDiaDealerController>().UpdateUIMatchEnd(true);
				ChipViews.SetActive(false);

				// The dealer panel depends on phase: status 1 shows the match-end panel, status 4
				// the post-betting panel, and anything else the sell/cover actions.
				if (_MatchManager.XocdiaComponent != null && _MatchManager.XocdiaComponent.MatchStatus == 1)
				{
					DealerActionUI.GetComponent<XocDiaDealerController>().UpdateUIMatchEnd(true);
				} else if (_MatchManager.XocdiaComponent != null && _MatchManager.XocdiaComponent.MatchStatus == 4)
				{
					DealerActionUI.GetComponent<XocDiaDealerController>().UpdateUIMatchEnd(false);
				} else if (_MatchManager.XocdiaComponent != null && _MatchManager.XocdiaComponent.MatchStatus == 5)
				{
					DealerActionUI.GetComponent<XocDiaDealerController>().UpdateUIAction();
				} else
				{
					DealerActionUI.GetComponent<XocDiaDealerController>().UpdateUIAction();
				}
			}
			else
			{
				DealerActionUI.SetActive(false);
				ChipViews.SetActive(true);
			}
			BotDealer.SetActive(false);
            PlayerDealer.SetActive(true);
			// From here on, money and animation updates for the dealer go to the PlayerDealer
			// seat.
			DealerUser.PlayerUI = PlayerDealer;
			DealerUser.PlayerUI.GetComponent<PlayerController>().UpdateData(DealerUser);
			DealerUser.PlayerUI.SetActive(true);
			PlayerDealer.GetComponent<PlayerController>().UserUI.SetActive(true);
		}
		else
		{
			//show dealer
			if (_MatchManager.XocdiaComponent.LastdealerID > 0)
			{
			   //show last dealer 
			   UserModel DealerUser = _MatchManager.GetPlayerByUid(_MatchManager.XocdiaComponent.LastdealerID);
			   if (DealerUser.Uid == myPlayer.Uid)
			   {
				   // If the local player was the last dealer and is marked as leaving, the view
				   // returns to the room list instead of reseating them.
				   if (DealerUser.IsOutGame)
				   {
					   goToScecen("RoomScene");
					   return;
				   }
				   
				   // The local player always takes seat 0; any other former dealer takes the first
				   // empty slot.
				   DealerUser.PlayerUI = ListPlayerUI[0];
				   DealerUser.PlayerUI.SetActive(true);
				   DealerUser.PlayerUI.GetComponent<PlayerController>().UpdateData(DealerUser);
				   DealerUser.PlayerUI.GetComponent<PlayerController>().ShowPlayerData(true);
			   }
			   else
			   {
				   GameObject _PlayerUI = getEmtySlotOnTable();
				   _PlayerUI.SetActive(true);
                   _PlayerUI.GetComponent<IngamePlayerController>().UpdateData(DealerUser);
				   DealerUser.PlayerUI = _PlayerUI;
				   DealerUser.PlayerUI.GetComponent<PlayerController>().ShowPlayerData(true);
			   }
			   // Cleared so the former dealer is reseated only once.
			   _MatchManager.XocdiaComponent.LastdealerID = 0;
			}
			isDealer = false;
			
			BotDealer.SetActive(true);
			PlayerDealer.SetActive(false);
			DealerActionUI.SetActive(false);
			ChipViews.SetActive(true);
		}
	}

	/// <summary>
	/// Action 1 covers all pots ("Cân hết"), 2 sells the even pot, 3 sells the odd pot, and -1
	/// gives up the dealer role. In the sell requests, 2 means even and 1 means odd, matching the
	/// PotBuy check in the type 79 handler.
	/// </summary>
	public void DealerAction(int _action)
	{
		switch (_action)
		{
			case 1:
				showProgressLoadingIngame("Cân hết ...");
				UDPConnection.getInstance().sendRequest(RequestDataModel.DealerAction(_MatchManager.Match_id, 1, 1));
				break;
			case 2:
				showProgressLoadingIngame("Bán chẵn ...");
				UDPConnection.getInstance().sendRequest(RequestDataModel.DealerSellPot(_MatchManager.Match_id, 2, 1));
				break;
			case 3:
				showProgressLoadingIngame("Bán lẻ ...");
				UDPConnection.getInstance().sendRequest(RequestDataModel.DealerSellPot(_MatchManager.Match_id, 1, 1));
				break;
			case -1:
				showProgressLoadingIngame("Bỏ cái ...");
				UDPConnection.getInstance().sendRequest(RequestDataModel.CallBossAction(_MatchManager.Match_id, true));
				break;
		}
		
	}

	/// <summary>
	/// Key "9" is the status and "0" is the message type. With no status, the base class handles
	/// the message alone.
	/// </summary>
	public override void pasterDataResponse(IDictionary response)
	{
		//return if no have stt;
		
		if(response["9"] == null){
			base.pasterDataResponse (response);
			return;
		}
		
		string mmtype = response ["0"].ToString ();
		int stt = Convert.ToInt32(response["9"].ToString());
		// For type 4 (bets), a zero status is a rejected request: loading is hidden and any server
		// text in "2" is shown. Other types go to the base class first, and then any zero status
		// stops here.
		if ((int.Parse(mmtype) == 4)) {
			if(stt == 0){
				UnityMainThreadDispatcher.Instance().Enqueue(() => {
					hideProgressLoading();
					if (response["2"] != null && response["2"].ToString().Length > 0){
						ShowNotificatonOnGame(response ["2"].ToString ());
					}
				});
				return;
			}
		} else {
			base.pasterDataResponse (response);
		}
		
		if(stt == 0)
		{
			return;
		}

		switch (int.Parse (mmtype)) {
			// New round: pots and seats are reset, the round number is read from "a", status
			// becomes 2, buttons are enabled, the bowl animation plays and a 20 second betting
			// countdown starts.
			case 3://match start
				UnityMainThreadDispatcher.Instance().Enqueue(() => {
					//reset pot and bet
					for (int i = 0; i < ListPotUI.Length; i++)
					{
						GameObject PotUI = ListPotUI[i];
						PotUI.GetComponent<PotBetController>().resetUI();
					}
					//
					for (int i = 0; i < _MatchManager.ListPlayer.Count; i++)
					{
						UserModel _player = _MatchManager.ListPlayer[i];
						if (_player != null)
						{
							_player.PlayerUI.GetComponent<IngamePlayerController>().ResetUI();
						}
					}

					_MatchManager.MatchNumb = short.Parse(response["a"].ToString());
					_MatchManager.XocdiaComponent.MatchStatus = 2;
					ShowDealderText("Mời chọn cửa để đặt");
					for (int i = 0; i < ListBtnDatCuoc.Length; i++)
						{
							GameObject btn = ListBtnDatCuoc[i];
							btn.GetComponent<Button>().interactable = true;
						}

					BatDiaView.GetComponent<XocDiaController>().startAnimation();
					CounterTime.GetComponent<CounterLabel>().CounterToGameStart(20);
					if (isDealer)
						{
							DealerActionUI.SetActive(true);
							DealerActionUI.GetComponent<XocDiaDealerController>().UpdateUIMatchEnd(true);
							// During betting the dealer sees the panel but cannot quit until the
							// round moves on.
							DealerActionUI.GetComponent<XocDiaDealerController>().BtnBoCai.interactable = false;
							ChipViews.SetActive(false);
						}
						else
						{
							DealerActionUI.SetActive(false);
							ChipViews.SetActive(true);
						}
						
						updateMatchDetail();
				});
				break;
			case 4://user bet
				
				Task.Run(() => {
					PasterDataMatch_turn(response);
				}, 0);
				
				break;
			case 5://match end
				
				// Status is set to 1 at once, before parsing, so bet presses are refused while the
				// result is still being handled.
				_MatchManager.XocdiaComponent.MatchStatus = 1;
				Task.Run(() => {
					string result = response ["d"].ToString ();
					// The result in "d" is "#"-separated numbers that are added up. An even sum
					// wins pot 0 and an odd sum wins pot 1, and the sum also picks a second pot:
					// 0→2, 1→4, 3→5, 4→3, while 2 repeats pot 0. Any sum outside 0 to 4 leaves
					// both at -1, so no pot is marked winning.
					string[] arrayResult = result.Split (new string[] { "#" }, StringSplitOptions.RemoveEmptyEntries);
					int sum = 0;
					for (int i = 0; i < arrayResult.Length; i++) {
						sum = sum + short.Parse (arrayResult [i]);
					}

					var _winPot = -1;
					var _winPot2 = -1;
					switch (sum) {
						case 0:
							_winPot = 0;
							_winPot2 = 2;
							break;
						case 1:
							_winPot = 1;
							_winPot2 = 4;
							break;
						case 2:
							_winPot = 0;
							_winPot2 = 0;
							break;
						case 3:
							_winPot = 1;
							_winPot2 = 5;
							break;
						case 4:
							_winPot = 0;
							_winPot2 = 3;
							break;
					}

					// Steps for this result are queued in a fixed order: bowl and pots, then the
					// dealer's winnings, then each player's money, then the next-round and
					// dealer-change step.
					UnityMainThreadDispatcher.Instance().Enqueue(() => {
						ShowDealderText("Nhà cái mở bát.");
						//show bat
						BatDiaView.GetComponent<XocDiaController> ().ShowResultMatch (result);
						//show result on pot
						if (_MatchManager.XocdiaComponent.DealerId > 0) {
							for (int i = 0; i < ListPotUI.Length; i++) {
								if (i == _winPot || i == _winPot2) {
									ListPotUI [i].GetComponent<PotBetController> ().showResultMatch (true, PlayerDealer);
								} else {
									ListPotUI [i].GetComponent<PotBetController> ().showResultMatch (false, PlayerDealer);
								}
							}
						} else {
							for (int i = 0; i < ListPotUI.Length; i++) {
								if (i == _winPot || i == _winPot2) {
									ListPotUI [i].GetComponent<PotBetController> ().showResultMatch (true, BotDealer);
								} else {
									ListPotUI [i].GetComponent<PotBetController> ().showResultMatch (false, BotDealer);
								}
							}
						}
						//update log 
						StartCoroutine(UpdateHistoryMatch (sum));
					});

					//show dealer effect
					var _dealerWinMoney = long.Parse (response ["f"].ToString ());
					UnityMainThreadDispatcher.Instance().Enqueue(() => {
						if (_MatchManager.XocdiaComponent.DealerId > 0) {
							StartCoroutine (ShowWinMoney (_dealerWinMoney, PlayerDealer, 0.5f));
						} else {
							StartCoroutine (ShowWinMoney (_dealerWinMoney, BotDealer, 0.5f));
						}
					});
					
					//show player end money effect
					var _lsUserEnds = (IList)response ["c"];
					for (int i = 0; i < _lsUserEnds.Count; i++) {
						var _endUserData = new XocDiaEndModel();
						// Each entry in "c" is parsed into its own model, so every queued lambda
						// keeps its own player's data.
						_endUserData.PasterDataMatchEnd ((IDictionary)_lsUserEnds [i]);
						
						UnityMainThreadDispatcher.Instance().Enqueue(() => {
							UserModel _user = _MatchManager.GetPlayerByUid (_endUserData.Uid);
							//update money 
							_user.Money = _endUserData.Cash;
							_user.IsOutGame = _endUserData.OutGame;
							if (_endUserData.Uid == myPlayer.Uid) {
								myPlayer.Money = _user.Money;
							}
							_user.PlayerUI.GetComponent<PlayerController>().UpdateMoneyPlayer(_user);
							// The dealer and players who broke even get no win/loss label, but
							// every listed player gets the end-money animation.
							if (_user.Uid != _MatchManager.XocdiaComponent.DealerId && _endUserData.WinMoney != 0)
							_user.PlayerUI.GetComponent<PlayerController> ().EndgameStatus (_endUserData.WinMoney);
							
							_user.PlayerUI.GetComponent<PlayerController> ().showEndMoneyAnitmtion (_endUserData);
						});
					}
				
				//show the begin of match Button

				UnityMainThreadDispatcher.Instance().Enqueue(() => {
					if (isDealer) {
						DealerActionUI.SetActive (true);
						DealerActionUI.GetComponent<XocDiaDealerController> ().UpdateUIMatchEnd (true);
					} else {
						DealerActionUI.SetActive (false);
					}

					// Key "e" names the next dealer. On a change, the old one goes into
					// LastdealerID so updateMatchDealer can reseat them.
					var _dealerID = int.Parse (response ["e"].ToString ());
					if (_dealerID != _MatchManager.XocdiaComponent.DealerId) {
						_MatchManager.XocdiaComponent.LastdealerID = _MatchManager.XocdiaComponent.DealerId;
						_MatchManager.XocdiaComponent.DealerId = _dealerID;
						updateMatchDealer ();
					}
					

					//show player end match
					StartCoroutine(ResetMatchUI());
					StartCoroutine (UpdatePlayerEnd ());
					
				});
				}, 0);
				break;
			
			//action
			case 78:
			// Dealer change: "a" is the new dealer, "b" == 1 means the dealer quit, "3" is the
			// previous dealer and "c" == 1 marks that they are leaving the table.
			Task.Run(() => {
				var _dealerId = int.Parse (response ["a"].ToString ());
				var bossQuit = (short.Parse (response ["b"].ToString ()) == 1);
				var _LastDealrId = int.Parse (response ["3"].ToString ());

				UnityMainThreadDispatcher.Instance().Enqueue(() => {
				if (!bossQuit){
				_MatchManager.XocdiaComponent.DealerId = _dealerId; 
				if (_dealerId == myPlayer.Uid) {
					isDealer = true;
				} else {
					isDealer = false;
				}
				} else {
						// When the dealer quits, the table falls back to the bot dealer, and the
						// previous dealer is reseated by the updateMatchDealer call below.
						_MatchManager.XocdiaComponent.DealerId = 0;
						_MatchManager.XocdiaComponent.LastdealerID = _LastDealrId;
						//show last dealer
						UserModel DealerUser = _MatchManager.GetPlayerByUid(_LastDealrId);
						DealerUser.IsOutGame = (short.Parse (response ["c"].ToString()) == 1);
				}
							
							if (response ["2"] != null) {
								ShowNotificatonOnGame (response ["2"].ToString ());
							}
							updateMatchDealer ();
						});
			}, 0);
			break;

			//buy pot action
			case 79:
			// Pot sale: "a" is the pot (2 even, otherwise odd), "6" its price, and "1" the step,
			// where 1 is an offer and 2 a completed purchase. PotBuy is stored before the price
			// check, so BuyPotAction uses this pot even when no dialog is shown.
			Task.Run(() => {
				var _notication = response["2"].ToString();
				var _moneyPotValue = long.Parse(response["6"].ToString());
				int _potBuy = short.Parse (response ["a"].ToString ());
				//1 - request pot
				//2 - response 
				int _Action = short.Parse (response ["1"].ToString ());
				_MatchManager.XocdiaComponent.PotBuy = _potBuy;
				// A zero or negative price ends the handling with no UI change.
				if (_moneyPotValue <= 0)
				{
					return;
				}
				UnityMainThreadDispatcher.Instance().Enqueue(() => {
					switch (_Action)
					{
						case 1:
							//sell pot to player
							// active dialog question
							if (!isDealer)
							{
								PopupSellPot.SetActive(true);
								var dialog = PopupSellPot.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>(); 
								dialog.showDialog(true);
								if (_potBuy == 2)
								{
									dialog.contentText.text = "Nhà cái bán cửa chẵn " + MPHelper.FormatMoney(_moneyPotValue) + " " + appConfig.gameConFig.Currency;
								}
								else
								{
									dialog.contentText.text = "Nhà cái bán cửa lẻ " + MPHelper.FormatMoney(_moneyPotValue) + " " + appConfig.gameConFig.Currency;
								}
							}
							else
							{
								ShowNotificatonOnGame(_notication);
								DealerActionUI.GetComponent<XocDiaDealerController>().UpdateUIAction();
							}
							break;
						
						
						case 2:
							//update notication
							var _playerBuyId = int.Parse (response ["3"].ToString ());
							UserModel _playerBuy = _MatchManager.GetPlayerByUid (_playerBuyId);
							if (PopupSellPot.activeSelf)
							{
								PopupSellPot.SetActive(false);
							}
							// The purchase notice is shown only if the buyer is found at this
							// table.
							if (_playerBuy != null)
							{
								ShowNotificatonOnGame(_notication);
							}
							break;
					}
				});
			}, 0);
			break;

			case 81://dealer action result
			// Dealer action result: action 1 (cover all) only refreshes the dealer panel. Action 2
			// (a pot sold) removes the dealer's chips from the sold pot, with type 1 using pot
			// view 1 and other types pot view 0, then applies the money values sent for each
			// listed player.
			Task.Run(() => {
				var _actionModel = new XocDiaActionModel();
				_actionModel.PasterDataDealerAction(response);
				UnityMainThreadDispatcher.Instance().Enqueue(() => {
					if (PopupSellPot.activeSelf)
					{
						PopupSellPot.SetActive(false);
					}
				switch (_actionModel.Action)
				{
					case 1://cân hết
						DealerActionUI.GetComponent<XocDiaDealerController>().UpdateUIAction();
						break;
					case 2://bán chẵn, lẻ
						if (_actionModel.Type == 1)
						{
							var _potUI = ListPotUI[1];
							StartCoroutine(_potUI.GetComponent<PotBetController>().DealerLoseChipAnimation(null));
						}
						else
						{
							var _potUI = ListPotUI[0];
							StartCoroutine(_potUI.GetComponent<PotBetController>().DealerLoseChipAnimation(null));
						}
						
						//show user money
						for (int i = 0; i < _actionModel.table_values.Count; i++)
						{
							var _moneyUpdate = _actionModel.table_values [i];
							var _user = _MatchManager.GetPlayerByUid (_moneyUpdate.Uid);
							if (_user != null)
							{
								_user.Money = _moneyUpdate.Money;
								_user.PlayerUI.GetComponent<PlayerController>().UpdateMoneyPlayer(_user);
							}
						}
						DealerActionUI.GetComponent<XocDiaDealerController>().UpdateUIAction();
						break;
				}
				// update count
				CounterTime.GetComponent<CounterLabel>().CounterToGameStart(5);
				ShowDealderText(_actionModel.msg);
				});
				
			}, 0);
			break;		
		 case 6://dealer exit
			 // Leave notice: "3" is the table owner and "z" a status. A status of 0 while a player
			 // is dealer switches the table back to the bot dealer. Nothing happens on the owner's
			 // own client.
			 var MasterId = int.Parse (response ["3"].ToString ());
			 //status to master
			 if (MasterId == myPlayer.Uid) {
				 return;
			 }
			 UnityMainThreadDispatcher.Instance().Enqueue(() => {
				 if (response["z"] == null) {
					 return;
				 }
				 int _status = int.Parse(response["z"].ToString());
				 if (_status == 0 && _MatchManager.XocdiaComponent.DealerId > 0) {
				 _MatchManager.XocdiaComponent.DealerId = 0;
				 ShowNotificatonOnGame("Nhà cái đã thoát khỏi bàn chơi.");
					 _MatchManager.XocdiaComponent.LastdealerID = 0;
				 updateMatchDealer();
				 }
			 });
			 break;
				}
			}

			/// <summary>
			/// Asks to become dealer. The same request with true is how the dealer quits in
			/// DealerAction.
			/// </summary>
			public void CallBossAction()
			{
				showProgressLoadingIngame ("Xin cái...");
				UDPConnection.getInstance ().sendRequest (RequestDataModel.CallBossAction (_MatchManager.Match_id, false));
			}

			/// <summary>
			/// Buys the pot held in PotBuy from the latest type 79 message. The type argument is
			/// not sent.
			/// </summary>
			public void BuyPotAction(int type)
			{
				showProgressLoadingIngame("Mua cửa...");
				UDPConnection.getInstance().sendRequest(RequestDataModel.PlayerBuyPot(_MatchManager.Match_id, _MatchManager.XocdiaComponent.PotBuy, 2));
			}

			/// <summary>
			/// Update Match end 
			/// </summary>
			/// <returns></returns>

			IEnumerator UpdatePlayerEnd()
			{
				// Waits 1 second for the end-of-round animations. A leaving local player is sent
				// to the room list, other leaving players are removed from the table, and if the
				// local player stays, pots and bowl are reset after 3 more seconds.
				yield return new WaitForSeconds (1f);
				//player leave

				var isOut = false;
				for (int i = 0; i < _MatchManager.ListPlayer.Count; i++)
				{
					UserModel _user = _MatchManager.ListPlayer[i];
					if (_user.IsOutGame)
					{
						if (_user.Uid == myPlayer.Uid)
						{
							myPlayer.IsOutGame = true;
							goToScecen("RoomScene");
							isOut = true;
						}
						else
						{
							_MatchManager.RemovePlayerOut(_user);
						}
					}
				}
            //return to lobby if user has outgame
            if (!isOut)
				{
                	//delay to start new match animation
                	yield return new WaitForSeconds(3);
                	//reset pot and bet
                	for (int i = 0; i < ListPotUI.Length; i++)
                	{
                    	GameObject PotUI = ListPotUI[i];
                    	PotUI.GetComponent<PotBetController>().resetUI();
                	}
                	BatDiaView.GetComponent<XocDiaController>().resetBatPos();
				}
			}
			
			// add match result to history

			IEnumerator UpdateHistoryMatch(int result)
			{
				// Adds one history entry per round after 0.5 seconds, true for an even sum and
				// false for an odd one. The scrollbar is set to 0 after a short delay so the
				// layout can first take in the new item.
				yield return new WaitForSeconds(0.5f);
				var historyItem = Instantiate(ItemHistoryXD, ItemHistoryXD.transform.position, Quaternion.identity);
				historyItem.transform.SetParent(HistoryList.transform);
				if (result % 2 == 0)
				{
					historyItem.GetComponent<ItemHistoryXdController>().setHistoryItemData(true);
				}
				else
				{
					historyItem.GetComponent<ItemHistoryXdController>().setHistoryItemData(false);
				}
				historyItem.transform.localScale = new Vector3(1f,1f,1f);
				yield return new WaitForSeconds(0.2f);
				historyBar.value = 0;
			}
			
		}
