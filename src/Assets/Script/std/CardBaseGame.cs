/*
 * Abstract base for card-game scenes that builds match state, sends player actions over UDP and
 * routes server replies to handlers subclasses implement. Start hides the background music and
 * runs LoadUIStart, which fills a MatchManager from a newly created game or from one handed over
 * in GlobalData, consumes that global, copies playing state, turn and owner into fields, and only
 * then calls SetupUIStart. pasterDataResponse filters replies by status and dispatches by action
 * code. Cards travel as '#'-separated id strings.
 */
using BeardedManStudios.Threading;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public abstract class CardBaseGame : BaseGameController
{
    protected List<IDictionary> listRespone = new List<IDictionary>();

    protected MatchManager _MatchManager;

    [SerializeField]
    private GameObject notification;

    [SerializeField]
    private GameObject LoadingIngame;

    protected bool isPlaying;

    protected string cardData;

    protected int currentTurnId;

    protected int currentOwnerId;

    protected override void Start()
    {
        base.Start();
        if (MusicBg != null)
        {
            MusicBg.SetActive(false);
        }
        StartCoroutine(LoadUIStart());
    }

    /// <summary>
    /// Yields once first so the setup runs after Start has returned.
    /// </summary>
    protected IEnumerator LoadUIStart()
    {
        yield return new WaitForSeconds(0f);
        _MatchManager = new MatchManager();
        // newGame wins when both globals are set, and matchManager then stays in GlobalData; with
        // neither set, the empty MatchManager is used as is.
        if (GlobalData.newGame != null)
        {
            _MatchManager.GameId = appConfig.gameID;
            _MatchManager.OwnerID = myPlayer.Uid;
            _MatchManager.Capacity = GlobalData.newGame.Capacity;
            _MatchManager.Match_id = GlobalData.newGame.Match_id;
            _MatchManager.MinBet = GlobalData.newGame.MinBet;
            // Money is set before the owner copy so the owner entry carries the game's OwnerCash.
            myPlayer.Money = GlobalData.newGame.OwnerCash;
            UserModel owner = new UserModel();
            owner.Uid = myPlayer.Uid;
            owner.Avatar = myPlayer.Avatar;
            owner.Money = myPlayer.Money;
            owner.Level = myPlayer.Level;
            owner.UserName = myPlayer.UserName;
            owner.Ready = true;
            owner.Owner = true;
            _MatchManager.ListPlayer.Add(owner);
            // Cleared so the handed-over value is used by one load only.
            GlobalData.newGame = null;
        }
        else if (GlobalData.matchManager != null)
        {
            _MatchManager = GlobalData.matchManager;
            GlobalData.matchManager = null;
        }
        isPlaying = _MatchManager.IsPlaying;
        currentTurnId = _MatchManager.curTurnId;
        currentOwnerId = _MatchManager.OwnerID;
        SetupUIStart();
    }

    /// <summary>
    /// Splits on '#' and drops empty pieces: "3#12##7" gives ["3", "12", "7"]. Null or empty input
    /// returns null, not an empty array.
    /// </summary>
    protected string[] getSpriteId(string cardData)
    {
        if (cardData == null || cardData.Length == 0)
        {
            return null;
        }
        string[] delimiter = new string[1] { "#" };
        return cardData.Split(delimiter, StringSplitOptions.RemoveEmptyEntries);
    }

    /// <summary>
    /// Prefixes each id with '#' and removes the first character: ["3", "12"] builds "#3#12" and
    /// returns "3#12". Empty entries survive as empty slots, so ["", "a"] gives "#a", which
    /// getSpriteId reads back as ["a"].
    /// </summary>
    protected string getCardData(string[] spritesId)
    {
        if (spritesId == null || spritesId.Length == 0)
        {
            return string.Empty;
        }
        string cardData = string.Empty;
        foreach (string str in spritesId)
        {
            cardData = cardData + "#" + str;
        }
        if (cardData.Length > 0)
        {
            cardData = cardData.Substring(1);
        }
        return cardData;
    }

    protected string getCardData(List<string> spritesId)
    {
        if (spritesId == null || spritesId.Count == 0)
        {
            return string.Empty;
        }
        string cardData = string.Empty;
        foreach (string str in spritesId)
        {
            cardData = cardData + "#" + str;
        }
        // Count is at least 1 here, so the string starts with '#' and Substring(1) is valid.
        return cardData.Substring(1);
    }

    protected abstract void SetupMusic();

    protected abstract void SetupUIStart();

    private IEnumerator HideLoadingScene()
    {
        yield return new WaitForSeconds(0.5f);
    }

    public void ShowNotificatonOnGame(string content)
    {
        // Clones the template at its position, activates the copy and puts it under the template's
        // parent, leaving the template for later notifications.
        GameObject newNotify = UnityEngine.Object.Instantiate(notification, notification.transform.position, Quaternion.identity);
        newNotify.SetActive(true);
        newNotify.transform.SetParent(notification.transform.parent.transform);
        newNotify.GetComponent<NotificationController>().ChangeContent(content);
    }

    public void ShowProgressLoadingIngame(string msg)
    {
        LoadingIngame.SetActive(true);
        LoadingIngame.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>().contentText.text = msg;
    }

    public void ShowPopupExit()
    {
        // Only the OK button gets a listener, and it sends the quit request.
        GameObject popupExit = UnityEngine.Object.Instantiate(GameUIInstance.GetPopup());
        popupExit.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>().setNotificationText("Bạn có muốn thoát game không?");
        popupExit.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>().showDialog(true);
        Button btnOK = popupExit.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>().btn1.GetComponent<Button>();
        btnOK.onClick.AddListener(delegate
        {
            SendExit();
        });
    }

    public void SendReady()
    {
        Debug.Log("SendReady");
        UDPConnection.getInstance().sendRequest(RequestDataModel.ReadyAction(_MatchManager.Match_id));
    }

    public void SendStart()
    {
        Debug.Log("SendStart");
        UDPConnection.getInstance().sendRequest(RequestDataModel.StartMatchAction(_MatchManager.Match_id));
    }

    protected void SendCard(string cardData, bool isGiveUp)
    {
        Debug.Log("SendCard: " + cardData);
    }

    public void SendExit()
    {
        UDPConnection.getInstance().sendRequest(RequestDataModel.QuitMatch(_MatchManager.Match_id));
        showProgressLoading("Thoát game...");
    }

    protected abstract void MATCH_READY(IDictionary response);

    protected abstract void MATCH_JOINED(IDictionary response);

    protected abstract void KICK_OUT(IDictionary response);

    protected abstract void MATCH_CANCEL(IDictionary response);

    protected abstract void GET_POKER(IDictionary response);

    protected abstract void MATCH_TURN(IDictionary response);

    protected abstract void MATCH_END(IDictionary response);

    /// <summary>
    /// The base class sees each response first. Key "9" is a status and 0 stops here; key "0" is
    /// the action code. Both must be present and parse as integers; unlisted codes are ignored.
    /// </summary>
    public override void pasterDataResponse(IDictionary response)
    {
        base.pasterDataResponse(response);
        int status = int.Parse(response["9"].ToString());
        if (status == 0)
        {
            return;
        }
        int action = int.Parse(response["0"].ToString());
        switch (action)
        {
            case 60:
                Debug.Log("MATCH_JOINED");
                // Handlers go through BeardedManStudios Task.Run instead of being called inline,
                // so this method returns without waiting for them.
                BeardedManStudios.Threading.Task.Run(delegate
                {
                    MATCH_JOINED(response);
                }, 0);
                break;
            case 63:
                Debug.Log("KICK_OUT");
                BeardedManStudios.Threading.Task.Run(delegate
                {
                    KICK_OUT(response);
                }, 0);
                break;
            case 6:
                Debug.Log("MATCH_CANCEL");
                BeardedManStudios.Threading.Task.Run(delegate
                {
                    MATCH_CANCEL(response);
                }, 0);
                break;
            case 61:
                Debug.Log("MATCH_READY");
                BeardedManStudios.Threading.Task.Run(delegate
                {
                    MATCH_READY(response);
                }, 0);
                break;
            case 3:
                Debug.Log("GET_POKER");
                BeardedManStudios.Threading.Task.Run(delegate
                {
                    GET_POKER(response);
                }, 0);
                break;
            case 4:
                Debug.Log("MATCH_TURN");
                BeardedManStudios.Threading.Task.Run(delegate
                {
                    MATCH_TURN(response);
                }, 0);
                break;
            case 5:
                Debug.Log("MATCH_END");
                BeardedManStudios.Threading.Task.Run(delegate
                {
                    MATCH_END(response);
                }, 0);
                break;
            case 70:
                Debug.Log("MATCH_CHAT");
                BeardedManStudios.Threading.Task.Run(delegate
                {
                }, 0);
                break;
        }
    }
}
