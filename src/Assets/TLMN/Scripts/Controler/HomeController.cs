/*
 * Runs the home (game-selection) screen, with behaviour shared through BaseGameController state
 * such as myPlayer, appConfig and MusicBg. Start marks the UDP connection as logged in and shows
 * the unread-message badge. It then keeps a single background-music object alive across scenes,
 * resends a pending rejoin request, and fills the headline and event texts from
 * appConfig.gameConFig. Game buttons store the chosen id in appConfig.gameID before loading the
 * next scene, and server replies passed to pasterDataResponse refresh the event and headline
 * texts. The back action asks before logging out, and the arrow buttons animate a horizontal
 * ScrollRect whose arrows CheckScroll shows or hides.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;
using UnityEngine.SceneManagement;
using Facebook.Unity;

public class HomeController : BaseGameController {
	[SerializeField] GameObject BgMusic;
	[SerializeField] Text TxtEventRate;
	[SerializeField] Text TxtEventMsg;
	[SerializeField] GameObject UnReadMsg;
	[SerializeField] GameObject ThongBao;
	[SerializeField] Text TxtUnReadMsg;
	[SerializeField] GameObject BtnCashOut;
	protected override void Start () {
		base.Start ();
		UDPConnection.getInstance ().setLogged (true);


        // The badge is only switched on here; hiding it when the count falls to zero is done by
        // UpdateUnReadMSg.
        if (myPlayer.UnreadMsg>0)
        {
            UnReadMsg.SetActive(true);
            TxtUnReadMsg.text = myPlayer.UnreadMsg.ToString();
        }

        // When MusicBg already holds an object from an earlier visit, this scene's copy is
        // destroyed so only one music source exists; on the first visit this scene's object is
        // adopted.
        if (MusicBg == null)
        {
            MusicBg = BgMusic;
        }
        else
        {
            Destroy(BgMusic);
        }

        // Keeps the music alive through later scene loads; LoginController.Start destroys it again
        // when the login screen opens.
        DontDestroyOnLoad(MusicBg);
        // Music on/off follows appConfig.BackGroundSound, and activeSelf is checked first so
        // SetActive is only called on an actual change.
        if (appConfig.BackGroundSound)
        {
            if (!MusicBg.activeSelf)
            {
                MusicBg.SetActive(true);
            }
        }
        else
        {
            if (MusicBg.activeSelf)
            {
                MusicBg.SetActive(false);
            }
        }

		// A positive MatchReJoined holds the match to return to. Each branch sets it to -1
		// afterwards so the next Start does not send the rejoin again.
		if (myPlayer.MatchReJoined > 0) {
			// Channel 18 opens the "Tai Xiu" scene directly without a join request, PHOM sends
			// NewJoinGame, and every other channel sends JoinGame with the match id as a string.
			if (myPlayer.channel == 18)
			{
				showProgressLoading("Vào bàn...");
				appConfig.gameID = myPlayer.channel;
				UnityEngine.SceneManagement.SceneManager.LoadScene ("Tai Xiu");
				myPlayer.MatchReJoined = -1;
			}
			else if (myPlayer.channel == (int)MPGameId.PHOM)
			{
				MPHelper.DebugLog ("select Match: " + myPlayer.MatchReJoined);
				appConfig.gameID = myPlayer.channel;
				UDPConnection.getInstance ().sendRequest (RequestDataModel.NewJoinGame (false, myPlayer.MatchReJoined.ToString (), myPlayer.channel));
				showProgressLoading ("Vào bàn...");
				myPlayer.MatchReJoined = -1;
			}
			else {
				MPHelper.DebugLog ("select Match: " + myPlayer.MatchReJoined);
				appConfig.gameID = myPlayer.channel;
				UDPConnection.getInstance ().sendRequest (RequestDataModel.JoinGame (false, myPlayer.MatchReJoined.ToString (), myPlayer.channel));
				showProgressLoading ("Vào bàn...");
				myPlayer.MatchReJoined = -1;
			}
		}
        

		// The cash-out button is only ever hidden here, never re-enabled.
		if (!appConfig.gameConFig.CashOut) {
			BtnCashOut.SetActive (false);
		}

        

		ThongBao.GetComponentInChildren<Text> ().text = appConfig.gameConFig.HeadLine;
		TxtEventMsg.text = appConfig.gameConFig.msgEventSafe;
		TxtEventRate.text = "+" + appConfig.gameConFig.percentSafe + "%";
		// Sets the arrow visibility for the scroll position the list starts at.
		CheckScroll ();
    }

	[SerializeField] ScrollRect ScrollGame;
	[SerializeField] GameObject ArrowLeft;
	[SerializeField] GameObject ArrowRight;


	protected override void Update () {
		base.Update ();
	}

    /// <summary>
    /// Brings the badge in line with myPlayer.UnreadMsg; it is shown with the count when the count
    /// is positive and hidden when it is zero or negative.
    /// </summary>
    public void UpdateUnReadMSg()
    {
        if (myPlayer.UnreadMsg > 0)
        {
            UnReadMsg.SetActive(true);
            TxtUnReadMsg.text = myPlayer.UnreadMsg.ToString();
        }
        else
        {
            UnReadMsg.SetActive(false);
        }
    }

	/// <summary>
	/// Set by SelectGameWin52 and cleared by the coroutine after its 0.25 s wait, so repeated taps
	/// during the animation are ignored.
	/// </summary>
	private bool isSelectGame;
	/// <summary>
	/// The button being animated, taken from EventSystem.current.currentSelectedGameObject when a
	/// game is picked.
	/// </summary>
	GameObject _btnGameSelect;
	/// <summary>
	/// Finish callback of the enlarge tween; it shrinks the button back to scale 1 over 0.1 s and
	/// clears its own onFinished so nothing chains after it.
	/// </summary>
	private void ScaleButton1() {
		TweenScale _twScale1 = TweenScale.Begin(_btnGameSelect, 0.1f, new Vector3(1f, 1f, 1f));
		_twScale1.onFinished.Clear ();
	}
    /// <summary>
    /// Snaps the tapped button to 1.2x (the duration is 0), and the tween's finish callback
    /// ScaleButton1 shrinks it back. If appConfig.checkGameID rejects the id, a notification is
    /// shown and appConfig.gameID is left unchanged. Id 18 loads "Tai Xiu" and any other accepted
    /// id loads "RoomScene", both synchronously.
    /// </summary>
    public void SelectGameID(int GameID)
    {
		bool check = appConfig.checkGameID (GameID);
		Debug.Log ("check Game id" + check.ToString() + "===" + GameID);

		_btnGameSelect = EventSystem.current.currentSelectedGameObject;
		TweenScale _twScale1 = TweenScale.Begin(_btnGameSelect, 0f, new Vector3(1.2f, 1.2f, 1.2f));
		_twScale1.onFinished.Clear ();
		EventDelegate.Add(_twScale1.onFinished, ScaleButton1);
		if (!check) {
			showNotificationmsg ("Game đang được phát triển, bạn vui lòng đợi bản cập nhật sau.");
		}
		else if (GameID == 18) {
			appConfig.gameID = GameID;
			UnityEngine.SceneManagement.SceneManager.LoadScene("Tai Xiu");
		} 
		else {
			appConfig.gameID = GameID;
			UnityEngine.SceneManagement.SceneManager.LoadScene("RoomScene");
		}


               
    }

    /// <summary>
    /// Maps the tapped button's GameObject name to a game id. "TLMN" and "SAM" load other scenes
    /// and return without touching appConfig.gameID. A name with no case leaves _gameID at 0, which
    /// is still stored before RoomScene loads.
    /// </summary>
    public void SelectGame()
    {

        string _nameObj = EventSystem.current.currentSelectedGameObject.name;
        int _gameID = 0;
        switch (_nameObj)
        {
            case "TLMN":
		UnityEngine.SceneManagement.SceneManager.LoadSceneAsync ("Profile");
                return;
            case "TLMNDL":
                _gameID = 7;
                break;
            case "SAM":
		UnityEngine.SceneManagement.SceneManager.LoadSceneAsync ("TopScene");
                return;
            case "XITO":
                _gameID = (int)MPGameId.XITO;
                break;
            case "XOCDIA":
                _gameID = 17;
                break;
            case "LIENG":
                _gameID = 13;
                break;
            case "BAUCUA":
                _gameID = 10;
                break;
            case "3CAY":
                _gameID = (int)MPGameId.BACAY;
                break;
		case "POKER":
			_gameID = 3;
			break;
		case "PHOM":
			_gameID = (int)MPGameId.PHOM;
			break;
        }
		appConfig.gameID = _gameID;
		UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("RoomScene");
   }
	/// <summary>
	/// Enlarges the button over 0.15 s and waits 0.25 s so the grow-and-shrink animation is visible
	/// before the scene changes. It then clears isSelectGame, so a rejected id also unlocks
	/// selection, shows a loading popup and loads the scene asynchronously.
	/// </summary>
	private IEnumerator ScaleAndSelectGame(int GameID) {
		bool check = appConfig.checkGameID (GameID);
		Debug.Log ("check Game id" + check.ToString() + "===" + GameID);

		TweenScale _twScale1 = TweenScale.Begin(_btnGameSelect, 0.15f, new Vector3(1.2f, 1.2f, 1.2f));
		_twScale1.onFinished.Clear ();
		EventDelegate.Add(_twScale1.onFinished, ScaleButton1);
		yield return new WaitForSeconds (0.25f);
		isSelectGame = false;
		if (!check) {
			showNotificationmsg ("Game đang được phát triển, bạn vui lòng đợi bản cập nhật sau.");
		}
		else if (GameID == 18) {
			appConfig.gameID = GameID;
			showProgressLoading("Vào bàn...");
			UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("Tai Xiu");
		} 
		else {
			showProgressLoading ("Đang tải dữ liệu...");
			appConfig.gameID = GameID;
			UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("RoomScene");
		}
	}
	public void SelectGameWin52(int GameID)
	{
		// Drops taps while a previous selection coroutine is still waiting.
		if (isSelectGame)
			return;
		isSelectGame = true;
		_btnGameSelect = EventSystem.current.currentSelectedGameObject;
		StartCoroutine (ScaleAndSelectGame (GameID));
	}

    /// <summary>
    /// Key "0" carries the command type and key "9" the result code; a null or zero result code
    /// ends handling. Unlike LoginController, "0" is read before the null check, so it must be
    /// present in every response.
    /// </summary>
    public override void pasterDataResponse(IDictionary response)
    {
        base.pasterDataResponse(response);

        String TypeID = response["0"].ToString();

        if (response["9"] == null)
        {
            return;
        }

        int resultCode = Convert.ToInt32(response["9"].ToString());
        if (resultCode == 0)
        {
            return;
        }
        switch (int.Parse(TypeID))
        {
            case (int)MPCommandCode.LOTO_TYPE_3_UPDATE:
			TxtEventMsg.text = appConfig.gameConFig.msgEventSafe;
			TxtEventRate.text = "+" + appConfig.gameConFig.percentSafe + "%";
                break;
            case 71:

                break;
            // The new headline is applied through UnityMainThreadDispatcher so the Text is changed
            // on the main thread.
            case 0:
                if (response["2"] != null)
                {
                    String msg = response["2"].ToString();
					UnityMainThreadDispatcher.Instance().Enqueue(() =>
						{
							ThongBao.GetComponentInChildren<Text> ().text = msg;
				})
                      ;
                }
                break;
        }
    }

    /// <summary>
    /// Resets LastChanelLogin to 0 and saves it, so LoginController.Start will not auto-login on
    /// the next launch.
    /// </summary>
    private void LogOutAccount()
    {
        UDPConnection.getInstance().sendRequest(RequestDataModel.LogOutGame());
        goToScecen("LoginScene");

        appConfig.LastChanelLogin = 0;
        appConfig.SaveAppConfig();
    }

    /// <summary>
    /// Opens a fresh confirmation popup; only its btn1 is wired, and it triggers LogOutAccount.
    /// </summary>
    public override void BackAction()
    {
        GameObject popup = Instantiate(GameUIInstance.GetPopup());
        popup.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>().setNotificationText("Bạn có muốn đăng xuất  game không?");
        popup.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>().showDialog(true);
        var clicker = popup.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>().btn1.GetComponent<Button>();
        clicker.onClick.AddListener(() =>
            {
                this.LogOutAccount();
            });

    }

    //**win52 Action

    IEnumerator ScrollToLeft()
    {
        // Moves the scrollbar 0.2 toward 0 every 0.05 s. For example, starting at 0.5 the values
        // are 0.3, 0.1, then -0.1, which is clamped to 0 after the wait and ends the loop after
        // three steps.
        float _curValue = ScrollGame.horizontalScrollbar.value;
        do
        {
            _curValue -= 0.2f;
            ScrollGame.horizontalScrollbar.value = _curValue;
            yield return new WaitForSeconds(0.05f);

            if (_curValue < 0)
            {
                _curValue = 0;
            }
            ScrollGame.horizontalScrollbar.value = _curValue;

        } while (_curValue > 0);
    }
    /// <summary>
    /// Mirror of ScrollToLeft toward 1. For example, starting at 0.5 the values are 0.7, 0.9, then
    /// 1.1, which is clamped to 1 and ends the loop.
    /// </summary>
    IEnumerator ScrollToRight()
    {
        float _curValue = ScrollGame.horizontalScrollbar.value;
        do
        {
            _curValue += 0.2f;
            ScrollGame.horizontalScrollbar.value = _curValue;
            yield return new WaitForSeconds(0.05f);

            if (_curValue >= 1)
            {
                _curValue = 1;
            }
            ScrollGame.horizontalScrollbar.value = _curValue;

        } while (_curValue < 1);
    }
    public void LeftBtnScrollAction()
    {
        StartCoroutine(ScrollToLeft());
    }
    public void RightBtnScrollAction()
    {
        StartCoroutine(ScrollToRight());
    }
    /// <summary>
    /// Hides the left arrow when the scrollbar value is below 0.1 and the right arrow when it is
    /// above 0.9, so a position of 0.05 shows only the right arrow.
    /// </summary>
    public void CheckScroll()
    {
        if (ScrollGame.horizontalScrollbar.value < 0.1)
        {
            if (ArrowLeft.activeSelf)
            {
                ArrowLeft.SetActive(false);
            }
        }
        else if (!ArrowLeft.activeSelf)
        {
            ArrowLeft.SetActive(true);
        }


        if (ScrollGame.horizontalScrollbar.value > 0.9)
        {
            if (ArrowRight.activeSelf)
            {
                ArrowRight.SetActive(false);
            }
        }
        else if (!ArrowRight.activeSelf)
        {
            ArrowRight.SetActive(true);
        }
    }

    
}
