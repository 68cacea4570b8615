/*
 * Drives the splash screen, which shows a loading bar while the app config is fetched and then
 * moves to LoginScene. Without internet, it disconnects and shows a dialog that quits the app when
 * closed. Otherwise it keeps _ReceiveThread across scenes and requests the config after a
 * one-second delay. Update advances the bar one step per frame up to MaxSliderValue. A successful
 * type-50 response raises that cap to the slider's maximum, and reaching the maximum loads
 * LoginScene. Facebook SDK setup runs independently from Awake.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

using Facebook.Unity;
using System;
using System.Collections.Generic;

public class SplashViewController : BaseGameController
{

    [SerializeField]
    private Slider sliderLoading;

    [SerializeField]
    private Text txtPercentLoading;

    /// <summary>
    /// Current bar value; it rises by one per frame, capped by MaxSliderValue.
    /// </summary>
    [SerializeField]
    private int CurrentValue;

    /// <summary>
    /// Starts at 90, so the bar stalls below a slider maximum of 100 until the config response
    /// raises the cap.
    /// </summary>
    [SerializeField]
    private int MaxSliderValue = 90;

    [SerializeField]
    GameObject _ReceiveThread;

    protected override void Start()
    {
        base.Start();

        if (BaseGameController.MusicBg != null)
        {
            // Destroys any background music object carried over from a previous scene.
            Destroy(BaseGameController.MusicBg);
        }
        // check internet connection isvailable
        if (SYSAZAClientUtil.checkInternetAvail() == false)
        {
            UDPConnection.getInstance().disconnectServer();
            string notificationText = "Không có kết nối internet, vui lòng kiểm tra lại kết nối mạng.";
            // The dialog is queued on the main-thread dispatcher, and closing it quits the
            // application.
            UnityMainThreadDispatcher.Instance().Enqueue(() =>
            {
                GameObject notify = Instantiate(GameUIInstance.GetNotificationOutGame());
                notify.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>().setNotificationText(notificationText);
                notify.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>().showDialog(true);
                notify.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>().btnClose.onClick.AddListener(() =>
                Application.Quit()
                );
            });
        }
        else
        {
            // Create thread
            DontDestroyOnLoad(_ReceiveThread);
            StartCoroutine(LoadAppconfig());
        }
        
    }

    private void Awake()
    {
        StartCoroutine(FbInit());
    }

    /// <summary>
    /// Passed to FB.Init as its hide callback: time scale 0 freezes scaled time while Unity is
    /// hidden, and 1 restores it.
    /// </summary>
    void OnHideUnity(bool isGameShown)
    {
        if (!isGameShown)
        {
            // Pause the game - we will need to hide
            Time.timeScale = 0;
        }
        else
        {
            // Resume the game - we're getting focus again
            Time.timeScale = 1;
        }
    }

    IEnumerator FbInit()
    {
        // The SDK is set up one second after Awake. If it is already initialized, only the app
        // activation event is sent.
        yield return new WaitForSeconds(1f);
        if (!FB.IsInitialized)
        {
            // Initialize the Facebook SDK
            FB.Init(InitCallback, OnHideUnity);
        }
        else
        {
            // Already initialized, signal an app activation App Event
            FB.ActivateApp();
        }
    }

    private void InitCallback()
    {
        if (FB.IsInitialized)
        {
            // Signal an app activation App Event
            FB.ActivateApp();
        }
        else
        {
            Debug.Log("Failed to Initialize the Facebook SDK");
        }
    }


    // Update is called once per frame
    protected override void Update()
    {
        base.Update();
        if (this.sliderLoading != null)
        {
            // For example, with a slider maximum of 100 the bar counts 1, 2, … 90 and then waits.
            // Once the config arrives and the cap becomes 100, it climbs to 100, and the equality
            // below loads LoginScene.
            if (CurrentValue < MaxSliderValue)
            {
                CurrentValue = CurrentValue + 1;
                sliderLoading.value = CurrentValue;
                txtPercentLoading.text = CurrentValue.ToString() + "%";
            }
            if (CurrentValue == (int)sliderLoading.maxValue)
            {
                SceneManager.LoadScene("LoginScene");
            }
        }
    }
    IEnumerator LoadAppconfig()
    {
        yield return new WaitForSeconds(1f);
        // If the config was already loaded, for example from an earlier visit, no request is sent
        // and the bar is skipped.
        if (BaseGameController.appConfig.gameConFig == null)
        {
            StartCoroutine(WaitForHttpRequest(RequestDataModel.GetAppConfig()));
        }
        else
        {
            UnityMainThreadDispatcher.Instance().Enqueue(() =>
            {
                SceneManager.LoadScene("LoginScene");
            });
        }
    }

    public override void pasterDataResponse(IDictionary response)
    {
        base.pasterDataResponse(response);

        // Responses without key "9", or with it equal to 0, are ignored, so a failed config
        // request leaves the bar waiting at its cap.
        if (response["9"] == null) return;
        var requestType = response["0"].ToString();
        int success = Convert.ToInt32(response["9"].ToString());
        if (success == 0)
        {
            return;
        }

        switch (int.Parse(requestType))
        {
            case 50:
                BaseGameController.appConfig.PasterDataConfig(response);
                if (this.sliderLoading != null)
                {
                    // Lifting the cap to the slider maximum lets Update finish the bar and trigger
                    // the scene change. Without a slider, LoginScene is loaded directly.
                    this.MaxSliderValue = (int)sliderLoading.maxValue;
                }
                else
                {
                    UnityMainThreadDispatcher.Instance().Enqueue(() =>
                    {
                        SceneManager.LoadScene("LoginScene");
                    });
                }
                break;
        }
    }
}
