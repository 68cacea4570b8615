/*
 * Runs the shared in-match screen for the table games. On start it builds or adopts a match model,
 * seats players into fixed UI slots and sets the local player's action buttons. It then reacts to
 * server responses about readiness, joins, kicks, quits, owner changes, chat, money and profiles.
 * While isFinishLoad is false, responses are queued in listRespone and replayed when the app
 * resumes from pause. pasterDataResponse parses on a worker task and hands Unity object changes to
 * the main-thread dispatcher. Ready, start and quit send requests over the UDP connection, and
 * coroutines handle delayed end-of-match cleanup and win-money popups.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using BeardedManStudios.Threading;

/// <summary>
/// Generic over the per-seat controller type T, so UpdateUI and ResetMatchUI fetch the
/// game-specific seat component, while most other paths use the IngamePlayerController base.
/// </summary>
public class BaseGamePlayController<T> : BaseGameController where T:IngamePlayerController {
	[SerializeField]
	public MatchManager _MatchManager;
	[SerializeField]
	public GameObject[] ListPlayerUI;
    [SerializeField]
    public GameObject CenterCard;
    [SerializeField]
    Text TxtMatchDetail;
	[SerializeField]
	Text TxtMatchMinbet;


	[SerializeField]
	public GameObject BtnUpBo;
	[SerializeField]
	public GameObject BtnXemBai;
	[SerializeField]
	public GameObject BtnTo;
	[SerializeField]
	public GameObject BtnStart;
	[SerializeField]
	public GameObject BtnReady;
	[SerializeField]
	public GameObject BtnAllIn;
	[SerializeField]
	GameObject notification;
	[SerializeField]
	GameObject LoadingIngame;
    [SerializeField]
    GameObject btnTemd;
    [SerializeField]
    GameObject PopupChatInGame;
	[SerializeField]
	public GameObject CenterPlayingCard;
    /// <summary>
    /// Responses received while isFinishLoad is false; replayed in arrival order and cleared in
    /// OnApplicationPause when the app resumes.
    /// </summary>
    public List<IDictionary> listRespone = new List<IDictionary>();

    protected override void Start() {
		base.Start ();
		if (MusicBg!=null) {
			MusicBg.SetActive (false);
		}
        // checkButton has no yield before its assignments, so its body finishes inside this
        // StartCoroutine call. That matters because LoadUIStartScene also runs synchronously up to
        // its first wait and reaches UpdateMyPlayerStatus, which needs the buttons filled.
        StartCoroutine(checkButton());
        StartCoroutine (LoadUIStartScene ());
		if (popupLoading != null) {
			// The loading popup from the previous scene is closed first, then destroyed 0.4
			// seconds later rather than immediately.
			popupLoading.GetComponent<CanvasManager> ().Dialog.GetComponent<DialogManager> ().CloseAction ();			//hide dialog if need
			Destroy (popupLoading, 0.4f);
		}
	}
	protected override void Update () {
		// Until loading finishes, or while paused, the base per-frame logic is skipped entirely.
		if (!isFinishLoad)
			return;
		base.Update ();
	}
	void OnApplicationPause(bool paused)
    {
        // Pausing turns isFinishLoad off, so pasterDataResponse buffers instead of acting.
        if (paused) {
			isFinishLoad = false;
        } else {
            // isFinishLoad must be true before the replay loop; otherwise each replayed response
            // would be added back into the list being enumerated.
            isFinishLoad = true;
			if (listRespone.Count > 0)
            {
                foreach(var respone in listRespone)
                {
                    pasterDataResponse(respone);
                }
                // Cleared after the loop, because modifying the list inside foreach would throw.
                listRespone.Clear ();
            }
		}
	}
    /// <summary>
    /// Fills each missing action button with btnTemd; a button already assigned in the inspector is
    /// left untouched.
    /// </summary>
    IEnumerator checkButton()
    {
        if (BtnReady == null) {
            BtnReady = btnTemd;
        }
        if (BtnStart == null)
        {
            BtnStart = btnTemd;
        }
        if (BtnTo == null)
        {
            BtnTo = btnTemd;
        }
        if (BtnAllIn == null)
        {
            BtnAllIn = btnTemd;
        }
        if (BtnUpBo == null)
        {
            BtnUpBo = btnTemd;
        }
        if (BtnXemBai == null)
        {
            BtnXemBai = btnTemd;
        }
        yield return true;
    }
    /// <summary>
    /// Two sources: GlobalData.newGame when the local player created the table, or
    /// GlobalData.matchManager when joining an existing one. Each global is nulled after use so a
    /// later scene load cannot pick it up again. If both are null, the freshly constructed, empty
    /// MatchManager is kept.
    /// </summary>
    IEnumerator LoadUIStartScene(){
		_MatchManager = new MatchManager ();
		if (GlobalData.newGame != null) {
			_MatchManager.GameId = appConfig.gameID;
			_MatchManager.Capacity = GlobalData.newGame.Capacity;
			// The creator is recorded as owner and added first, ready, with the owner cash from
			// newGame, so UpdateUI puts them in slot 0.
			_MatchManager.OwnerID = myPlayer.Uid;
			_MatchManager.Match_id = GlobalData.newGame.Match_id;
			_MatchManager.MinBet = GlobalData.newGame.MinBet;
			myPlayer.Money = GlobalData.newGame.OwnerCash;
			UserModel ownerData = new UserModel ();
			ownerData.Uid = myPlayer.Uid;
			ownerData.Avatar = myPlayer.Avatar;
			ownerData.Money = myPlayer.Money;
			ownerData.Level = myPlayer.Level;
			ownerData.UserName = myPlayer.UserName;
			ownerData.Ready = true;
			ownerData.Owner = true;
			_MatchManager.ListPlayer.Add (ownerData);
			// Game ids 17 and 10 carry an extra per-game component that must be initialised before
			// any response is handled.
			if (_MatchManager.GameId == 17) {
				_MatchManager.XocdiaComponent = new XocDiaComponent();
				_MatchManager.XocdiaComponent.Initcommon ();
			}
			if (_MatchManager.GameId == 10) {
				_MatchManager.BauCuaComponent = new BauCuaComponentData();
				_MatchManager.BauCuaComponent.Initcommon ();
			}
			GlobalData.newGame = null;
		} else if (GlobalData.matchManager != null) {
			_MatchManager = GlobalData.matchManager;
			GlobalData.matchManager = null;
			// For game ids 17 and 10 the local player is swapped to index 0 so they land in slot
			// 0. Example: [A, B, me] becomes [me, B, A]. Other games keep the server's order.
			if (_MatchManager.GameId == 17 || _MatchManager.GameId == 10) {// xoc dia
				for (int i = 0; i < _MatchManager.ListPlayer.Count; i++) {
					UserModel temp = _MatchManager.ListPlayer [i];
					if (temp.Uid == myPlayer.Uid) {
						UserModel tempOwn = _MatchManager.ListPlayer [0];
						_MatchManager.ListPlayer [0] = temp;
						_MatchManager.ListPlayer [i] = tempOwn;
						break;
					}
				}
			}
		}
		UpdateUI ();
        updateMatchDetail ();
		if (PopupChatInGame != null)
		{
			PopupChatInGame.GetComponent<ChatInGameController> ()._matchID = _MatchManager.Match_id;
		}
        // isFinishLoad turns on only after this 0.2 second wait, so responses arriving in between
        // go to listRespone.
        yield return new WaitForSeconds (0.2f);
		Debug.Log ("isFinishLoad");
        isFinishLoad = true;
    }
	//update ui lúc đầu
	public void UpdateUI(){
		for (int i = 0; i < ListPlayerUI.Length; i++) {
			GameObject _tempPlayerUI = ListPlayerUI [i];
			_tempPlayerUI.GetComponent<IngamePlayerController>().UserUI.SetActive (false);
			if (_MatchManager.GameId == (int)MPGameId.PHOM) {
				_tempPlayerUI.GetComponent<PhomPlayerController> ().ResetPhomPlayer ();
			}
		}
		for (int i = 0; i < _MatchManager.ListPlayer.Count; i++) {
			if (i < ListPlayerUI.Length) {
				GameObject _tempPlayerUI = ListPlayerUI [i];
                _tempPlayerUI.GetComponent<T>().UserUI.SetActive(true);
                _tempPlayerUI.GetComponent<T>().UpdateData(_MatchManager.ListPlayer[i]);
                // Later handlers reach a player's seat only through this PlayerUI link.
                _MatchManager.ListPlayer[i].PlayerUI = _tempPlayerUI;
			}
		}
		UpdateMyPlayerStatus ();
	}
    public void updateMatchDetail(){
        if (TxtMatchDetail != null)
        {
            // Both labels are optional; a missing Text reference is simply skipped.
            TxtMatchDetail.text = MPHelper.getMatchDetailText(appConfig.gameID, _MatchManager.MatchNumb, _MatchManager.Match_id, _MatchManager.MinBet);
        }
		if (TxtMatchMinbet != null)
		{
			TxtMatchMinbet.text = MPHelper.FormatGameMoney (_MatchManager.MinBet);
		}
	}
	/// <summary>
	/// Clones the hidden template at its position and parents the clone beside it, so the template
	/// stays reusable for the next message.
	/// </summary>
	public void ShowNotificatonOnGame(string content){
		GameObject ms = Instantiate (notification, notification.transform.position, Quaternion.identity);
		ms.SetActive (true);
		ms.transform.SetParent (notification.transform.parent.transform);
		ms.GetComponent<NotificationController> ().ChangeContent (content);
	}
	/// <summary>
	/// Scans from index 1, leaving slot 0 alone. It returns the first slot whose UserUI is
	/// inactive, or null when every other slot is occupied.
	/// </summary>
	public GameObject getEmtySlotOnTable(){
		for (int i = 1; i < ListPlayerUI.Length; i++) {
			if (ListPlayerUI [i].GetComponent<IngamePlayerController> ().UserUI.activeSelf == false) {
				return ListPlayerUI [i];
			}
		}
		return null;
	}
	/// <summary>
	/// Recomputes the local player's buttons from match state. It returns early when the local
	/// player is not in ListPlayer or the game id is 17. During play, Ready and Start are hidden,
	/// observers get no action buttons, and others get all four, enabled only on their turn.
	/// Between matches the owner sees Start and everyone else sees Ready.
	/// </summary>
	public virtual void UpdateMyPlayerStatus(){
		UserModel user = _MatchManager.GetPlayerByUid (myPlayer.Uid);
		if (user == null) {
			MPHelper.DebugLog ("UpdateMyPlayerStatus: ==>>> nulll " + _MatchManager.ListPlayer.Count);
			return;
		}
		if (_MatchManager.GameId == 17) {
			return;
		}
		Debug.Log("UpdateMyPlayerStatus "+user.Owner+"  "+_MatchManager.IsPlaying);
		if (_MatchManager.IsPlaying) {
			BtnReady.SetActive (false);
			BtnStart.SetActive (false);
			if (user.IsObserve) {//nguoi xem
				BtnTo.SetActive (false);
				BtnAllIn.SetActive (false);
				BtnUpBo.SetActive (false);
				BtnXemBai.SetActive (false);
			} else {
				BtnTo.SetActive (true);
				BtnAllIn.SetActive (true);
				BtnUpBo.SetActive (true);
				BtnXemBai.SetActive (true);
				// Example: curTurnId equal to the local uid enables all four buttons; any other
				// value leaves them visible but disabled.
				BtnTo.GetComponent<Button> ().interactable = (user.Uid == _MatchManager.curTurnId);
				BtnAllIn.GetComponent<Button> ().interactable = (user.Uid == _MatchManager.curTurnId);
				BtnUpBo.GetComponent<Button> ().interactable = (user.Uid == _MatchManager.curTurnId);
				BtnXemBai.GetComponent<Button> ().interactable = (user.Uid == _MatchManager.curTurnId);
			}
		} else {
			BtnReady.SetActive (!user.Owner);
			BtnStart.SetActive (user.Owner);
			BtnTo.SetActive (false);
			BtnAllIn.SetActive (false);
			BtnUpBo.SetActive (false);
			BtnXemBai.SetActive (false);

			// Ready stays disabled once the player is ready, so a second ready request cannot be
			// sent from this button.
			BtnReady.GetComponent<Button> ().interactable = !user.Ready;
			BtnStart.GetComponent<Button> ().interactable = true;
		}
	}
    /// <summary>
    /// Buffers the response if loading is not finished. Otherwise the base class handles it first,
    /// and this method reads key "0" as the request tag and key "9" as state. A nonzero tag hides
    /// the in-game loading overlay. Each case parses on a Task.Run worker and enqueues all Unity
    /// object work to the main-thread dispatcher, since Unity objects must be touched on the main
    /// thread.
    /// </summary>
    public override void pasterDataResponse(IDictionary response)
    {
        if (!isFinishLoad)
        {
            listRespone.Add(response);
            return;
        }
        base.pasterDataResponse(response);
        // Responses without a "9" entry stop after the base handling and never reach the switch.
        if(response["9"] == null)  return;
        string requestTag = response["0"].ToString();
        int state = Convert.ToInt32(response["9"].ToString());
        if(int.Parse(requestTag) != 0){
            UnityMainThreadDispatcher.Instance().Enqueue(() =>
            {
                LoadingIngame.SetActive(false);
            });
        }
        // State 0 stops here, after the overlay has already been hidden for a nonzero tag.
        if (state == 0)
            return;
        switch (int.Parse(requestTag))
        {
		case 61://san sàng
			// Key "3" is the uid of the player who became ready; an unknown uid is ignored without
			// any UI change.
			Task.Run (() => {
				int userUID = int.Parse (response ["3"].ToString ());
				UserModel _playerReady = _MatchManager.GetPlayerByUid (userUID);
				if (_playerReady != null) {
					UnityMainThreadDispatcher.Instance ().Enqueue (() => {
						MPSoundManager.getInstance ().PlaySound ("ready");
						_playerReady.Ready = true;
						_playerReady.PlayerUI.GetComponent<IngamePlayerController> ().UpdateData (_playerReady);
						if (_playerReady.Uid == myPlayer.Uid) {
							BtnReady.GetComponent<Button> ().interactable = false;
						}
					});
				}
			});
        break;
		case 60://có người chơi tham gia bàn
			// If the uid is already in the match, only IsOutGame is cleared and the existing seat
			// is kept, so no duplicate entry or slot is created. A new player is added to
			// ListPlayer on the worker thread and seated on the main thread.
			Task.Run(() =>
            {
				UserModel _playerJoined = new UserModel();
				_playerJoined.PasterDataJoined(response);
				//if _user da ton tại trong ban thi ko them vao
				UserModel _existUser = _MatchManager.GetPlayerByUid(_playerJoined.Uid);
				if (_existUser != null)
				{
					_existUser.IsOutGame = false;
					return;
				}
				_MatchManager.ListPlayer.Add (_playerJoined);
                MPHelper.DebugLog("MATCH_JOINED: "+_playerJoined.UserName);
				UnityMainThreadDispatcher.Instance().Enqueue((() =>{
					MPSoundManager.getInstance().PlaySound("join");
					GameObject _newPlayerUI = getEmtySlotOnTable();
					_newPlayerUI.GetComponent<IngamePlayerController>().UserUI.SetActive(true);
					_newPlayerUI.GetComponent<IngamePlayerController>().UpdateData(_playerJoined);
					_playerJoined.PlayerUI = _newPlayerUI;
				}));
            });
        break;
		case 63://kick ng dùng ra khỏi bàn
			// Key "3" is the kicked uid and key "z" an optional new owner, defaulting to 0. With a
			// new owner, ownership moves. In Ba Cay the old owner is also removed, and the game
			// returns to RoomScene if that is the local player; in other games the old owner stays
			// seated. Without a new owner it is a plain kick.
			Task.Run(() =>
            {
				string ownerTitle = "chủ bàn";
				if (_MatchManager.GameId == (int)MPGameId.BACAY)
					ownerTitle = "CHƯƠNG";
				int newOwner = 0;
				if (response ["z"] != null) {
					newOwner = int.Parse (response ["z"].ToString ());
				}
				int uidKick = int.Parse (response ["3"].ToString ());
				UnityMainThreadDispatcher.Instance().Enqueue((()=>{
					if (newOwner > 0) {
						for (int i = 0; i < _MatchManager.ListPlayer.Count; i++) {
							// Exactly one player, the one matching newOwner, ends up with Owner
							// true; every other player is cleared.
							_MatchManager.ListPlayer [i].Owner = (_MatchManager.ListPlayer [i].Uid == newOwner);
						}
						UserModel _newOwner = _MatchManager.GetPlayerByUid (newOwner);
						UserModel _oldOwner = _MatchManager.GetPlayerByUid (uidKick);
						// If either player is missing, the rest of the lambda is skipped,
						// including the OwnerID update and UpdateMyPlayerStatus.
						if (_newOwner == null || _oldOwner == null)
							return;
						_newOwner.Ready = true;
						_newOwner.Owner = true;
						_oldOwner.Ready = false;
						_oldOwner.Owner = false;
						_newOwner.PlayerUI.GetComponent<IngamePlayerController> ().UpdateData (_newOwner);
						if (_MatchManager.GameId == (int)MPGameId.BACAY) {
							if (_oldOwner.Uid == myPlayer.Uid) {
                                appConfig.kickOut = true;
                                SceneManager.LoadScene("RoomScene");
							} else if (_newOwner.Uid == myPlayer.Uid && myPlayer.Owner == false) {
								showNotificationmsg ("Bạn trở thành "+ownerTitle+" mới.");
								myPlayer.Owner = true;
							} else if (_newOwner.Uid != _MatchManager.OwnerID) {
								ShowNotificatonOnGame ("Người chơi "+_newOwner.UserName+" đã trở thành "+ownerTitle+".");
							}
							UICancelMatch(uidKick);
							_MatchManager.RemovePlayerOut (_oldOwner);
						} else {
							_oldOwner.PlayerUI.GetComponent<IngamePlayerController> ().UpdateData (_oldOwner);
							if (_oldOwner.Uid == myPlayer.Uid) {
								showNotificationmsg ("Bạn đã mất quyền "+ownerTitle+" vì không bắt đầu trận đấu.");
								myPlayer.Owner = false;
							} else if (_newOwner.Uid == myPlayer.Uid && myPlayer.Owner == false) {
								if (_MatchManager.GameId == (int)MPGameId.BACAY) {
									showNotificationmsg ("Bạn trở thành "+ownerTitle+" mới.");
								} else {
									showNotificationmsg ("Bạn trở thành "+ownerTitle+" mới.");	
								}
								myPlayer.Owner = true;
							} else if (_newOwner.Uid != _MatchManager.OwnerID) {
								ShowNotificatonOnGame ("Người chơi "+_newOwner.UserName+" đã trở thành "+ownerTitle+".");
							}
						}
						// Assigned only after the messages above, because they compare against the
						// previous OwnerID.
						_MatchManager.OwnerID = newOwner;
					} else {
						UserModel _oldOwner = _MatchManager.GetPlayerByUid (uidKick);
						if (_oldOwner.Uid == myPlayer.Uid) {
							ShowNotificatonOnGame ("Bạn bị kick ra khỏi bàn.");
							appConfig.kickOut = true;
                            SceneManager.LoadScene("RoomScene");
						} else {
							ShowNotificatonOnGame ("Người chơi "+_oldOwner.UserName+" bị kick ra khỏi bàn.");
							UICancelMatch(uidKick);
							_MatchManager.RemovePlayerOut (_oldOwner);
						}
					}
					UpdateMyPlayerStatus ();
				}));
            });
        break;
		case 6://rời bàn chơi
			// Key "3" is the leaving uid. When it is the local player, money is taken from "5" or
			// else "6" before returning to RoomScene. For anyone else, an optional new owner in
			// "z" is applied, then the seat is cleared and the player removed.
			Task.Run(() =>
			{
				string ownerTitle = "chủ bàn";
				if (_MatchManager.GameId == (int)MPGameId.BACAY)
					ownerTitle = "CHƯƠNG";
				int uidQuit = int.Parse(response["3"].ToString());
				if (uidQuit == myPlayer.Uid) {
					UnityMainThreadDispatcher.Instance().Enqueue((() =>{
						if(response["5"]!=null){
							long money = long.Parse(response["5"].ToString());
							myPlayer.Money = money;
						}else  if(response["6"]!=null){
							long money = long.Parse(response["6"].ToString());
							myPlayer.Money = money;
						}
						SceneManager.LoadScene("RoomScene");
					}));
				} else {
					UnityMainThreadDispatcher.Instance().Enqueue((()=>{
						UserModel _playerQuit = _MatchManager.GetPlayerByUid(uidQuit);
						if (response ["z"] != null) {
							int newOwner = int.Parse (response ["z"].ToString ());
							if (newOwner > 0) {
								for (int i = 0; i < _MatchManager.ListPlayer.Count; i++) {
									_MatchManager.ListPlayer [i].Owner = (_MatchManager.ListPlayer [i].Uid == newOwner);
								}
								// For game ids 17 and 10 the leaver is removed here and the
								// handler returns, so neither the OwnerID update nor UICancelMatch
								// runs.
								if (_MatchManager.GameId == 17 || _MatchManager.GameId == 10) {
									_MatchManager.RemovePlayerOut(_playerQuit);
									return;
								}
								UserModel _newOwner =_MatchManager.GetPlayerByUid(newOwner) ;
								UserModel _oldOwner = _MatchManager.GetPlayerByUid (uidQuit);
								if (_newOwner == null || _oldOwner == null)
									return;
								_newOwner.Ready = true;
								_newOwner.Owner = true;
								_oldOwner.Ready = false;
								_oldOwner.Owner = false;
								_newOwner.PlayerUI.GetComponent<IngamePlayerController> ().UpdateData (_newOwner);
								_oldOwner.PlayerUI.GetComponent<IngamePlayerController> ().UpdateData (_oldOwner);
								if (_oldOwner.Uid == myPlayer.Uid) {
									showNotificationmsg ("Bạn đã mất quyền "+ownerTitle+" vì không bắt đầu trận đấu.");
									myPlayer.Owner = false;
								} else if (_newOwner.Uid == myPlayer.Uid && myPlayer.Owner == false) {
									if (_MatchManager.GameId == (int)MPGameId.BACAY) {
										showNotificationmsg ("Bạn trở thành "+ownerTitle+" mới.");
									} else {
										showNotificationmsg ("Bạn trở thành "+ownerTitle+" mới.");	
									}
									myPlayer.Owner = true;
								} else if (_newOwner.Uid != _MatchManager.OwnerID) {
									ShowNotificatonOnGame ("Người chơi "+_newOwner.UserName+" đã trở thành "+ownerTitle+".");
								}
								UpdateMyPlayerStatus ();
							}
							// Runs whenever "z" is present, so a "z" of 0 sets OwnerID to 0.
							_MatchManager.OwnerID = newOwner;
						}
						UICancelMatch(uidQuit);
						_MatchManager.RemovePlayerOut(_playerQuit);
					}));
				}
			});
		break;
		case 5://chủ bàn thay đổi : CUPLON
			// Owner change from key "z", ignored for game ids 17 and 10 and when the owner is
			// unchanged. Owner flags change on the worker thread; notifications and the OwnerID
			// update happen on the main thread. In Ba Cay, OwnerID is left unchanged here.
			Task.Run (() => {
				string ownerTitle = "chủ bàn";
				if (_MatchManager.GameId == (int)MPGameId.BACAY)
					ownerTitle = "CHƯƠNG";
				if (_MatchManager.GameId == 17 || _MatchManager.GameId == 10) {
					return;
				}
				if (response ["z"] != null) {
					int newOwner = int.Parse (response ["z"].ToString ());
					if (newOwner == _MatchManager.OwnerID) {
						return;
					}
					UserModel _newOwner = _MatchManager.GetPlayerByUid (newOwner);
					if (_newOwner != null) {
						for (int i = 0; i < _MatchManager.ListPlayer.Count; i++) {
							_MatchManager.ListPlayer [i].Owner = (_MatchManager.ListPlayer [i].Uid == newOwner);
						}
						UnityMainThreadDispatcher.Instance ().Enqueue (() => {
							_newOwner.Ready = true;
							_newOwner.Owner = true;
							// OwnerID still holds the previous owner at this point, which is how
							// the loss message reaches only the former owner.
							if (_MatchManager.OwnerID == myPlayer.Uid && _newOwner.Uid != myPlayer.Uid) {
								ShowNotificatonOnGame ("Bạn đã mất quyền "+ownerTitle+".");
								myPlayer.Owner = false;
							} else if (_newOwner.Uid == myPlayer.Uid && myPlayer.Owner == false) {
								if (_MatchManager.GameId == (int)MPGameId.BACAY) {
									showNotificationmsg ("Bạn trở thành "+ownerTitle+" mới.");
								} else {
									showNotificationmsg ("Bạn trở thành "+ownerTitle+" mới.");	
								}
								myPlayer.Owner = true;
							} else if (_newOwner.Uid != _MatchManager.OwnerID) {
								ShowNotificatonOnGame ("Người chơi "+_newOwner.UserName+" đã trở thành "+ownerTitle+".");
							}
							if (_MatchManager.GameId != (int)MPGameId.BACAY) {
								_MatchManager.OwnerID = newOwner;
							}
						});
					}
				}
			});
		break;
		case 11://chủ bàn rời bàn
			// Same flow as tag 5, but the new owner uid is read from key "a".
			Task.Run (() => {
				string ownerTitle = "chủ bàn";
				if (_MatchManager.GameId == (int)MPGameId.BACAY)
					ownerTitle = "CHƯƠNG";
				if (_MatchManager.GameId == 17 || _MatchManager.GameId == 10) {
					return;
				}
				if (response ["a"] != null) {
					int newOwner = int.Parse (response ["a"].ToString ());
					if (newOwner == _MatchManager.OwnerID) {
						return;
					}
					UserModel _newOwner = _MatchManager.GetPlayerByUid (newOwner);
					if (_newOwner != null) {
						for (int i = 0; i < _MatchManager.ListPlayer.Count; i++) {
							_MatchManager.ListPlayer [i].Owner = (_MatchManager.ListPlayer [i].Uid == newOwner);
						}
						UnityMainThreadDispatcher.Instance ().Enqueue (() => {
							_newOwner.Ready = true;
							_newOwner.Owner = true;
							if (_MatchManager.OwnerID == myPlayer.Uid && _newOwner.Uid != myPlayer.Uid) {
								ShowNotificatonOnGame ("Bạn đã mất quyền "+ownerTitle+".");
								myPlayer.Owner = false;
							} else if (_newOwner.Uid == myPlayer.Uid && myPlayer.Owner == false) {
								if (_MatchManager.GameId == (int)MPGameId.BACAY) {
									showNotificationmsg ("Bạn trở thành "+ownerTitle+" mới.");
								} else {
									showNotificationmsg ("Bạn trở thành "+ownerTitle+" mới.");	
								}
								myPlayer.Owner = true;
							} else if (_newOwner.Uid != _MatchManager.OwnerID) {
								ShowNotificatonOnGame ("Người chơi "+_newOwner.UserName+" đã trở thành "+ownerTitle+".");
							}
							if (_MatchManager.GameId != (int)MPGameId.BACAY)
								_MatchManager.OwnerID = newOwner;
						});
					}
				}
			});
		break;
		case 70://chat
            // Key "a" is the sender name and "2" the text. The chat popup always gets the line; a
            // speech bubble appears only if the name matches a player in ListPlayer.
            Task.Run(() =>
            {
				RoomChatModel chatModel = new RoomChatModel();
				chatModel.userName = response["a"].ToString();
				chatModel.msg = response["2"].ToString();
				UserModel _playerChat = _MatchManager.GetPlayerByName(chatModel.userName);
				UnityMainThreadDispatcher.Instance().Enqueue((() =>{
					if (PopupChatInGame != null) {
						PopupChatInGame.GetComponent<ChatInGameController>().UpdateChat(chatModel);
					}
					if (_playerChat != null) {
						_playerChat.PlayerUI.GetComponent<IngamePlayerController> ().PlayerChat (chatModel.msg);
					}
				}));
            });
			break;
	case (int)MPCommandCode.SERVER_ADD_MONEY_NEW://nhận tiền
			// Key "5" is the new balance and "6" the amount added. The account balance and top bar
			// always update. The seat's money updates only when no match is running; otherwise the
			// message says it will apply after the match.
			Task.Run(() =>
			{
				long cash = long.Parse(response["5"].ToString());
				long MoneyAdd = long.Parse(response["6"].ToString());
				UnityMainThreadDispatcher.Instance().Enqueue((() =>{
					myPlayer.Money = cash;
					if (topController.PlayerUI != null && myPlayer != null) {
						topController.PlayerUI.GetComponent<OutGamePlayerController> ().UpdatePlayerMoney (myPlayer);
					}
					if (_MatchManager.IsPlaying) {
						showNotificationmsg ("Bạn đã nhận được " + MPHelper.FormatGameMoney (MoneyAdd) + " " + appConfig.gameConFig.Currency + ", số tiền sẽ được cập nhật sau khi kết thúc ván chơi.");
					} else {
						showNotificationmsg ("Bạn đã nhận được " + MPHelper.FormatGameMoney (MoneyAdd)+appConfig.gameConFig.Currency + ". Số dư hiện tại là " + MPHelper.FormatGameMoney (cash)+appConfig.gameConFig.Currency);
						UserModel _playerSelf = _MatchManager.GetPlayerByUid (myPlayer.Uid);
						_playerSelf.Money = myPlayer.Money;
						_playerSelf.PlayerUI.GetComponent<IngamePlayerController> ().UpdatePlayerMoney (_playerSelf);
					}
				}));
			});
		break;
	case 67://thông tin người chơi
			// Kick appears only for the listed game ids, only when the local player owns the
			// table, and never on the local player's own profile.
			Task.Run (() => {
				ProfileModel profileModel = new ProfileModel ();
				profileModel.PasterDataInGame (response);
                UnityMainThreadDispatcher.Instance().Enqueue(() => {
                    GameObject _popupUserProfile = Instantiate(GameUIInstance.GetPopupUserProfile());
                    _popupUserProfile.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>().showDialog(true);
                    _popupUserProfile.GetComponent<CanvasManager>().Dialog.GetComponent<ProfileCompoment>().setDataProfile(profileModel);
                    if (_MatchManager.GameId == 13 || _MatchManager.GameId == (int)MPGameId.TLMN || _MatchManager.GameId == 7 || _MatchManager.GameId == 12 || _MatchManager.GameId == (int)MPGameId.XITO || _MatchManager.GameId == (int)MPGameId.BACAY || _MatchManager.GameId == 3 || _MatchManager.GameId == (int)MPGameId.PHOM) {
                        if (_MatchManager.OwnerID == myPlayer.Uid && profileModel.Uid != myPlayer.Uid) {
                            _popupUserProfile.GetComponent<CanvasManager>().Dialog.GetComponent<ProfileCompoment>().btnKick.SetActive(true);
                            _popupUserProfile.GetComponent<CanvasManager>().Dialog.GetComponent<ProfileCompoment>()._matchID = _MatchManager.Match_id;
                        }
                    }
                });
			});
		break;
        }
	}

    /// <summary>
    /// Empty hook that subclasses override to clear a leaving player's seat. Callers invoke it
    /// before RemovePlayerOut while the UserModel is still in the list.
    /// </summary>
    public virtual void UICancelMatch(int uid)
    {
    }
    /// <summary>
    /// Sends the ready request and resets every seat and the centre cards at once, without waiting
    /// for the server. The Ready button itself is disabled when the tag 61 response for the local
    /// uid comes back.
    /// </summary>
    public void ReadyAction()
    {
        UDPConnection.getInstance().sendRequest(RequestDataModel.ReadyAction(_MatchManager.Match_id));
		for (int i = 0; i < _MatchManager.ListPlayer.Count; i++) {
			_MatchManager.ListPlayer [i].PlayerUI.GetComponent<IngamePlayerController> ().ResetUI ();
		}
		if (CenterPlayingCard != null) {
			CenterPlayingCard.GetComponent<CenterCardPlaying> ().ResetCardPlay ();
		}
    }
    /// <summary>
    /// Same pattern as ReadyAction, but sends the start request.
    /// </summary>
    public void StartAction()
    {
		UDPConnection.getInstance().sendRequest(RequestDataModel.StartMatchAction(_MatchManager.Match_id));
		for (int i = 0; i < _MatchManager.ListPlayer.Count; i++) {
			_MatchManager.ListPlayer [i].PlayerUI.GetComponent<IngamePlayerController> ().ResetUI ();
		}
		if (CenterPlayingCard != null) {
			CenterPlayingCard.GetComponent<CenterCardPlaying> ().ResetCardPlay ();
		}
    }

	/// <summary>
	/// Only the popup's btn1 is wired; any other button just leaves the popup without quitting.
	/// </summary>
	public override void BackAction ()
	{ 
		GameObject popup = Instantiate (GameUIInstance.GetPopup ());
		popup.GetComponent<CanvasManager> ().Dialog.GetComponent<DialogManager> ().setNotificationText ("Bạn có muốn thoát game không?");
		popup.GetComponent<CanvasManager> ().Dialog.GetComponent<DialogManager> ().showDialog (true);
		Button btn1 = popup.GetComponent<CanvasManager> ().Dialog.GetComponent<DialogManager> ().btn1.GetComponent<Button> ();
		btn1.onClick.AddListener (() => {
			QuitMatch ();
		});
	}
	/// <summary>
	/// Only sends the request and shows progress; the scene change happens when the server's tag 6
	/// response names the local uid.
	/// </summary>
	public void QuitMatch(){
		UDPConnection.getInstance().sendRequest(RequestDataModel.QuitMatch(_MatchManager.Match_id));
		showProgressLoading("Thoát game...");
    }
	public void ChatAction()
	{
		if (PopupChatInGame != null) 
		{
			if (PopupChatInGame.activeSelf) {
				PopupChatInGame.SetActive (false);
			} else {
				PopupChatInGame.SetActive (true);
			}
		}
    }
    public void MoneyAction()
    {

    } 
	
    /// <summary>
    /// The overlay is hidden again by the next response whose tag is nonzero.
    /// </summary>
    public void showProgressLoadingIngame(string msg)
    {
        LoadingIngame.SetActive(true);
        LoadingIngame.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>().contentText.text = msg;
    }

	
    /// <summary>
    /// A zero amount shows nothing. Otherwise, after the delay, a money_text prefab is spawned as a
    /// child of the target and destroyed after 4 seconds.
    /// </summary>
    public IEnumerator ShowWinMoney(long moneyWin, GameObject _gameObject, float delay){
		if (moneyWin == 0)
			yield break;
		yield return new WaitForSeconds(delay);
        Debug.Log("win money:  " + moneyWin);
        GameObject moneyPref = (GameObject)Resources.Load("prefab/money_text");
        GameObject money = Instantiate(moneyPref, _gameObject.transform.position, Quaternion.identity);
        money.name = "money_text";
        money.SetActive(true);
        money.transform.SetParent(_gameObject.transform);
        money.GetComponent<NumberController>().Init(moneyWin);
        Destroy(money, 4.0f);
    }
    public void InGameAction(int _action)
    {
        // The int comes from UI bindings and is cast straight to InGameTag. Tags without a case
        // body do nothing here.
        InGameTag inGameTag = (InGameTag)_action;
        switch (inGameTag)
        {
            case InGameTag.TagBack:
                GameObject popup = Instantiate(GameUIInstance.GetPopup());
                popup.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>().setNotificationText("Bạn có muốn thoát game không?");
                popup.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>().showDialog(true);
                Button btn1 = popup.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>().btn1.GetComponent<Button>();
                btn1.onClick.AddListener(() =>
                {
                    QuitMatch();
                });
                break;
            case InGameTag.TagChat:
                break;
            case InGameTag.TagMoney:
                break;
            case InGameTag.TagNetWork:
                break;
            case InGameTag.TagInvited:
                break;
            case InGameTag.TagBackBacay:
				BackAction ();
                break;
            case InGameTag.TagSetting:
                GameObject popupSetting = Instantiate(GameUIInstance.GetPopupSetting());
                popupSetting.SetActive(true);
                popupSetting.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>().showDialog(true);
                break;

        }
    }

	/// <summary>
	/// Waits 1.5 seconds, then refreshes every seat's money and zeroes MoneyBet. Players flagged
	/// IsOutGame are removed, and the game goes to RoomScene when that player is the local one.
	/// </summary>
	public IEnumerator UpdatePlayerEnd(){
        yield return new WaitForSeconds (1.5f);
        // Iterates a copy, because RemovePlayerOut shrinks ListPlayer during the loop.
        List<UserModel> newList = new List<UserModel>(_MatchManager.ListPlayer);
        for (int i = 0; i < newList.Count; i++) {
            UserModel _user = newList [i];
            _user.PlayerUI.GetComponent<IngamePlayerController>().UpdatePlayerMoney(_user);
            _user.MoneyBet = 0;
            if (_user.IsOutGame)
            {
                if (_user.Uid == myPlayer.Uid)
                {
                    myPlayer.IsOutGame = true;
					goToScecen ("RoomScene");
                }else
                {
                    UICancelMatch(_user.Uid);
                }
                _MatchManager.RemovePlayerOut(_user);
            }
        }
		// Frees assets no longer referenced after seats and their objects were removed.
		Resources.UnloadUnusedAssets ();
    }
	/// <summary>
	/// After 4 seconds, seats and centre cards are reset only if no new match has started in the
	/// meantime, so a fresh deal is not wiped.
	/// </summary>
	public IEnumerator ResetMatchUI(){
		yield return new WaitForSeconds (4.0f);
		if (_MatchManager.IsPlaying == false) {
			for (int i = 0; i < _MatchManager.ListPlayer.Count; i++) {
				_MatchManager.ListPlayer [i].PlayerUI.GetComponent<T> ().ResetUI ();
			}
			if (CenterPlayingCard != null) {
				CenterPlayingCard.GetComponent<CenterCardPlaying> ().ResetCardPlay ();
			}
		}
	}
    public void moveChip(GameObject from, GameObject to) {
    }
	/// <summary>
	/// Lerps from the current position with a factor equal to the time elapsed so far. At deltaTime
	/// 0.016 the first frame covers 1.6% of the remaining gap and the next 3.2% of what is left.
	/// Once the sum reaches 1, after about one second, Lerp returns the target exactly, so Unity's
	/// approximate Vector3 equality ends the loop.
	/// </summary>
	IEnumerator MoveFunction(GameObject chipmove, Vector3 to){
		float timeSinceStarted = 0f;
		while (true) {
			timeSinceStarted += Time.deltaTime;
			chipmove.transform.position = Vector3.Lerp (chipmove.transform.position, to, timeSinceStarted);
			if (chipmove.transform.position == to) {
				yield break;
			}
			yield return null;        
		}
	}
}
