/*
 * Serves as the shared base controller for the game's Unity scenes. It keeps static state that
 * lives across scene loads (player, config, shop list, loading popup) and, in Update, takes at
 * most one queued server response per frame from GlobalData.ListRespone into pasterDataResponse.
 * That handler reads the command in key "0" and the state in key "9", deals with kick and error
 * cases first, then switches on the command to update shared models, load scenes, refresh the
 * player panel or pass the dictionary to a controller on currentPopup. Work started with Task.Run
 * hands Unity object access back through UnityMainThreadDispatcher.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using BeardedManStudios.Threading;

public class BaseGameController : MonoBehaviour
{

    /// <summary>
    /// Set in Start to the controller of the most recently started scene. Queued lambdas use it to
    /// reach the live scene's PlayerUI and notification helper.
    /// </summary>
    public static BaseGameController topController;

    /// <summary>
    /// Static shop catalogue shared across scenes. Start requests it only while it is empty, and
    /// LOTO_TYPE_3_UPDATE responses that carry key "j" clear and refill it.
    /// </summary>
    public static List<ShopModel> ListShop = new List<ShopModel>();
    /// <summary>
    /// While true, Update stops taking responses. Game and room responses set it before a scene
    /// change, and the next scene's Start clears it, so queued responses wait for the new
    /// controller.
    /// </summary>
    public static bool onChangeScene = false;
    /// <summary>
    /// Logged-in user shared across scenes; created by the first login response. Ping and shop
    /// requests are made only when its Uid is above zero.
    /// </summary>
    public static UserModel myPlayer;
    /// <summary>
    /// Created and loaded by the first Start only, then reused by every later scene controller
    /// because the static field outlives scene loads.
    /// </summary>
    public static AppConfig appConfig;
    protected UDPConnection gameSocket;
    /// <summary>
    /// Ping timer; when nothing is assigned in the inspector, Start adds one. Every response that
    /// reaches pasterDataResponse sets its timeRemaining back to 15.
    /// </summary>
    [SerializeField]
    protected SysazaTimer pingServer;
    /// <summary>
    /// Background music object; Start only switches it on or off to match appConfig.BackGroundSound
    /// and skips it when null.
    /// </summary>
    public static GameObject MusicBg;
    /// <summary>
    /// Static loading popup shared across scenes; showProgressLoading creates it on demand, and
    /// hideProgressLoading clears it.
    /// </summary>
    [SerializeField]
    public static GameObject popupLoading;
    [SerializeField]
    public GameObject PlayerUI;

    /// <summary>
    /// Money/shop popup; MoneyPopupAction instantiates it on first use and keeps it through scene
    /// loads. SERVER_ADD_MONEY drives its ShopController when it exists.
    /// </summary>
    [SerializeField]
    GameObject PopupMoney;

    /// <summary>
    /// Dialog of the last popup that OutGameAction registered. Several response commands are
    /// forwarded only to the matching controller on this object and are dropped while it is null.
    /// </summary>
    public GameObject currentPopup;

    public bool isFinishLoad = false;
    /// <summary>
    /// When set, game and room responses activate this preloaded scene instead of loading a scene
    /// by name.
    /// </summary>
    public AsyncOperation loadSceneAsync;
    /// <summary>
    /// Runs per scene. appConfig must exist before the music check and ping setup read it, and
    /// topController must be set before queued responses or helpers refer to it.
    /// </summary>
    protected virtual void Start()
    {
        // Lets the game keep updating while in the background and stops the screen from sleeping.
        Application.runInBackground = true;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        // Releases assets no longer referenced after the previous scene.
        Resources.UnloadUnusedAssets();
        if (appConfig == null)
        {
            appConfig = new AppConfig();
            appConfig.GetAppConfig();
        }
        if (MusicBg != null)
        {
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
        }

        BaseGameController.topController = this;
        // The dispatcher runs queued actions on Unity's main thread, and pasterDataResponse
        // depends on it, so one is added when the scene object lacks it.
        if (base.gameObject.GetComponent<UnityMainThreadDispatcher>() == null)
        {
            base.gameObject.AddComponent<UnityMainThreadDispatcher>();
        }
        MPHelper.getGameScale();

        appConfig.Version = Application.version;
        // Only a logged-in user gets a ping payload; otherwise the new timer is given null data.
        if (pingServer == null)
        {
            pingServer = gameObject.AddComponent<SysazaTimer>();
            if (myPlayer!=null && myPlayer.Uid > 0)
            {
                pingServer.dataSend = RequestDataModel.PingToServer();
            }
            else
            {
                pingServer.dataSend = null;
            }
        }
        // The flag is cleared here so the kick notice appears only once.
        if (appConfig.kickOut)
        {
            appConfig.kickOut = false;
            showNotificationmsg("Bạn đã bị kick ra khỏi bàn.");
        }
        GameUIInstance.InitInstance();
        if (PlayerUI != null && myPlayer != null)
        {
            PlayerUI.GetComponent<OutGamePlayerController>().LoadPlayerData(myPlayer);
        }
        // Shop list is fetched once per session; the HTTP reply is pushed onto the response queue
        // and parsed by a later Update.
        if (myPlayer != null && myPlayer.Uid > 0 && ListShop.Count == 0)
        {
            StartCoroutine(WaitForHttpRequest(RequestDataModel.GetShopList()));
        }
        // Reopens response handling that a game or room response paused before this scene loaded.
        onChangeScene = false;
    }

    void Awake()
    {
        // Awake runs before Start, so the 60 FPS cap is in place before any scene setup.
        Application.targetFrameRate = 60;
    }

    protected virtual void Update()
    {
        // Handles one response per frame at most. The entry is cast to IDictionary before
        // dispatch.
        if (GlobalData.ListRespone.Count > 0 && !onChangeScene)
        {
            lock (GlobalData.ListRespone.SyncRoot)
            {
                this.pasterDataResponse((System.Collections.IDictionary)GlobalData.ListRespone.Dequeue());
            }
            // Heap size is shown in whole megabytes by integer division, for example 52,428,800
            // bytes / 1,048,576 = 50.
            Debug.Log("Total allocated memory : " + GC.GetTotalMemory(false) / (1024 * 1024) +" Mb");
        }
    }

    public void goToScecen(string scene)
    {
        SceneManager.LoadScene(scene);
    }

    /// <summary>
    /// With a popup already present only its text changes; otherwise the prefab is loaded from
    /// Resources, instantiated, shown and kept through scene loads, so repeated calls just replace
    /// the message.
    /// </summary>
    public void showProgressLoading( string msg)
    {
        if (popupLoading != null)
        {
            popupLoading.GetComponent<LoadingController>().Content.text = msg;
        }
        else
        {
            GameObject _popUp = Resources.Load("Popups/PopUpLoading") as GameObject;
            popupLoading = Instantiate(_popUp);
            _popUp.SetActive(true);
            popupLoading.GetComponent<LoadingController>().Content.text = msg;
            popupLoading.GetComponent<LoadingController>().ShowLoading(true);
            DontDestroyOnLoad(popupLoading);
        }
    }

    /// <summary>
    /// Does nothing when no popup exists. The object is destroyed half a second later, but the
    /// static reference is cleared at once, so the next show builds a fresh popup.
    /// </summary>
    public void hideProgressLoading()
    {
        if(popupLoading != null)
        {
            popupLoading.GetComponent<LoadingController>().ShowLoading(false);
            Destroy(popupLoading, 0.5f);
            popupLoading = null;
        }
    }

    /// <summary>
    /// Each call creates a new dialog that is not kept through scene loads. The instance is
    /// returned so callers can attach effects, as the coin animation does.
    /// </summary>
    public GameObject showNotificationmsg(string msg)
    {
		GameUIInstance.InitInstance();
        GameObject notification = Instantiate(GameUIInstance.GetNotificationOutGame());
        notification.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>().setNotificationText(msg); 
        notification.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>().showDialog(true);
        return notification;
    }

    /// <summary>
    /// Keys used: "0" command code, "9" state, "2" message text. Order matters: kick, then failure
    /// state, then state 2, then the command switch; each of the first three returns early.
    /// </summary>
    public virtual void pasterDataResponse(System.Collections.IDictionary response)
    {
        MPHelper.DebugLog("pasterDataResponse: " + response.ToString());
        // int.Parse throws FormatException when this value is not numeric, so the whole response
        // is then abandoned.
        string status = response["0"].ToString();
        pingServer.timeRemaining = 15;
        // The kick dialog is kept with DontDestroyOnLoad so it stays visible after LoginScene
        // loads; nothing else in the response is handled.
        if (int.Parse(status) == (int)MPCommandCode.SEVER_KICK_USER)
        {
            string msg = response["2"].ToString();
            UnityMainThreadDispatcher.Instance().Enqueue(() =>
            {
                GameObject notification = Instantiate(GameUIInstance.GetNotificationOutGame());
                notification.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>().setNotificationText(msg);
                notification.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>().showDialog(true);
                DontDestroyOnLoad(notification);
                goToScecen("LoginScene");
            });
            return ;
        }
        // Example: "0" = "5" with "9" = "0" is treated as a failure; the loading popup is hidden
        // and key "2" is shown only when it is non-empty.
        int _state = Convert.ToInt32(response["9"].ToString());
        if (_state == 0 && int.Parse(status) != 0)
        {
            UnityMainThreadDispatcher.Instance().Enqueue(() =>
            {
                hideProgressLoading();
                if (response["2"] != null && response["2"].ToString().Length > 0)
                {
                    showNotificationmsg(response["2"].ToString());
                }
            });
            return ;
        }
        // State 2 ends handling for any command, showing key "2" whenever it is not null, even
        // when empty.
        if(_state == 2)
        {
            UnityMainThreadDispatcher.Instance().Enqueue(() =>
            {
                hideProgressLoading();
                if (response["2"] != null)
                {
                    showNotificationmsg(response["2"].ToString());
                }
            });
            return;
        }
        // For the remaining non-zero commands the loading popup is hidden before the switch;
        // command 0 leaves it up.
        if(int.Parse(status)!= 0)
        {
            UnityMainThreadDispatcher.Instance().Enqueue(() =>
            {
                hideProgressLoading();
            });
        }
        switch (int.Parse(status))
        {
            // Creates the player on first login; parsing, marking the UDP connection logged in and
            // loading HomeScene all run on the main thread.
            case (int)MPCommandCode.SERVER_LOGIN:
                    if (myPlayer == null)
                    {
                        myPlayer = new UserModel();
                    }
                    UnityMainThreadDispatcher.Instance().Enqueue(() =>
                    {
                        myPlayer.PasterDataLogin(response);
                        UDPConnection.getInstance().setLogged(true);
                        SceneManager.LoadScene("HomeScene");
                    });
                break;
            // Parses the new game off the main thread and stores it in GlobalData.newGame before
            // the scene switch is queued. myPlayer must already exist here.
            case (int)MPCommandCode.SERVER_PLAY_GAME:
				BeardedManStudios.Threading.Task.Run (() => {
					NewGameModel _gameModel = new NewGameModel();
					_gameModel.pasterData(response);
					GlobalData.newGame = _gameModel;
					myPlayer.Owner = true;

				// Set before the scene load is queued so Update stops taking responses at once.
				onChangeScene = true;
					UnityMainThreadDispatcher.Instance().Enqueue(() =>
						{
							if(loadSceneAsync!=null)
							{
								loadSceneAsync.allowSceneActivation = true;
					} else 
					{
							string _scene = MPHelper.getNameScenePlay (appConfig.gameID);
							SceneManager.LoadScene(_scene);
					}
				});
				},0);
                break;
            // Builds the match state for appConfig.gameID; PHOM uses its own join parser, and
            // players are reordered for every game except TLMN and XITO. The result is stored in
            // GlobalData.matchManager before the scene switch.
            case (int)MPCommandCode.JOIN_ROOM:
				BeardedManStudios.Threading.Task.Run (() => {

                    MatchManager _gameModel = new MatchManager();
                    _gameModel.GameId = appConfig.gameID;
                        if (_gameModel.GameId == (int)MPGameId.PHOM)
                        {
                            _gameModel.PasterDataPhomJoin(response);
                        }
                        else
                        {
                            _gameModel.pasterDataMatch(response);
                        }
				onChangeScene = true;
                if (_gameModel.GameId != (int)MPGameId.TLMN && _gameModel.GameId != (int)MPGameId.XITO )
                {
                    _gameModel.ReSortPlayer();
                }
                GlobalData.matchManager = _gameModel;

                    UnityMainThreadDispatcher.Instance().Enqueue(() =>
						{
							if(loadSceneAsync!=null)
							{
								loadSceneAsync.allowSceneActivation = true;
					} else 
					{
							string _scene = MPHelper.getNameScenePlay (appConfig.gameID);
   		                     SceneManager.LoadScene(_scene);
                            }
						});
				},0);
                break;
            case (int)MPCommandCode.LOTO_TYPE_3_UPDATE:

			// Key "a" is parsed with the invariant culture, so "0.5" reads the same on any device
			// locale; the event message and percent go into gameConFig.
			BeardedManStudios.Threading.Task.Run (() => {
				if (response ["a"] != null)
				{
					string eventSafeMsg = response ["2"].ToString ();
					float percenSafe = Convert.ToSingle (response ["a"], System.Globalization.CultureInfo.InvariantCulture);
					appConfig.gameConFig.msgEventSafe = eventSafeMsg;
					appConfig.gameConFig.percentSafe = percenSafe;
				}

				UnityMainThreadDispatcher.Instance().Enqueue(() =>
					{
						// The shop list is replaced only when key "j" is present; each entry is a
						// dictionary parsed into one ShopModel.
						if (response ["j"] == null) return;
						ListShop.Clear();
						IList _shopsList = (IList)response ["j"];
						for (int i = 0; i < _shopsList.Count; i++) {
							IDictionary _data = (IDictionary)_shopsList [i];
							ShopModel _shop = new ShopModel ();
							_shop.PasterDataInGame (_data);
							ListShop.Add (_shop);
						}
					});
				},0);
                break;
            case (int)MPCommandCode.SERVER_ADD_MONEY:

				BeardedManStudios.Threading.Task.Run (() => {
				// Key "30" carries the new balance and key "2" the message; both are parsed off
				// the main thread.
				long _addMoney = long.Parse (response ["30"].ToString ());
				string _addMoneyMsg = response ["2"].ToString ();

				UnityMainThreadDispatcher.Instance().Enqueue(() =>
					{

					// Replaces the balance rather than adding to it.
					myPlayer.Money = _addMoney; 

					GameObject _popUpNoti = showNotificationmsg(_addMoneyMsg); 
					if(PopupMoney != null) 
                    {
                        // The notification becomes the shop controller's canvas before CardSuccess
                        // runs.
                        PopupMoney.GetComponent<ShopController>().Canvas = _popUpNoti;
                        PopupMoney.GetComponent<ShopController>().CardSuccess();
                    }
					if(PlayerUI!=null && myPlayer!=null) 
                    {
						PlayerUI.GetComponent<OutGamePlayerController>().LoadPlayerData(myPlayer);
                    }
				});
				},0);
                break;
            case (int)MPCommandCode.SERVER_SEND_CODE_HOST_CALLBACK:
                UnityMainThreadDispatcher.Instance().Enqueue(() =>
                {
                    // Key "5" is the new balance; parsing and display both happen on the main
                    // thread here.
                    long _cash = long.Parse(response["5"].ToString());
                    myPlayer.Money = _cash;
                    string _msg = response["2"].ToString();
                    showNotificationmsg(_msg);
                    if (PlayerUI != null && myPlayer != null)
                    {
                        PlayerUI.GetComponent<OutGamePlayerController>().LoadPlayerData(myPlayer);
                    }
                });
                break;
            case (int)MPCommandCode.SERVER_ADD_MONEY_NEW:

                BeardedManStudios.Threading.Task.Run (() => {
                // Key "5" is the resulting balance and key "6" the amount received; both feed the
                // formatted message with the configured currency.
                long _cash = long.Parse(response["5"].ToString());
                long _MoneyAdd = long.Parse(response["6"].ToString());
                UnityMainThreadDispatcher.Instance().Enqueue(() =>
                    {
                        myPlayer.Money = _cash;
                        // Money is refreshed through topController.PlayerUI; the coin effect then
                        // flies from the notification to this controller's PlayerUI with a
                        // (30,70,0) offset.
                        if (topController.PlayerUI != null && myPlayer != null)
                        {
                            topController.PlayerUI.GetComponent<OutGamePlayerController>().UpdatePlayerMoney(myPlayer);
                            GameObject noti = showNotificationmsg("Bạn đã nhận được " + MPHelper.FormatGameMoney(_MoneyAdd) + " "+appConfig.gameConFig.Currency + ". Số dư hiện tại là " + MPHelper.FormatGameMoney(_cash)+ " "+appConfig.gameConFig.Currency);
                            if(PlayerUI != null)
                            {
                                ShowCoin(noti, noti, PlayerUI, new Vector3(30,70,0));
                            }
                    
                        }
                    });
                    },0);
                break;
            case (int)MPCommandCode.LUCKYSPIN_VALUE:
            case (int)MPCommandCode.LUCKYSPIN_KEY:
            case (int)MPCommandCode.LUCKYSPIN_KEY_VALUE:
                // These cases run on the calling thread without the dispatcher and reach a
                // controller only when the current popup carries that component.
                if (currentPopup == null) break;
                MoveMoneyController mmController = currentPopup.GetComponent<MoveMoneyController>();

                if (mmController != null)
                {
                    mmController.pasterDataResponse(response);
                }
                break;
            case (int)MPCommandCode.SERVER_RECORD_CASH:
            case (int)MPCommandCode.SERVER_RECORD_CHIP:
                // A record response is offered to each of three controllers; every one present on
                // the current popup receives it.
                if (currentPopup == null) break;
                TopController topListController = currentPopup.GetComponent<TopController>();

                if (topListController != null)
                {
                    topListController.pasterDataResponse(response);
                }
                FriendsController fController = currentPopup.GetComponent<FriendsController>();

                if (fController != null)
                {
                    fController.pasterDataResponse(response);
                }
                ProfileControll ppController = currentPopup.GetComponent<ProfileControll>();

                if (ppController != null)
                {
                    ppController.pasterDataResponse(response);
                }
                break;
            case (int)MPCommandCode.TOPUP_BANK_CODE_CONFIG:
            case (int)MPCommandCode.TOPUP_BANK_AUTO:
                if (currentPopup == null) break;
                CashOutController casController = currentPopup.GetComponent<CashOutController>();

                if (casController == null) break;
                casController.pasterDataResponse(response);
                break;
            case (int)MPCommandCode.SERVER_NOTIFICATION_EVENT_UPDATE:
            case (int)MPCommandCode.USER_FULL_PROFILE:
                if (currentPopup == null) break;
                EventController eventController = currentPopup.GetComponent<EventController>();

                if (eventController == null) break;
                eventController.pasterDataResponse(response);
                break;
            case (int)MPCommandCode.SERVER_SEND_REQUEST_FRIEND:
            case (int)MPCommandCode.SERVER_RECORD_FRIEND:
            case (int)MPCommandCode.SERVER_APPROVE_FRIEND:
                if (currentPopup == null) break;
                FriendsController fsController = currentPopup.GetComponent<FriendsController>();

                if (fsController == null) break;
                fsController.pasterDataResponse(response);
                break;
            case (int)MPCommandCode.UPDATE_INFO_USER:
                if (currentPopup == null) break;
                ProfileControll profileControll = currentPopup.GetComponent<ProfileControll>();

                if (profileControll == null) break;
                profileControll.pasterDataResponse(response);
                break;
            case (int)MPCommandCode.SEND_MESSAGE:
                UnityMainThreadDispatcher.Instance().Enqueue(() =>
                {
                    if (response["2"] != null)
                    {
                        string msg = response["2"].ToString();
                        // Shown through topController, so the dialog belongs to whichever scene is
                        // current when the action runs.
                        topController.showNotificationmsg(msg);
                    }
                });
                break;
        }
    }

    public virtual void BackAction()
    {
        // Default back navigation; subclasses can override it.
        goToScecen("HomeScene");
    }

    void OnApplicationQuit()
    {
        // Disconnects the UDP connection when the app quits.
        UDPConnection.getInstance().disconnectServer();
    }

    public void OutGameAction(int _action)
    {
        // Converts a UI button's integer into GameTagAction. Popups that receive server data set
        // currentPopup; the settings popup does not, so the previous dialog stays registered, and
        // TagNotification does nothing.
        GameTagAction gameAction = (GameTagAction)_action;
        Debug.Log("_action === "+_action);
        switch (gameAction)
        {
            case GameTagAction.TagTop:
                GameObject _popUp = Instantiate(GameUIInstance.GetPopupTop());
                _popUp.SetActive(true);
                _popUp.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>().showDialog(true);
                currentPopup = _popUp.GetComponent<CanvasManager>().Dialog;
                break;
            case GameTagAction.TagSetting:
                GameObject _popUpSetting = Instantiate(GameUIInstance.GetPopupSetting());
                _popUpSetting.SetActive(true);
                _popUpSetting.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>().showDialog(true);
                break;
            case GameTagAction.TagNotification:
                break;
            case GameTagAction.TagMoney:
                MoneyPopupAction();
                break;
            case GameTagAction.TagMessages:
                // Messages and Friends open the same prefab; MsgTab picks which tab it shows.
                appConfig.MsgTab = true;
                GameObject _popUpMessages = Instantiate(GameUIInstance.GetPopupFriends());
                _popUpMessages.SetActive(true);
                _popUpMessages.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>().showDialog(true);
                currentPopup = _popUpMessages.GetComponent<CanvasManager>().Dialog;
                break;
            case GameTagAction.TagFriends:
                appConfig.MsgTab = false;
                GameObject _popUpFriends = Instantiate(GameUIInstance.GetPopupFriends());
                _popUpFriends.SetActive(true);
                _popUpFriends.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>().showDialog(true);
                currentPopup = _popUpFriends.GetComponent<CanvasManager>().Dialog;
                break;
            case GameTagAction.TagFreeChip:
                goToScecen("LuckySpinScene");
                break;
            case GameTagAction.TagFacebookFanpage:
                StartCoroutine(OpenFacebookPage());
                break;
            case GameTagAction.TagEvent:

                GameObject popUpEvent = Instantiate(GameUIInstance.GetPopupEvent());
                popUpEvent.SetActive(true);
                popUpEvent.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>().showDialog(true);
                currentPopup = popUpEvent.GetComponent<CanvasManager>().Dialog;

                break;
            case GameTagAction.TagCashOut:
                GameObject popUpDoithuong = Instantiate(GameUIInstance.GetPopupDoiThuong());
                popUpDoithuong.SetActive(true);
                popUpDoithuong.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>().showDialog(true);
                currentPopup = popUpDoithuong.GetComponent<CanvasManager>().Dialog;
                break;
            case GameTagAction.TagMyProfile:
                GameObject popUpProfile = Instantiate(GameUIInstance.GetPopupProfile());
                popUpProfile.SetActive(true);
                popUpProfile.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>().showDialog(true);
                currentPopup = popUpProfile.GetComponent<CanvasManager>().Dialog;
                break;
            case GameTagAction.TagMoveMoney:
                // With CashOut disabled a notice is shown and no popup opens.
                if (!appConfig.gameConFig.CashOut)
                {
                    showNotificationmsg("Tính năng đang phát triển.");
                    return;
                }

                GameObject popUpMoveMoney = Instantiate(GameUIInstance.GetPopupMoveMoney());
                popUpMoveMoney.SetActive(true);
                popUpMoveMoney.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>().showDialog(true);
                currentPopup = popUpMoveMoney.GetComponent<CanvasManager>().Dialog;
                break;
            case GameTagAction.TagHelp:
                Application.OpenURL(appConfig.gameConFig.HelpUrl);
                break;
        }
    }

    /// <summary>
    /// The first yield waits one frame. After the app link is opened, a pause within one second
    /// means the app was left, so the web page is opened only when no pause arrived.
    /// </summary>
    IEnumerator OpenFacebookPage()
    {
        yield return true;
        leftApp = false;
        Application.OpenURL("fb://page/000000000000000");
        yield return new WaitForSeconds(1.0f);

        if (leftApp)
        {
            leftApp = false;
        }
        else
        {
            Application.OpenURL("https://www.facebook.com/cardgamefanpage/");
        }

    }

    /// <summary>
    /// Set by OnApplicationPause and reset by OpenFacebookPage around its one-second check.
    /// </summary>
    bool leftApp = false;

    void OnApplicationPause()
    {
        // Marks that the app was paused, which OpenFacebookPage reads as the page app having
        // opened.
        leftApp = true;
    }

    private void UpdateMoneyIap(IDictionary respone)
    {
        // Key "9" is parsed as a short, so a value outside its range throws OverflowException.
        int _state = short.Parse(respone["9"].ToString());
        // State 1 shows the message and, when key "money" is present, sets the balance and reloads
        // the player panel; any other state shows the message only.
        if (_state == 1)
        {
            string msg = respone["2"].ToString();

            showNotificationmsg(msg);
            if (respone["money"] != null)
            {
                long _money = long.Parse(respone["money"].ToString());
                myPlayer.Money = _money;
                if (PlayerUI != null)
                {
                    PlayerUI.GetComponent<OutGamePlayerController>().LoadPlayerData(myPlayer);
                }
            }
        }
        else 
        {
            string msg = respone["2"].ToString();

            showNotificationmsg(msg);
        }
    }

    /// <summary>
    /// May be called from any thread; the update is deferred to Unity's main thread.
    /// </summary>
    public void PasterDataIapMoney(IDictionary respone)
    {
        UnityMainThreadDispatcher.Instance().Enqueue(() =>
        {
            UpdateMoneyIap(respone);
        });
    }

    public void MoneyPopupAction()
    {
        // Created once and kept through scene loads; each call reshows it and points
        // ShopController.To at the current PlayerUI when one exists.
        if (PopupMoney == null)
        {
            PopupMoney = Instantiate(GameUIInstance.GetPopUpMoney()) as GameObject;
            DontDestroyOnLoad(PopupMoney);
        }
        PopupMoney.SetActive(true);
        PopupMoney.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>().showDialog(true);
        if (PlayerUI != null)
        {
            PopupMoney.GetComponent<ShopController>().To = PlayerUI;
        }
    }

    public static void ShowCoin(GameObject Canvas, GameObject From, GameObject To, Vector3 deltaPos)
    {
        // The offset is scaled by the canvas x scale; for example deltaPos (30,70,0) with scale
        // 0.5 places the effect at From plus (15,35,0).
        float scale = Canvas.GetComponent<RectTransform>().localScale.x;

        GameObject coinEffect = Instantiate(GameUIInstance.GetCoinGroup(), From.transform.position + deltaPos * scale, Quaternion.identity);
        // Parented to the canvas, then reset to unit local scale so it is not scaled twice.
        coinEffect.transform.SetParent(Canvas.transform);
        coinEffect.transform.localScale = Vector3.one;
        CoinAnim anim = coinEffect.GetComponent<CoinAnim>();
        // Start receives the scale before the endpoints are set; ShowCoins_2_ then runs the
        // animation.
        anim.Start(scale);

        anim.from = From;
        anim.to = To;

        anim.ShowCoins_2_();

    }

    public IEnumerator PlaySoundWithLoop(string sound, int loop, float delay)
    {

        // Plays the clip loop times, waiting delay seconds after each; a loop of zero or less
        // plays nothing.
        for (int i = 0; i < loop; i++)
        {
            AudioClip playSound = Resources.Load<AudioClip>("Sound/" + sound);
            AudioSource.PlayClipAtPoint(playSound, new Vector3(0, 0, -10), 1.0f);
            yield return new WaitForSeconds(delay);
        }
    }

    public void HotLineAction()
    {
        // Opens the phone dialer with the configured hotline number.
        Application.OpenURL("tel://" + appConfig.gameConFig.HotLine);
    }

    public IEnumerator WaitForHttpRequest(JSONObject form)
    {
        string _request = RequestDataModel.GetStringHttpRequest(form);
        Debug.Log("Http Respones: " + _request);
        // The host comes from GAME_SERVER_HOST, with a fallback name when it is unset, on port
        // 8282.
        WWW httpRequest = new WWW("http://" + (Environment.GetEnvironmentVariable("GAME_SERVER_HOST") ?? "cardgame.example") + ":8282/webhandler?" + _request);
        // check for errors
        while (!httpRequest.isDone && httpRequest.error == null)
        {
            yield return null;
        }
        // The loading popup is hidden whether the request succeeded or failed.
        hideProgressLoading();
        if (httpRequest.error == null)
        {
            Debug.Log("WWW Ok!: " + httpRequest.text);
            IDictionary resData = (IDictionary)MiniJSON.Json.Deserialize(httpRequest.text);
            // The parsed reply joins the response queue, so a later Update handles it the same way
            // as socket responses.
            lock (GlobalData.ListRespone)
            {
                GlobalData.ListRespone.Enqueue(resData);
            }
        }
        else
        {
            // Errors are only logged; no response is queued.
            Debug.Log("WWW Error: " + httpRequest.error);
        }
    }


}
