/*
 * Runs the login screen and the start of a session. Start resets the player id, destroys the
 * persistent home music, disconnects UDP and clears ListShop. It also restores saved credentials
 * and, only while appConfig.AppStart is false, auto-logs in through the channel saved in
 * LastChanelLogin. Login, registration, quick play and Facebook sign-in each set the flags
 * IsRegisterAction, IsQuickPlayAction and isFbLogin before sending a request. When the server
 * confirms login, pasterDataResponse reads those flags to decide which credentials and channel to
 * save. Registration and first-run quick play go through a captcha popup whose expected code
 * arrives in a type-98 response.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Facebook.Unity;
using UnityEngine.UI;
using System;

public class LoginController : BaseGameController {

	[SerializeField] GameObject MainView;
	[SerializeField] GameObject LoginView;
	[SerializeField] GameObject Login;
	[SerializeField] GameObject Register;

	[SerializeField]
	ScrollRect ScrollGame;
	[SerializeField] GameObject ArrowLeft;
	[SerializeField] GameObject ArrowRight;

	[SerializeField] GameObject Panel;

	[SerializeField]
	InputField TxtUserName;
	[SerializeField]
	InputField TxtPass;
	[SerializeField]
	InputField TxtRegUserName;
	[SerializeField]
	InputField TxtRegPass;
	[SerializeField]
	InputField TxtRegRePass;
	[SerializeField]
	Text LblVersion;
	[SerializeField]
	Text LblHotLine;
	[SerializeField]
	GameObject PopupCapCha;

	[SerializeField] GameObject BtnFbLogin;

	/// <summary>
	/// These three flags are set by the action that sent the request and read later, inside the
	/// SERVER_LOGIN handler, to choose what is saved.
	/// </summary>
	private bool IsRegisterAction;
	private bool IsQuickPlayAction;
	private bool isFbLogin;
	/// <summary>
	/// Filled by AuthCallback and sent by GetUserNameFbCallBack together with the Facebook name.
	/// </summary>
	private string fbID = string.Empty;

	protected override void Start () {
		// Creates the player model if none exists and sets Uid to -1, both before base.Start runs.
		if (myPlayer == null) {
			myPlayer = new UserModel ();
		}

		// Removes the music object that HomeController kept alive with DontDestroyOnLoad.
		if (MusicBg != null) {
			Destroy (MusicBg);
		}

		myPlayer.Uid = -1;
		base.Start ();
			

		LblVersion.text = "Version " + Application.version + "@" + appConfig.PartnerID;
		LblHotLine.text = appConfig.gameConFig.HotLine;
		// A non-empty saved user name restores both fields; AutoLogin later sends exactly these
		// field values.
		if (appConfig.SaveUserName.Length > 0) {
			TxtUserName.text = appConfig.SaveUserName;
			TxtPass.text = appConfig.SavePass;
		}

        if (popupLoading != null)
        {
            hideProgressLoading();
        }
        // Entering the login screen always drops the current server connection.
        UDPConnection.getInstance().disconnectServer();
		if (ListShop.Count>0)
		{
			ListShop.Clear();
		}
      
		CheckScroll ();
       
		// Setting AppStart to true first means later Start calls skip auto-login while the flag
		// stays true. Channel 1 replays the saved user name and password, 3 starts Facebook login,
		// and 0 (set by logout on the home screen) does nothing.
		if (!appConfig.AppStart) {
			appConfig.AppStart = true;
			if (appConfig.LastChanelLogin == 1) {
				StartCoroutine (AutoLogin ());
            }
            else if (appConfig.LastChanelLogin == 3)
            {
                LoginWithFbAction();
            }
		}
    }

	protected override void Update () {
		base.Update ();
	}

	void Awake()
	{
		// Awake runs before Start, so the connection is marked logged out before any login request
		// is sent.
		UDPConnection.getInstance ().setLogged (false);
	}

	private void OnHideUnity(bool isGameShown) {
		if (!isGameShown) {
			// Pause the game - we will need to hide
			Time.timeScale = 0;
		} else {
			// Resume the game - we're getting focus again
			Time.timeScale = 1;
		}
	}

	IEnumerator FbInit()
	{
		yield return new WaitForSeconds (1);
		if (!FB.IsInitialized) {
			FB.Init (InitCallback, OnHideUnity);
		} else {
			// Already initialized, signal an app activation App Event
			FB.ActivateApp ();
		}
	}

	void InitCallback ()
	{
		if (FB.IsInitialized) {
			// Signal an app activation App Event
			FB.ActivateApp ();
		} else {
			Debug.Log ("Failed to Initialize the Facebook SDK");
		}
	}

	public void ShowMain()
	{
		// ShowMain, ShowLogin and ShowRegister each set the Animator "Show" bool of both the login
		// and register panels, so at most one is shown. The optional Panel is only touched when
		// assigned.
		Login.GetComponent<Animator>().SetBool("Show",false);
		Register.GetComponent<Animator>().SetBool("Show",false);

		if (Panel != null) {
			Panel.SetActive (false);
		}  
	}
	public void ShowLogin ()
	{
		
		Login.GetComponent<Animator>().SetBool("Show",true);
		Register.GetComponent<Animator>().SetBool("Show",false);

		if (Panel != null) {
			Panel.SetActive (true);
		}
	}
	public void ShowRegister ()
	{
		Login.GetComponent<Animator>().SetBool("Show",false);
		Register.GetComponent<Animator>().SetBool("Show",true);

		if (Panel != null) {
			Panel.SetActive (true);
		}  
	}

	public void BackViewAction()
	{
		// While the register panel is showing, back returns to the login panel; otherwise it fires
		// the "Toggle" triggers on both the main and login views.
		if (Register.GetComponent<Animator> ().GetBool ("Show")) {
			ShowLogin ();
		} else {
			ShowMainView ();
		}
	}

	public void ShowMainView()
	{
		MainView.GetComponent<Animator>().SetTrigger("Toggle");
		LoginView.GetComponent<Animator>().SetTrigger("Toggle");
	}

	//Win52 Action
	IEnumerator ScrollToLeft()
	{
		// Same stepping as HomeController: the scrollbar moves 0.2 toward 0 every 0.05 s and is
		// clamped at 0, which ends the loop.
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
	IEnumerator ScrollToRight()
	{
		// Moves the scrollbar toward 1 in steps of 0.2 and clamps it at 1, which ends the loop.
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
	public void CheckScroll()
	{
		// Arrow thresholds are 0.1 and 0.9, the same as on the home screen.
		if (ScrollGame.horizontalScrollbar.value < 0.1)
		{
			if (ArrowLeft.activeSelf)
			{
				ArrowLeft.SetActive(false);
			}
		}
		else if(!ArrowLeft.activeSelf)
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

	/// <summary>
	/// Sends the field values that Start restored after a 0.5 s delay. It clears isFbLogin so a
	/// successful reply saves them again as channel 1.
	/// </summary>
	private IEnumerator AutoLogin() {
        showProgressLoading("Đăng nhập...");
		IsRegisterAction = false;
		yield return new WaitForSeconds (0.5f);
        isFbLogin = false;
		UDPConnection.getInstance ().sendRequest (RequestDataModel.loginData (TxtUserName.text, TxtPass.text));
	}
    /// <summary>
    /// An empty field gets focus and nothing is sent; the user name is checked before the password.
    /// </summary>
    public void LoginAction()
    {
        IsRegisterAction = false;
		IsQuickPlayAction = false;

        if (TxtUserName.text.Length == 0)
        {
            TxtUserName.Select();
            return;
        }


        if (TxtPass.text.Length == 0)
        {
            TxtPass.Select();
            return;
        }
        isFbLogin = false;
        UDPConnection.getInstance().sendRequest(RequestDataModel.loginData(TxtUserName.text, TxtPass.text));
		showProgressLoading ("Đăng nhập...");
       
    }

    /// <summary>
    /// Validates the three fields and requires the passwords to match. It sends nothing itself;
    /// instead it opens the captcha popup and clears IsQuickPlayAction, so CapChaAction takes the
    /// registration path.
    /// </summary>
    public void RegisterAccountAction()
    {
		if (TxtRegUserName.text.Length == 0)
        {
            TxtRegUserName.Select();
            return;
        }
		if (TxtRegPass.text.Length == 0)
        {
            TxtRegPass.Select();
            return;
        }
		if (TxtRegRePass.text.Length == 0)
        {
            TxtRegRePass.Select();
            return;
        }

		if (TxtRegRePass.text != TxtRegPass.text)
        {
            showNotificationmsg("Mật khẩu nhập lại không đúng.");
            TxtRegRePass.Select();
            return;
        }
		IsQuickPlayAction = false;
        PopupCapCha.SetActive(true);
        PopupCapCha.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>().showDialog(true);
        PopupCapCha.GetComponent<CapChaController>().ReloadCapChaAction();
	}

	/// <summary>
	/// The typed code must equal appConfig.CapCha exactly (String.Equals is ordinal and
	/// case-sensitive); that value comes from the type-98 response.
	/// </summary>
	public void CapChaAction()
	{
		var _capChaCode = PopupCapCha.GetComponent<CapChaController>().TxtCapCha.text;
		if (!_capChaCode.Equals(appConfig.CapCha))
		{
			showNotificationmsg("Mã nhập không đúng.");
			return;
		}

		// The quick-play path sends the quick-play login and clears SaveUserName in memory only,
		// without calling SaveAppConfig, then returns before the popup is hidden.
		if (IsQuickPlayAction)
		{
            showProgressLoading("Đăng nhập...");
			UDPConnection.getInstance().sendRequest(RequestDataModel.QuickPlayLogin("QuickPlay", "QuickPlay", true));

			appConfig.SaveUserName = string.Empty;
			return;
		}
        PopupCapCha.SetActive(false);

		showProgressLoading ("Đăng Ký...");
		// With IsRegisterAction true, a later SERVER_LOGIN success saves TxtRegUserName and
		// TxtRegPass as the stored credentials.
		IsRegisterAction = true;
		UDPConnection.getInstance().sendRequest(RequestDataModel.RegisterAccount(TxtRegUserName.text, TxtRegPass.text));
	}

    public void LoginWithFbAction()
    {

        // Asks for read permissions; AuthCallback continues the flow.
        var perms = new List<string>() { "public_profile", "email", "user_friends" };
        FB.LogInWithReadPermissions(perms, AuthCallback);
        showProgressLoading("Đang tải dữ liệu...");
    }
    void AuthCallback(ILoginResult result)
    {
        // On success it records the Facebook user id and sets isFbLogin, then requests first and
        // last name from the Graph API. On cancel or failure it only hides the loading popup.
        if (FB.IsLoggedIn)
        {
            AccessToken aToken = AccessToken.CurrentAccessToken;
            
            Debug.Log(aToken.UserId);
            foreach (string perm in aToken.Permissions)
            {
                Debug.Log(perm);
            }
            isFbLogin = true;
            fbID = aToken.UserId;
            FB.API("/me?fields=first_name,last_name", HttpMethod.GET, GetUserNameFbCallBack);
        }
        else
        {
            Debug.Log("User cancelled login");
            hideProgressLoading();
        }
    }
    void GetUserNameFbCallBack(IGraphResult result)
    {
        // An empty _txtBaoLoi means success. The name is sent as first name plus a space plus last
        // name together with fbID, and any error text hides the loading popup and is shown to the
        // user.
        string _txtBaoLoi = "";
        if (result.Error != null)
        {
            _txtBaoLoi = "Error Response:\n" + result.Error;
        }
        else if (!FB.IsLoggedIn)
        {
            _txtBaoLoi = "Login cancelled by Player";
        }
        else
        {
            Debug.Log("Profile: first name: " + result.ResultDictionary["first_name"]);
            Debug.Log("Profile: last name: " + result.ResultDictionary["last_name"]);
            String _name = result.ResultDictionary["first_name"] + " " + result.ResultDictionary["last_name"];
            showProgressLoading("Đăng nhập ...");
            UDPConnection.getInstance().sendRequest(RequestDataModel.loginWithOpenID(fbID,_name));
        }
        if (_txtBaoLoi.Length > 0)
        {
            hideProgressLoading();
            showNotificationmsg(_txtBaoLoi);
        }
    }


	//Action Win52
	public void Win52MainViewDangNhapAction()
	{
		// Slides MainView to 1.5 screen widths off the left edge and LoginView to x = 0, both over
		// 0.4 s. For example, with a 1080-pixel screen MainView ends at x = -1620.
		LoginView.SetActive (true);
		Vector3 _topos = MainView.transform.localPosition;
		Vector3 _topos2 = LoginView.transform.localPosition;

		_topos = new Vector3 (-Screen.width*1.5f, _topos.y, _topos.z);
		_topos2 = new Vector3 (0, _topos2.y, _topos2.z);
		TweenPosition _tw2 = TweenPosition.Begin(MainView, 0.4f, _topos);
		_tw2.onFinished.Clear();

		TweenPosition _tw3 = TweenPosition.Begin (LoginView, 0.4f, _topos2);
		_tw3.onFinished.Clear ();
	}


	public void Win52LoginViewDangNhapAction()
	{
		LoginAction ();
	}
	public void Win52LoginViewRegisterAction()
	{
		
	}
	public void Win52LoginViewBackAction()
	{
		
	}

	public void Win52RegisterViewBackAction()
	{
		
	}
	public void Win52RegisterViewRegisterAction()
	{
		RegisterAccountAction ();
	}


	public void QuickPlayAction()
	{
		// On the first run the captcha popup is shown first, and CapChaAction sends the request
		// because IsQuickPlayAction is true. Otherwise the request is sent at once with
		// IsRegisterAction true, so a success saves the current registration fields.
		IsQuickPlayAction = true;
		if (appConfig.FirstAppRunning)
		{
			PopupCapCha.SetActive(true);
			PopupCapCha.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>().showDialog(true);
			PopupCapCha.GetComponent<CapChaController>().ReloadCapChaAction();
			return;
		}
		showProgressLoading("Đăng nhập...");
		IsRegisterAction = true;
		UDPConnection.getInstance().sendRequest(RequestDataModel.QuickPlayLogin("QuickPlay", "QuickPlay", true));
    }
	public void  LoginWithFacebookAction()
	{

	}
	public void  DoThanhRegisterViewAction()
	{
		
	}

    /// <summary>
    /// Here the null check on "9" comes before "0" is read. A zero result code ends handling, so
    /// only non-zero codes reach the switch.
    /// </summary>
    public override void pasterDataResponse(IDictionary response)
    {
        base.pasterDataResponse(response);

        if (response["9"] == null)
        {
            return;
        }
        String TypeID = response["0"].ToString();
        int resultCode = Convert.ToInt32(response["9"].ToString());
        if (resultCode == 0)
        {
            return;
        }
        switch (int.Parse(TypeID))
        {
            case (int)MPCommandCode.SERVER_LOGIN:
                // The save runs on the main thread because it reads InputField text. After a quick
                // play it clears FirstAppRunning so later quick plays skip the captcha.
                // Registration saves the registration fields and leaves LastChanelLogin unchanged.
                // Facebook clears the saved credentials and sets channel 3, and a plain login
                // saves the typed fields with channel 1.
                UnityMainThreadDispatcher.Instance().Enqueue(() =>
                    {
                        if (IsQuickPlayAction)
                        {
                            appConfig.FirstAppRunning = false;
                        }

                        if (IsRegisterAction)
                        {
                            appConfig.SaveUserName = TxtRegUserName.text;
                            appConfig.SavePass = TxtRegPass.text;
                            appConfig.SaveAppConfig();
                        }
                        else
                        {
                            if (isFbLogin)
                            {
                                appConfig.SaveUserName = string.Empty;
                                appConfig.SavePass = string.Empty;
                                appConfig.LastChanelLogin = 3;
                            }
                            else
                            {
                                appConfig.SaveUserName = TxtUserName.text;
                                appConfig.SavePass = TxtPass.text;
                                appConfig.LastChanelLogin = 1;
                            }
                            appConfig.SaveAppConfig();
                        }
                    });
                break;
            case 98:
                // Key "a" holds the captcha code, which is both stored for CapChaAction and shown
                // in the label. Unlike the login case, this runs without the dispatcher.
                string _CapCha = response["a"].ToString();
                appConfig.CapCha = _CapCha;
                PopupCapCha.GetComponent<CapChaController>().LblCapCha.text = "Vui lòng nhập mã bảo mật " + _CapCha + " để tiếp tục";
                break;
        }

    }
}
