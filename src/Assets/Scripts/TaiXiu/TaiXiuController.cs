/*
 * Drives the client side of a three-dice Tai/Xiu betting room, turning server responses into model
 * updates and UI changes. Start requests a room join, and pasterDataResponse then branches on the
 * action code carried in each response. Heavier handlers parse on a BeardedManStudios Task and
 * pass Unity object work to UnityMainThreadDispatcher, because Unity objects must be touched from
 * the main thread. The shared _TaiXiuModel carries match id, status, timers, bet totals and
 * pending history between handlers and LoadTaiXiuUI. MatchStatus is set to 2 when a new match
 * starts and to 1 when betting ends or dice are thrown, and DatcuaAction only sends a bet while it
 * is 2.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using BeardedManStudios.Threading;
using System;
using System.Collections.Generic;
using Stores;
using UnityEngine.Purchasing;

public class TaiXiuController : BaseGameController {

	[SerializeField] private Text NumbTaiPlayer;
	[SerializeField] private Text NumbXiuPlayer;

	[SerializeField] private Text TotalBetTai;
	[SerializeField] private Text TotalBetXiu;
	[SerializeField] private Text BetTai;
	[SerializeField] private Text BetXiu;

	[SerializeField] private Text TxtMinBet;

	[SerializeField] private GameObject CounterTimeWaiting;
	[SerializeField] private GameObject Dice1;
	[SerializeField] private GameObject Dice2;
	[SerializeField] private GameObject Dice3;
	[SerializeField] private Sprite[] ListSpriteDice;

	[SerializeField] private GameObject PotTai;
	[SerializeField] private GameObject PotXiu;
	[SerializeField] private GameObject WinTai;
	[SerializeField] private GameObject WinXiu;

	[SerializeField] private GameObject HistoryList;
	[SerializeField] private GameObject ItemHistoryXD;
	[SerializeField] private GameObject notification;
	
	[SerializeField] private GameObject PopupHelp;
	[SerializeField] private GameObject PopupTop;
	[SerializeField] private GameObject PopupHistory;
	[SerializeField] private ScrollRect scrollResultMatch;
	[SerializeField] private GameObject MyPlayerUI;
	private GameObject _lastHistoryItem;

	[SerializeField] private GameObject chipView;
	[SerializeField] private GameObject _ChipMove;

	[SerializeField] private GameObject BotDealer;

	[SerializeField] private GameObject TxtWinMoney;
	[SerializeField] private GameObject TxtMatchStatus;
	[SerializeField] private GameObject Dia;

	[SerializeField] private GameObject PopupChat;

	[SerializeField] private GameObject WinObject;
	[SerializeField] private GameObject LoseObject;

	/// <summary>
	/// Shared state for the current match, written by the response handlers and read by
	/// LoadTaiXiuUI, DatcuaAction and CancelMatch.
	/// </summary>
	public TaiXiuModel _TaiXiuModel = new TaiXiuModel();
	private int currentBet = 1;
	private int isBet = 0;

	private int curTotalBet = 0;

	// Use this for initialization
	protected override void Start() {
		base.Start();

		// The join request is sent from a coroutine so that it goes out after a short delay rather
		// than during Start.
		StartCoroutine(JoindGame());

		MyPlayerUI.GetComponent<OutGamePlayerController>().LoadPlayerData(myPlayer);

		if (MusicBg != null){
			MusicBg.SetActive(false);
		}
	}

	// Update is called once per frame
	protected override void Update() {
		base.Update();
	}

	IEnumerator JoindGame() {
		// Sets a chip value of 10 before the server replies; the JOIN_ROOM handler replaces it
		// with the room's minimum bet.
		chipView.GetComponent<ChipController>().setChipMoney(10);
		yield return new WaitForSeconds(0.75f);
		UDPConnection.getInstance().sendRequest(RequestDataModel.JoinGame(true, string.Empty, (int)RoomTypeName.TaiXiu));

	}

	public void ShowLoadingInGame(bool show) {

	}

	/// <summary>
	/// Copies the model's counts and money totals into the labels and rebuilds the result history
	/// strip only when History holds text.
	/// </summary>
	void LoadTaiXiuUI() {
		NumbTaiPlayer.text = _TaiXiuModel.NumbTai.ToString();
		NumbXiuPlayer.text = _TaiXiuModel.NumbXiu.ToString();

		TotalBetXiu.text = MPHelper.FormatGameMoney(_TaiXiuModel.TotalXiuBet);

		TotalBetTai.text = MPHelper.FormatGameMoney(_TaiXiuModel.TotalTaiBet);

		BetTai.text = MPHelper.FormatGameMoney(_TaiXiuModel.TaiBet);
		BetXiu.text = MPHelper.FormatGameMoney(_TaiXiuModel.XiuBet);


		PopupHistory.GetComponent<HistoryTXController>().MatchID = _TaiXiuModel.MatchID;
		// History is emptied after each rebuild, so only a JOIN_ROOM response, which refills it,
		// makes the next call rebuild the strip.
		if (_TaiXiuModel.History.Length > 0) {
			foreach (Transform child in this.HistoryList.transform) {
				Destroy(child.gameObject);
			}

			string[] delim = new string[] { "#" };
			// For example, "1#2#1" gives three entries, and each starts its own UpdateHistoryMatch
			// coroutine; an entry that is not an Int16 number makes Int16.Parse throw.
			string[] historilist = _TaiXiuModel.History.Split(delim, StringSplitOptions.RemoveEmptyEntries);
			for (int k = 0; k < historilist.Length; k++) {
				StartCoroutine(UpdateHistoryMatch(Int16.Parse(historilist[k])));
			}

			_TaiXiuModel.History = string.Empty;
		}
	}

	private void OnApplicationPause(bool paused) {
		if (paused) {
		} else {
			// Sends a join request again when the app resumes, so the JOIN_ROOM handler reloads
			// match state, money and history.
			UDPConnection.getInstance().sendRequest(RequestDataModel.JoinGame(true, string.Empty, (int)RoomTypeName.TaiXiu));
		}
	}
	
	/// <summary>
	/// Adds one result to the history strip after a 0.5 second delay, moving the selected highlight
	/// from the previous item to the new one.
	/// </summary>
	IEnumerator UpdateHistoryMatch(int result) {
		yield return new WaitForSeconds(0.5f);
		if (_lastHistoryItem != null) {
			_lastHistoryItem.GetComponent<TaiXiuHistoryItem>().SetSelect(false);
		}

		GameObject historyItem = Instantiate(ItemHistoryXD, ItemHistoryXD.transform.position, Quaternion.identity);
		historyItem.transform.SetParent(HistoryList.transform);
		historyItem.GetComponent<TaiXiuHistoryItem>().setHistoryTaiXiu(result);
		historyItem.transform.localScale = new Vector3(1f, 1f, 1f);
		_lastHistoryItem = historyItem;
		_lastHistoryItem.GetComponent<TaiXiuHistoryItem>().SetSelect(true);

		yield return new WaitForSeconds(0.1f);
		// After a short wait for the layout, sets the normalized position to 1, which scrolls the
		// ScrollRect to its top.
		scrollResultMatch.verticalNormalizedPosition = 1f;
	}

	/// <summary>
	/// Runs the base handler first, then reads the action code from key "0"; a response whose key
	/// "9" parses to 0 is dropped before any branch runs.
	/// </summary>
	public override void pasterDataResponse(IDictionary response) {
		base.pasterDataResponse(response);
		// find action
		string action = response["0"].ToString();
		int status = Convert.ToInt32(response["9"].ToString());
		if (status == 0) {
			return;
		}

		switch (int.Parse(action)) {
			case (int)MPCommandCode.JOIN_ROOM: // vo phong choi
				// Parses the full room snapshot off the main thread and then queues every UI
				// change through the dispatcher.
				Task.Run(() => {
					_TaiXiuModel.MatchID = response["8"].ToString();
					_TaiXiuModel.MatchStatus = Int16.Parse(response["e"].ToString());
					string totalTai = response["a"].ToString();
					string totalXiu = response["b"].ToString();
					_TaiXiuModel.History = response["d"].ToString();
					int myBet = int.Parse(response["c"].ToString());
					_TaiXiuModel.TimeRemain = Int16.Parse(response["f"].ToString());
					long minBet = 10;
					if (response["g"] != null) {
						// Falls back to 10 when key "g" is null; the value is parsed with
						// Int16.Parse, so anything above 32767 throws OverflowException.
						minBet = (long)Int16.Parse(response["g"].ToString());
					}

					string[] delim = new string[] { "#" };



					// The sign of the player's bet selects the side: 500 gives TaiBet 500 and
					// XiuBet 0, while -300 gives XiuBet 300 and TaiBet 0; zero lands in the Xiu
					// branch as 0.
					if (myBet > 0) {
						_TaiXiuModel.TaiBet = myBet;
						_TaiXiuModel.XiuBet = 0;
					} else {
						_TaiXiuModel.XiuBet = -myBet;
						_TaiXiuModel.TaiBet = 0;
					}
					string[] taiList = totalTai.Split(delim, StringSplitOptions.RemoveEmptyEntries);
					// Each side's total is "count#money", e.g. "12#45000" gives NumbTai 12 and
					// TotalTaiBet 45000; any other shape leaves the earlier values in place.
					if (taiList.Length == 2) {
						_TaiXiuModel.NumbTai = int.Parse(taiList[0]);
						_TaiXiuModel.TotalTaiBet = double.Parse(taiList[1]);
					}

					string[] xiuList = totalXiu.Split(delim, StringSplitOptions.RemoveEmptyEntries);
					if (xiuList.Length == 2) {
						_TaiXiuModel.NumbXiu = int.Parse(xiuList[0]);
						_TaiXiuModel.TotalXiuBet = double.Parse(xiuList[1]);
					}

					long _money = long.Parse(response["5"].ToString());
					UnityMainThreadDispatcher.Instance().Enqueue(() => {
						chipView.GetComponent<ChipController>().setChipMoney(minBet);
						TxtMinBet.text = MPHelper.FormatGameMoney(minBet);
						// Update tien cua moi user
						myPlayer.Money = _money;
						MyPlayerUI.GetComponent<OutGamePlayerController>().UpdatePlayerMoney(myPlayer);

						LoadTaiXiuUI();

						// A side with no bet from this player has its pot cleared by calling
						// TaiXiuCancelBet(true).
						if (_TaiXiuModel.TaiBet == 0) {
							PotTai.GetComponent<PotBetController>().TaiXiuCancelBet(true);
						}

						if (_TaiXiuModel.XiuBet == 0) {
							PotXiu.GetComponent<PotBetController>().TaiXiuCancelBet(true);
						}
						PopupChat.GetComponent<ChatInGameTaiXiuController>()._matchID = _TaiXiuModel.MatchID;

						// Status 1 shows the waiting message; any other status shows the betting
						// message, and both restart the countdown from TimeRemain.
						if (_TaiXiuModel.MatchStatus == 1) {
							CounterTimeWaiting.SetActive(true);
							CounterTimeWaiting.GetComponent<CounterLabel>().CounterToGameStart(_TaiXiuModel.TimeRemain);
							ShowNotificatonOnGame("Chờ bắt đầu trận mới.");
							TxtMatchStatus.GetComponent<Text>().text = "Chờ bắt đầu trận mới.";
						} else {
							CounterTimeWaiting.GetComponent<CounterLabel>().CounterToGameStart(_TaiXiuModel.TimeRemain);
							ShowNotificatonOnGame("Trận đấu đang diễn ra, mời đặt cược.");
							TxtMatchStatus.GetComponent<Text>().text = "Trận đấu đang diễn ra, mời đặt cược.";
						}
					});
				},0);
				break;
			case 89: // bat dau tran moi -- vo game
				// These model fields are set on the calling thread before the UI work is queued,
				// so DatcuaAction accepts bets from this point.
				_TaiXiuModel.MatchStatus = 2;
				isBet = 0;
				_TaiXiuModel.TimeRemain = 60;
				UnityMainThreadDispatcher.Instance().Enqueue(() => {
					curTotalBet = 0;
					WinObject.SetActive(false);
					LoseObject.SetActive(false);

					CounterTimeWaiting.GetComponent<CounterLabel>().CounterToGameStart(_TaiXiuModel.TimeRemain);
					Dice1.SetActive(false);
					Dice2.SetActive(false);
					Dice3.SetActive(false);
					ShowNotificatonOnGame("Trận đấu bắt đầu, mời đặt cược.");
					TxtMatchStatus.GetComponent<Text>().text = "Trận đấu đang diễn ra, mời đặt cược.";

					WinTai.SetActive(false);
					WinXiu.SetActive(false);

					// Hides the previous round's dice, win markers and win/lose banners before
					// starting the bowl animation for the new round.
					Dia.GetComponent<XocDiaController>().startAnimation();
				});
				break;
			case 88: // user bat dau dat cuoc -- vo 
				// Handles a bet confirmation: parses the bet and both side totals off the main
				// thread, then refreshes labels and money on it.
				Task.Run(() => {

					// TotalBet
					int _totalBet = int.Parse(response["a"].ToString());
					// A positive total records a Tai bet, and zero or a negative total records a
					// Xiu bet of the negated amount, e.g. -200 gives XiuBet 200.
					if (_totalBet > 0) {
						isBet = 1;
						_TaiXiuModel.TaiBet = _totalBet;
					}else{
						_TaiXiuModel.XiuBet = _totalBet * -1;
						isBet = 2;
					}
					string totalTai = response["b"].ToString();
					string totalXiu = response["c"].ToString();
					string[] delim = new string[] { "#" };
					string[] taiList = totalTai.Split(delim, StringSplitOptions.RemoveEmptyEntries);
					if (taiList.Length == 2) {
						_TaiXiuModel.NumbTai = int.Parse(taiList[0]);
						_TaiXiuModel.TotalTaiBet = double.Parse(taiList[1]);
					}

					string[] xiuList = totalXiu.Split(delim, StringSplitOptions.RemoveEmptyEntries);
					if (xiuList.Length == 2) {
						_TaiXiuModel.NumbXiu = int.Parse(xiuList[0]);
						_TaiXiuModel.TotalXiuBet = double.Parse(xiuList[1]);
					}
					UnityMainThreadDispatcher.Instance().Enqueue(() => {
						NumbTaiPlayer.text = _TaiXiuModel.NumbTai.ToString();
						NumbXiuPlayer.text = _TaiXiuModel.NumbXiu.ToString();

						TotalBetXiu.text = MPHelper.FormatGameMoney(_TaiXiuModel.TotalXiuBet);

						TotalBetTai.text = MPHelper.FormatGameMoney(_TaiXiuModel.TotalTaiBet);

						BetTai.text = MPHelper.FormatGameMoney(_TaiXiuModel.TaiBet);
						BetXiu.text = MPHelper.FormatGameMoney(_TaiXiuModel.XiuBet);

						// 5: cash
						myPlayer.Money = long.Parse(response["5"].ToString());
						MyPlayerUI.GetComponent<OutGamePlayerController>().UpdatePlayerMoney(myPlayer);


						// The chip animation plays only when key "3" is present and non-empty, and
						// it lands in the pot picked by the sign of _totalBet.
						if (response["3"] != null) {
							// Check Tai Xiu
							if (response["3"].ToString().Length > 0) {
								if (_totalBet  > 0){
									userBet(PotTai, ChipController.CurrentChip);	
								}else{
									userBet(PotXiu, ChipController.CurrentChip);
								}
							}
						}
					});
				}, 0);
				break;
			case 90: // Ket thuc dat cuoc --dat tien vao 
				_TaiXiuModel.MatchStatus = 1;
				TaiXiuEndBetModel _endBetModel = new TaiXiuEndBetModel();
				// TaiXiuEndBetModel parses this response itself; the queued callback reads its
				// fields.
				_endBetModel.PasterData(response);
				UnityMainThreadDispatcher.Instance().Enqueue(() => {
					
					// A non-zero MoneyReject is shown as a floating amount without the end-of-game
					// banners, and the pots are trimmed by MoneyBet's sign: 0 clears both,
					// positive trims Tai, negative trims Xiu.
					if (_endBetModel.MoneyReject != 0){
						ShowWinMoney((long)_endBetModel.MoneyReject, false);

						if(_endBetModel.MoneyBet == 0){
							_TaiXiuModel.TaiBet = 0;
							_TaiXiuModel.XiuBet = 0;
							PotTai.GetComponent<PotBetController>().TaiXiuCancelBet(true);
							PotXiu.GetComponent<PotBetController>().TaiXiuCancelBet(true);
						}else if (_endBetModel.MoneyBet > 0)	{
							PotTai.GetComponent<PotBetController>().TaiXiuCancelBet(false);
						}else{
							PotXiu.GetComponent<PotBetController>().TaiXiuCancelBet(false);	
						}
					

						myPlayer.Money = _endBetModel.Cash;

						ShowNotificatonOnGame("Kết thúc đặt cược, nhà cái trả lại " + MPHelper.FormatGameMoney(_endBetModel.MoneyReject) + " " + appConfig.gameConFig.Currency);
						MyPlayerUI.GetComponent<OutGamePlayerController>().UpdatePlayerMoney(myPlayer);					
					}else{
						ShowNotificatonOnGame("Kết thúc đặt cược, nhà cái cân cửa.");
					}

					_TaiXiuModel.NumbTai = _endBetModel.NumbTaiBet;
					_TaiXiuModel.NumbXiu = _endBetModel.NumbXiuBet;

					_TaiXiuModel.TotalTaiBet = _endBetModel.TotalTaiBet;
					_TaiXiuModel.TotalXiuBet = _endBetModel.TotalXiuBet;
					// Only one side's bet is overwritten here; when MoneyBet is 0, XiuBet is set
					// to 0 and TaiBet keeps its value.
					if (_endBetModel.MoneyBet > 0) {
						_TaiXiuModel.TaiBet = _endBetModel.MoneyBet;
					} else {
						_TaiXiuModel.XiuBet = -_endBetModel.MoneyBet;
					}
					LoadTaiXiuUI();

					// Starts a fixed 10 second countdown for the wait until the dice are shown.
					CounterTimeWaiting.GetComponent<CounterLabel>().CounterToGameStart(10);
					TxtMatchStatus.GetComponent<Text>().text = "Kết thúc đặt cược,  nhà cái cân cửa chờ mở bát.";
					curTotalBet = 0;
				});
				break;

			case 91: // tung xuc xac
				Task.Run(() => {
					// Resets every total to zero before parsing, so the labels refreshed later in
					// this callback show an empty table for the next match.
					_TaiXiuModel.TotalTaiBet = 0;
					_TaiXiuModel.TotalXiuBet = 0;
					_TaiXiuModel.TaiBet = 0;
					_TaiXiuModel.XiuBet = 0;
					_TaiXiuModel.NumbTai = 0;
					_TaiXiuModel.NumbXiu = 0;
					_TaiXiuModel.MatchStatus = 1;

					long money = Int64.Parse(response["5"].ToString());
					string _result = response["a"].ToString();
					long winMoney = Int64.Parse(response["c"].ToString());
					int result = Int16.Parse(response["b"].ToString());

					UnityMainThreadDispatcher.Instance().Enqueue(() => {
						curTotalBet = 0;
						// Show result

						_TaiXiuModel.TimeRemain = 10;
						CounterTimeWaiting.SetActive(true);
						CounterTimeWaiting.GetComponent<CounterLabel>().CounterToGameStart(15);
						Dice1.SetActive(true);
						Dice2.SetActive(true);
						Dice3.SetActive(true);
						string[] delim = new string[] { "#" };
						string[] resultStr = _result.Split(delim, StringSplitOptions.RemoveEmptyEntries);
						// Dice are drawn only when key "a" splits into exactly three values; each
						// value from 1 to 6 picks sprite index value minus 1, so a 3 uses
						// ListSpriteDice[2].
						if (resultStr.Length == 3) {
							Dice1.GetComponent<Image>().sprite = ListSpriteDice[Int16.Parse(resultStr[0]) - 1];
							Dice2.GetComponent<Image>().sprite = ListSpriteDice[Int16.Parse(resultStr[1]) - 1];
							Dice3.GetComponent<Image>().sprite = ListSpriteDice[Int16.Parse(resultStr[2]) - 1];

							// Result 1 marks Tai as the winner and 2 marks Xiu; any other value
							// leaves both win markers hidden and calls neither pot's
							// showResultMatch.
							if (result == 1) {
								WinTai.SetActive(true);
								PotTai.GetComponent<PotBetController>().showResultMatch(true, BotDealer);
								PotXiu.GetComponent<PotBetController>().showResultMatch(false, BotDealer);
							} else if (result == 2) {
								WinXiu.SetActive(true);
								PotTai.GetComponent<PotBetController>().showResultMatch(false, BotDealer);
								PotXiu.GetComponent<PotBetController>().showResultMatch(true, BotDealer);
							}
						}

						Dia.GetComponent<XocDiaController>().ShowResultTaiXiu();

						NumbTaiPlayer.text = _TaiXiuModel.NumbTai.ToString();
						NumbXiuPlayer.text = _TaiXiuModel.NumbXiu.ToString();

						TotalBetXiu.text = MPHelper.FormatGameMoney(_TaiXiuModel.TotalXiuBet);

						TotalBetTai.text = MPHelper.FormatGameMoney(_TaiXiuModel.TotalTaiBet);

						BetTai.text = MPHelper.FormatGameMoney(_TaiXiuModel.TaiBet);
						BetXiu.text = MPHelper.FormatGameMoney(_TaiXiuModel.XiuBet);


						CounterTimeWaiting.SetActive(true);
						// The countdown is started with 15 earlier in this callback and started
						// again here with 10.
						CounterTimeWaiting.GetComponent<CounterLabel>().CounterToGameStart(10);

						myPlayer.Money = money;
						MyPlayerUI.GetComponent<OutGamePlayerController>().UpdatePlayerMoney(myPlayer);

						// Passing true lets a non-zero amount switch the win or lose banner and
						// play its sound.
						ShowWinMoney(winMoney, true);

						StartCoroutine(UpdateHistoryMatch(result));
						TxtMatchStatus.GetComponent<Text>().text = "Chờ bắt đầu trận mới.";
						LoadTaiXiuUI();
					});
				},0);
				break;
			case 6: // Ai do thoát game va user hiện tai phai quay lai phong 1
				Task.Run(() => {
					int uid = int.Parse(response["3"].ToString());
					// Acts only when the uid in key "3" is this player's: it updates money from
					// key "5", else key "6", and then loads HomeScene.
					if (uid == myPlayer.Uid) {
						UnityMainThreadDispatcher.Instance().Enqueue(() => {
							if (response["5"] != null) {
								myPlayer.Money = Int64.Parse(response["5"].ToString());

							}else if (response["6"] != null){
								myPlayer.Money = Int64.Parse(response["6"].ToString());
							}
							goToScecen("HomeScene");
						});
					}
				},0);
				break;
			case 93: // Lich su tran dau
				if (PopupTop.activeSelf) {
				}
				break;
			case 95: // lich su dat cuoc
				if (PopupHistory.activeSelf) {
					// Bet history is passed on only while its popup is open; otherwise the
					// response is ignored.
					PopupHistory.GetComponent<HistoryTXController>().pasterDataResponse(response);
				}
				break;
			case 92:
				Task.Run(() => {
					// RoomChatModel.pasterDataChat reads the chat fields from the response before
					// the chat popup is updated on the main thread.
					RoomChatModel _chatData = new RoomChatModel();
					_chatData.pasterDataChat(response);
					UnityMainThreadDispatcher.Instance().Enqueue(() => {
						PopupChat.GetComponent<ChatInGameTaiXiuController>().UpdateChat(_chatData);
					});
				},0);
				break;
			case 70:
				Task.Run(() => {
					RoomChatModel chatModel = new RoomChatModel();
					// Builds the chat entry directly from key "a" for the name and key "2" for the
					// message.
					chatModel.userName = response["a"].ToString();
					chatModel.msg = response["2"].ToString();
					UnityMainThreadDispatcher.Instance().Enqueue(() => {
						PopupChat.GetComponent<ChatInGameTaiXiuController>().UpdateChat(chatModel);
					});
				},0);
				break;


		}
	}

	/// <summary>
	/// Shows a floating copy of TxtWinMoney that is destroyed after 4 seconds; a zero amount shows
	/// nothing.
	/// </summary>
	private void ShowWinMoney(long moneyWin, bool EndGame){
		if (moneyWin == 0) {
			return;
		}

		GameObject copyTxtMoney = Instantiate(TxtWinMoney, TxtWinMoney.transform.position, Quaternion.identity);
		copyTxtMoney.SetActive(true);
		copyTxtMoney.transform.SetParent(TxtWinMoney.transform.parent);
		copyTxtMoney.transform.localScale = new Vector3(1f, 1f, 1f);
		Destroy(copyTxtMoney, 4f);


		// Negative amounts keep the sign from FormatGameMoney and, when a Gradient component is
		// present, use a white-to-gray tint; positive amounts get a "+" prefix.
		if (moneyWin < 0) {
			copyTxtMoney.GetComponent<Text>().text = MPHelper.FormatGameMoney(moneyWin);
			
			if (copyTxtMoney.GetComponent<Gradient>() != null) {
				Gradient g1 = copyTxtMoney.GetComponent<Gradient>();
				g1.topColor = Color.white;
				g1.bottomColor = Color.gray;
			}

			if (EndGame) {
				WinObject.SetActive(false);
				LoseObject.SetActive(true);
				MPSoundManager.getInstance().PlaySound("thua");
			}
		} else {
			copyTxtMoney.GetComponent<Text>().text = "+" + MPHelper.FormatGameMoney(moneyWin);
			
			if (EndGame) {
				WinObject.SetActive(true);
				LoseObject.SetActive(false);
				MPSoundManager.getInstance().PlaySound("thangroi");
			}
		}
	}

	/// <summary>
	/// Opens a confirm dialog whose first button sends the quit request through CancelMatch.
	/// </summary>
	public void CloseAction() {
		GameObject _popup = Instantiate(GameUIInstance.GetPopup());
		_popup.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>().setNotificationText("Bạn có muốn thoát game không?");
		_popup.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>().showDialog(true);

		Button connectAction = _popup.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>().btn1.GetComponent<Button>();

		connectAction.onClick.AddListener(()=>{
			CancelMatch();
		});
	}

	void CancelMatch() {
		// Sends a quit request for the current MatchID and shows a loading overlay; the JOIN_ROOM
		// handler sets MatchID.
		UDPConnection.getInstance().sendRequest(RequestDataModel.QuitMatch(_TaiXiuModel.MatchID));
		showProgressLoading("Thoát game...");
	}


	/// <summary>
	/// Each call creates a new notification from the hidden template under the same parent, so
	/// several can be on screen at once.
	/// </summary>
	public void ShowNotificatonOnGame(string content) {
		GameObject copyNotification = Instantiate(notification, notification.transform.position, Quaternion.identity);
		copyNotification.SetActive(true);
		copyNotification.transform.SetParent(notification.transform.parent.transform);
		copyNotification.GetComponent<NotificationController>().ChangeContent(content);
	}

	/// <summary>
	/// Type 1 opens the top list, 2 opens bet history and requests its data, 3 opens help; other
	/// values do nothing.
	/// </summary>
	public void PopupAction(int type) {
		switch (type) {
			case (1): // popup Top win
				PopupTop.SetActive(true);
				PopupTop.GetComponent<DialogManager>().showDialog(true);
				break;
			case (2): // popup lich su dat
				PopupHistory.SetActive(true);
				PopupHistory.GetComponent<DialogManager>().showDialog(true);
				PopupHistory.GetComponent<HistoryTXController>().GetListHistory();
				break;
			case (3): // popup cach choi	
				PopupHelp.SetActive(true);
				PopupHelp.GetComponent<DialogManager>().showDialog(true);
				break;
			default:
				break;
		}
	}

	public void ClosePopup() {
		// Turns dragging back on for this object; the handle is enabled only when that component
		// exists.
		this.gameObject.GetComponent<UIWidgets.Draggable>().enabled = true;

		if (this.gameObject.GetComponent<UIWidgets.DraggableHandle>() != null) {
			this.gameObject.GetComponent<UIWidgets.DraggableHandle>().enabled = true;
		}
	}

	/// <summary>
	/// Animates one chip from its selector button to a random point in the given pot and adds it to
	/// the pot's ListChips.
	/// </summary>
	void userBet(GameObject piece, int chip) {

		ChipController chipC = chipView.GetComponent<ChipController>();

		GameObject _pickedPice = piece;
		Vector3 _potPos = _pickedPice.GetComponent<PotBetController>().GetRandomChipPos();

		// Chip move
		GameObject copyChipMove = Instantiate(_ChipMove);
		// Adb chip into list
		_pickedPice.GetComponent<PotBetController>().ListChips.Add(copyChipMove);

		copyChipMove.transform.SetParent(_pickedPice.GetComponent<PotBetController>().BetArea.transform);
		// The chip starts at the local origin of the pot's BetArea before moveChipFromPointToPoint
		// moves it from the button's position to the random pot point.
		copyChipMove.transform.localPosition = new Vector3(0, 0, 0);


		copyChipMove.GetComponent<ChipMoveController>().setChipImage(chip, 0);

		Vector3 chipClickPos = new Vector3(0, 0, 0);
		GameObject chipClick = chipC.getChipWihId(chip);
		chipClickPos = chipClick.transform.position;
		copyChipMove.GetComponent<ChipMoveController>().moveChipFromPointToPoint(chipClickPos, _potPos, myPlayer.Uid);
	}

	/// <summary>
	/// Sends a bet only while MatchStatus is 2; the amount is pot times the selected chip value, so
	/// pot 2 with a 100 chip sends 200 and a negative pot sends a negative amount.
	/// </summary>
	public void DatcuaAction(int pot) {

		if (_TaiXiuModel.MatchStatus == 2) {
			long chipBet = pot * chipView.GetComponent<ChipController>().getChipMoney();
			UDPConnection.getInstance().sendRequest(RequestDataModel.TaiXiuBetAction(_TaiXiuModel.MatchID, chipBet));
		}
	}
}
