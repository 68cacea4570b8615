/*
 * Keeps one TCP connection to the game server open and builds the JSON requests sent over it.
 * UDPConnection is a singleton component that is created on first use and survives scene loads.
 * getInstance creates it and starts connecting. sendRequest wraps a single request object as
 * {"req":[request]} and sends it after packing by SYSAZAClientUtil. StartReceiveData must be
 * polled by callers; it rebuilds length-prefixed response frames from the socket and queues each
 * parsed dictionary on GlobalData.ListRespone. RequestDataModel's static builders each return a
 * fresh JSONObject whose field "0" holds a command code, ready for sendRequest.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using BeardedManStudios.Network;
using System;
using System.Text;

public class UDPConnection : MonoBehaviour
{
	/// <summary>
	/// The only instance, set once by getInstance and reused by every later call.
	/// </summary>
	protected static UDPConnection instance;     // tro den chinh no

    protected BaseGameController gameController;
	
	/// <summary>
	/// The first call creates a GameObject with this component and marks it DontDestroyOnLoad, so
	/// the connection outlives scene changes. It then starts the connect coroutine. Later calls
	/// return the same object without reconnecting. Because it creates a GameObject, it has to run
	/// on Unity's main thread.
	/// </summary>
	public static UDPConnection getInstance()
    {
        Debug.Log("getInstance");

        if (instance == null)
        {
            instance = new GameObject("NewUDPClient").AddComponent<UDPConnection>();
            DontDestroyOnLoad(instance.gameObject);

            instance.connectToserver();
        }

        return instance;
    }

	/// <summary>
	/// Holds nothing until connectToserverCoroutine runs. After that it is replaced on each
	/// reconnect, and disconnectServer closes it but leaves it assigned.
	/// </summary>
	private DefaultClientTCP _tcpClient;
	
	/// <summary>
	/// Serializes sends and reconnects. disconnectServer takes this lock before _readLocker; any
	/// new code that needs both locks must take them in the same order, or it can deadlock against
	/// disconnectServer.
	/// </summary>
	private readonly object _locker = new object();

    /// <summary>
    /// The host can be overridden through the GAME_SERVER_HOST environment variable, which is read
    /// once when the component is created; otherwise the built-in default is used.
    /// </summary>
    public string myHost = Environment.GetEnvironmentVariable("GAME_SERVER_HOST") ?? "192.168.1.107";
    public ushort myPort = 6668;

    private int myVerion = 1;

    private void Start()
	{
	}

	private void Update()
	{
	}

    public void setGameController(BaseGameController gameController)
    {
        this.gameController = gameController;
    }

    public BaseGameController getGameController()
    {
        return this.gameController;
    }

	/// <summary>
	/// Unity runs a coroutine's body up to its first yield inside StartCoroutine, so _tcpClient is
	/// already assigned and Connect already called by the time connectToserver returns. Connected
	/// is checked one frame later, and the result is only logged.
	/// </summary>
	private IEnumerator connectToserverCoroutine()
	{

		_tcpClient = new DefaultClientTCP();
        _tcpClient.Connect(myHost, myPort);

        yield return null;

        if(_tcpClient.Connected){
            Debug.Log("Connection Established");
        } else {
            Debug.Log("error connect");
        }
	}


    /// <summary>
    /// Used by getInstance and by sendRequest when the socket is missing or down. It creates a new
    /// DefaultClientTCP on each call.
    /// </summary>
    public void connectToserver(){
        StartCoroutine(connectToserverCoroutine());
    }

	/// <summary>
	/// The whole send runs under _locker, so concurrent callers never interleave frames. A missing
	/// or dropped connection triggers a reconnect before sending.
	/// </summary>
	public void sendRequest(JSONObject request)
	{
		lock (_locker)
		{
			if (_tcpClient == null || !_tcpClient.Connected)
			{
				connectToserver();
			}
			// The wire format is always an object with one "req" array. Here that array holds
			// exactly one request, e.g. {"req":[{"0":61,"8":"m1"}]}.
			JSONObject requests = new JSONObject(JSONObject.Type.ARRAY);

			List<JSONObject> _messages = new List<JSONObject>();
			// Re-entering _locker on the same thread succeeds because C# monitors are reentrant.
			lock (_locker)
			{
				_messages.Add(request);
			}
			foreach (JSONObject _msg in _messages)
			{
				requests.Add(_msg);
			}
			
			JSONObject dta = new JSONObject(JSONObject.Type.OBJECT);
			dta.AddField("req", requests);
			string str = dta.ToString();
            MPHelper.DebugLog("send data : " + str);
			// The JSON text is turned into the bytes actually written by
			// SYSAZAClientUtil.packRequest.
			byte[] frame = SYSAZAClientUtil.packRequest(str);
            _tcpClient.Send(frame, frame.Length, null);
        }
	}

    /// <summary>
    /// Only written here, by setLogged and disconnectServer, which resets it to false.
    /// </summary>
    private bool isLogged = false;

    /// <summary>
    /// Guards _received and the socket reads. It is separate from _locker so that a send does not
    /// wait on a receive.
    /// </summary>
    private readonly object _readLocker = new object();

    /// <summary>
    /// Holds bytes read from the socket but not yet parsed. It may end in a partial frame, which
    /// stays here until later reads complete it.
    /// </summary>
    private readonly List<byte> _received = new List<byte>();

    public void setLogged(bool logged)
    {
        isLogged = logged;
    }

    /// <summary>
    /// Takes both locks in the same order as declared, so no send or receive is mid-way while the
    /// socket closes. Leftover bytes are cleared, so a later connection does not parse stale data
    /// as the start of a frame.
    /// </summary>
    public void disconnectServer()
    {
        lock (_locker)
        {
            lock (_readLocker)
            {
                if (_tcpClient != null)
                {
                    _tcpClient.Close();
                }
                _received.Clear();
                isLogged = false;
            }
        }
    }

    /// <summary>
    /// Never blocks. It returns at once when there is no connection or Available is 0, and
    /// otherwise reads only the bytes already buffered. Callers therefore need to call it
    /// repeatedly, for example every frame.
    /// </summary>
    public void StartReceiveData()
    {
        lock (_readLocker)
        {
            if (_tcpClient == null || !_tcpClient.Connected || _tcpClient.Available == 0)
            {
                return;
            }
            byte[] buffer = new byte[_tcpClient.Available];
            int count = _tcpClient.GetStream().Read(buffer, 0, buffer.Length);
            for (int i = 0; i < count; i++)
            {
                _received.Add(buffer[i]);
            }
            // each response is one frame: a 4-byte big-endian length, then that many bytes of UTF-8 JSON
            while (_received.Count >= 4)
            {
                // The four header bytes are combined most significant first. For example, 00 00 01
                // 2C gives 300, so the loop waits until at least 304 bytes are buffered.
                int length = (_received[0] << 24) | (_received[1] << 16) | (_received[2] << 8) | _received[3];
                // A frame is incomplete, so parsing stops and the bytes are kept for the next
                // call.
                if (_received.Count < 4 + length)
                {
                    break;
                }
                string data = Encoding.UTF8.GetString(_received.GetRange(4, length).ToArray());
                // The frame is removed before deserializing. If the cast below throws, only that
                // frame is lost, and the next frame still starts at index 0.
                _received.RemoveRange(0, 4 + length);
                MPHelper.DebugLog("receive data : " + data);
                // The cast assumes each payload is a JSON object; a payload of any other JSON type
                // makes the cast throw.
                IDictionary response = (IDictionary)MiniJSON.Json.Deserialize(data);
                // ListRespone is shared with whatever code dequeues responses, which has to lock
                // the same SyncRoot.
                lock (GlobalData.ListRespone.SyncRoot)
                {
                    GlobalData.ListRespone.Enqueue(response);
                }
            }
        }
    }

}


/// <summary>
/// Wraps one JSON object and adds string fields to it.
/// </summary>
public class ParamInfo
{
    public JSONObject param = new JSONObject(JSONObject.Type.OBJECT);
    public ParamInfo()
    {

    }

    public void addParam(string key, string value)
    {
        param.AddField(key, value);
    }

    /// <summary>
    /// Returns the same JSONObject held in param, so fields added later through addParam also show
    /// up through any reference already handed out.
    /// </summary>
    public JSONObject GetParams
    {
        get { return param; }
    }
}

/// <summary>
/// Each builder returns a new request whose key "0" is the command code. The other keys are short
/// codes whose meaning depends on the command: for example, "a" is the user name in a login but the
/// game id in a join. Key "8" is used throughout for the match id.
/// </summary>
public class RequestDataModel
{
    public static int VERSION = 1;
    /// <summary>
    /// This login and the next two share the SERVER_LOGIN command and differ by field "f" (0 here,
    /// 1 for OpenID, 3 for quick play). Each one signs the request: "t" carries the current
    /// DateTime ticks, and "s" is the SHA1 of those ticks, a fixed string and DeviceId. The ticks
    /// sent must therefore be exactly the ones that were hashed.
    /// </summary>
    public static JSONObject loginData(string userName, string pass)
    {
        JSONObject request = new JSONObject(JSONObject.Type.OBJECT);
        request.AddField("0", (int)MPCommandCode.SERVER_LOGIN);
        request.AddField("a", userName);
        request.AddField("c", pass);
        request.AddField("e", BaseGameController.appConfig.ClientType);
        request.AddField("b", BaseGameController.appConfig.PartnerID);
        request.AddField("f", 0);
        request.AddField("d", BaseGameController.appConfig.Version.ToString());
        string mTime = System.DateTime.Now.Ticks.ToString();
        string mkey = SYSAZAClientUtil.HashSHA1(mTime + "YOUR_SECRET_KEY" + BaseGameController.appConfig.DeviceId);
        request.AddField("s", mkey);
        request.AddField("t", mTime);
        return request;
    }

    /// <summary>
    /// Fills "d" from Application.version rather than from appConfig.Version, and sends DeviceId
    /// under "h" and the OpenID under "g".
    /// </summary>
    public static JSONObject loginWithOpenID(string openID, string name)
    {
        JSONObject request = new JSONObject(JSONObject.Type.OBJECT);
        request.AddField("0", (int)MPCommandCode.SERVER_LOGIN);
        request.AddField("e", BaseGameController.appConfig.ClientType);
        request.AddField("b", BaseGameController.appConfig.PartnerID);
        request.AddField("f", 1);
        request.AddField("h", BaseGameController.appConfig.DeviceId);
        request.AddField("d", Application.version);
        request.AddField("g", openID);
        request.AddField("a", name);
        string mTime = System.DateTime.Now.Ticks.ToString();
        string mkey = SYSAZAClientUtil.HashSHA1(mTime + "YOUR_SECRET_KEY" + BaseGameController.appConfig.DeviceId);
        request.AddField("s", mkey);
        request.AddField("t", mTime);
        return request;
    }

    /// <summary>
    /// Sends SystemInfo.deviceUniqueIdentifier under "h", DeviceId under "g" and the captcha under
    /// "i".
    /// </summary>
    public static JSONObject QuickPlayLogin(string userName, string pass, bool quickPlay)
    {
        JSONObject request = new JSONObject(JSONObject.Type.OBJECT);
        request.AddField("0", (int)MPCommandCode.SERVER_LOGIN);
        request.AddField("e", BaseGameController.appConfig.ClientType);
        request.AddField("b", BaseGameController.appConfig.PartnerID);
        request.AddField("f", 3);
        request.AddField("h", SystemInfo.deviceUniqueIdentifier);
        request.AddField("d", BaseGameController.appConfig.Version.ToString());
        request.AddField("g", BaseGameController.appConfig.DeviceId);
        request.AddField("i", BaseGameController.appConfig.CapCha);
        string mTime = System.DateTime.Now.Ticks.ToString();
        string mkey = SYSAZAClientUtil.HashSHA1(mTime + "YOUR_SECRET_KEY" + BaseGameController.appConfig.DeviceId);
        request.AddField("s", mkey);
        request.AddField("t", mTime);
        return request;
    }

    /// <summary>
    /// Uses command 2 and a different key layout from the logins (for example, "b" carries the
    /// password), but signs with the same ticks-plus-DeviceId scheme.
    /// </summary>
    public static JSONObject RegisterAccount(string userName, string pass)
    {
        JSONObject request = new JSONObject(JSONObject.Type.OBJECT);
        request.AddField("0", 2);
        request.AddField("a", userName);
        request.AddField("b", pass);
        request.AddField("c", BaseGameController.appConfig.ClientType);
        request.AddField("d", BaseGameController.appConfig.PartnerID);
        request.AddField("e", BaseGameController.appConfig.DeviceId);
        request.AddField("f", BaseGameController.appConfig.Version.ToString());
        request.AddField("g", BaseGameController.appConfig.CapCha);
        string mTime = System.DateTime.Now.Ticks.ToString();
        string mkey = SYSAZAClientUtil.HashSHA1(mTime + "YOUR_SECRET_KEY" + BaseGameController.appConfig.DeviceId);
        request.AddField("s", mkey);
        request.AddField("t", mTime);
        return request;
    }

	/// <summary>
	/// PingToServer and PingToServer2 build identical requests that contain only command 0.
	/// </summary>
	public static JSONObject PingToServer()
	{
		JSONObject request = new JSONObject(JSONObject.Type.OBJECT);
		request.AddField("0", 0);
		return request;
	}
	public static JSONObject PingToServer2()
    {
		JSONObject request = new JSONObject(JSONObject.Type.OBJECT);
		request.AddField("0", 0);
		return request;
	}

    /// <summary>
    /// Unlike most builders, it uses word keys and sends every value as a string.
    /// </summary>
    public static JSONObject GetWaitingList(int type, int gameID)
    {
        JSONObject request = new JSONObject(JSONObject.Type.OBJECT);
        request.AddField("0", 83);
        request.AddField("zone", gameID.ToString());
        request.AddField("level", type.ToString());
        request.AddField("v", "1");
        request.AddField("page", "1");

        return request;
    }

    /// <summary>
    /// The join-room builders all use JOIN_ROOM with "b" as 1 or 0 for quick play. This overload
    /// sends no money field.
    /// </summary>
    public static JSONObject JoinGame(bool quickPlay, string matchID, int gameID)
    {
        JSONObject request = new JSONObject(JSONObject.Type.OBJECT);
        request.AddField("0", (int)MPCommandCode.JOIN_ROOM);
        request.AddField("b", quickPlay ? 1 : 0);
        request.AddField("8", matchID);
        request.AddField("a", gameID.ToString());
        return request;
    }

    /// <summary>
    /// Builds the same request as PhomJoinGame and the four-argument JoinGame.
    /// </summary>
    public static JSONObject JoinGame2(bool quickPlay, string matchID, int gameID, string money)
    {
        JSONObject request = new JSONObject(JSONObject.Type.OBJECT);
        request.AddField("0", (int)MPCommandCode.JOIN_ROOM);
        request.AddField("b", quickPlay ? 1 : 0);
        request.AddField("8", matchID);
        request.AddField("a", gameID.ToString());
        request.AddField("6", money);
        return request;
    }
    /// <summary>
    /// Sends the player's uid under "3" in place of a match id under "8". The money value is
    /// formatted with double.ToString, which follows the current culture.
    /// </summary>
    public static JSONObject QuickPlayGame(bool quickPlay, string matchID, int gameID, double money)
    {
        JSONObject request = new JSONObject(JSONObject.Type.OBJECT);
        request.AddField("0", (int)MPCommandCode.JOIN_ROOM);
        request.AddField("b", quickPlay ? 1 : 0);
        request.AddField("3", BaseGameController.myPlayer.Uid.ToString());
        request.AddField("a", gameID.ToString());
        request.AddField("6", money.ToString());
        return request;
    }

    /// <summary>
    /// Puts the game id under "d" instead of "a", and adds the uid under "3".
    /// </summary>
    public static JSONObject NewJoinGame(bool quickPlay, string matchID, int gameID)
    {
        JSONObject request = new JSONObject(JSONObject.Type.OBJECT);
        request.AddField("0", (int)MPCommandCode.JOIN_ROOM);
        request.AddField("b", quickPlay ? 1 : 0);
        request.AddField("3", BaseGameController.myPlayer.Uid.ToString());
        request.AddField("8", matchID);
        request.AddField("d", gameID.ToString());
    
        return request;
    }

    public static JSONObject ReadyAction(string matchID)
    {
        JSONObject request = new JSONObject(JSONObject.Type.OBJECT);
        request.AddField("0", 61);
        request.AddField("8", matchID);
        return request;
    }


    public static JSONObject GetProfile(int uid)
    {
        JSONObject request = new JSONObject(JSONObject.Type.OBJECT);
        request.AddField("0", 67);
        request.AddField("3", uid);
        return request;
    }
    
    public static JSONObject KickPlayer(string matchID, int uid)
    {
        JSONObject request = new JSONObject(JSONObject.Type.OBJECT);
        request.AddField("0", 63);
        request.AddField("8", matchID);
        request.AddField("3", uid);
        return request;
    }

	public static JSONObject StartMatchAction(string matchID)
    {
        JSONObject request = new JSONObject(JSONObject.Type.OBJECT);
        request.AddField("0", 62);
        request.AddField("8", matchID);
        return request;
    }

    public static JSONObject QuitMatch(string matchID)
    {
        JSONObject request = new JSONObject(JSONObject.Type.OBJECT);
        request.AddField("0", 6);
        request.AddField("8", matchID);
        return request;
    }

    public static JSONObject OpenXiToCard(string card, string matchID)
    {
        JSONObject request = new JSONObject(JSONObject.Type.OBJECT);
        request.AddField("0", 4);
        request.AddField("8", matchID);
        request.AddField("d", card);
        return request;
    }
    #region LIENG

	/// <summary>
	/// Command 4 is shared by many in-match actions in this class; they differ only in the other
	/// keys they carry. Here "b" is 1 for a fold and 0 otherwise.
	/// </summary>
	public static JSONObject XiToCallAction(long money, string matchID, bool fold)
    {
        JSONObject request = new JSONObject(JSONObject.Type.OBJECT);
        request.AddField("0", 4);
        request.AddField("8", matchID);
        if (fold)
        {
            request.AddField("b", 1);
        }
        else
        {
            request.AddField("b", 0);
        }

        request.AddField("6", money.ToString());
        return request;
    }

    /// <summary>
    /// "a" joins the match id and the action with '#', e.g. match "m7" and action 2 give "m7#2".
    /// BauCuaBetAction builds the same request.
    /// </summary>
    public static JSONObject XocDiaBetAction(string matchID, int action)
    {
        JSONObject request = new JSONObject(JSONObject.Type.OBJECT);
        request.AddField("0", 4);
        string value = matchID + "#" + action.ToString();
        request.AddField("a", value);
        request.AddField("8", matchID);
        return request;
    }
    /// <summary>
    /// "a" is 1 when giving up and 0 otherwise.
    /// </summary>
    public static JSONObject CallBossAction(string matchID,bool giveUp)
    {
        JSONObject request = new JSONObject(JSONObject.Type.OBJECT);
        request.AddField("0", 78);
        request.AddField("8", matchID);
        if (giveUp)
        {
            request.AddField("a", 1);
        }
        else
        {
            request.AddField("a", 0);
        }
        return request;
    }

    public static JSONObject DealerAction(string matchID, int type, int action)
    {
        JSONObject request = new JSONObject(JSONObject.Type.OBJECT);
        request.AddField("0", 81);
        request.AddField("8", matchID);
        request.AddField("a", type);
        request.AddField("1", action);
        return request;
    }

    /// <summary>
    /// DealerSellPot and PlayerBuyPot build identical command-79 requests from the same arguments.
    /// </summary>
    public static JSONObject DealerSellPot(string matchID, int type, int action)
	{
		JSONObject request = new JSONObject(JSONObject.Type.OBJECT);
		request.AddField("0", 79);
		request.AddField("8", matchID);
		request.AddField("a", type);
		request.AddField("1", action);
		return request;
	}

	public static JSONObject PlayerBuyPot(string matchID, int type, int action)
    {
        JSONObject request = new JSONObject(JSONObject.Type.OBJECT);
        request.AddField("0", 79);
        request.AddField("8", matchID);
        request.AddField("a", type);
        request.AddField("1", action);
        return request;
    }
    #endregion

    #region BAU CUA
    public static JSONObject BauCuaBetAction(string matchID, int action)
    {
        JSONObject request = new JSONObject(JSONObject.Type.OBJECT);
        request.AddField("0", 4);
        string value = matchID + "#" + action.ToString();
        request.AddField("a", value);
        request.AddField("8", matchID);

        return request;
    }
    #endregion

    /// <summary>
    /// Sends the uid as a number, while TaiXiuBetAction sends it as a string.
    /// </summary>
    public static JSONObject GetShopList()
    {
        JSONObject request = new JSONObject(JSONObject.Type.OBJECT);
        request.AddField("0", 51);
        request.AddField("3", BaseGameController.myPlayer.Uid);
        request.AddField("c", BaseGameController.appConfig.Version.ToString());
        return request;
    }

    public static JSONObject LogOutGame()
    {
        JSONObject request = new JSONObject(JSONObject.Type.OBJECT);
        request.AddField("0", 71);
        return request;
    }

    public static JSONObject GetNumberSpin()
    {
        JSONObject request = new JSONObject(JSONObject.Type.OBJECT);
        request.AddField("0", 65);
        request.AddField("1", 2);
        return request;
    }

    /// <summary>
    /// As with QuickPlayGame, the amount goes through double.ToString and so follows the current
    /// culture.
    /// </summary>
    public static JSONObject GetFreeCoinSpin(double money)
    {
        JSONObject request = new JSONObject(JSONObject.Type.OBJECT);
        request.AddField("0", 66);
        request.AddField("1", 2);
        request.AddField("5", money.ToString());
        return request;
    }

    /// <summary>
    /// Cards go under "a" as the caller's string. "b" is 1 when giving up and 0 otherwise.
    /// </summary>
    public static JSONObject PlayerPlayCard(string matchID,string cards, bool isGiveup)
    {
        JSONObject request = new JSONObject(JSONObject.Type.OBJECT);
        request.AddField("0", 4);
        request.AddField("8", matchID);
        request.AddField("a", cards);
        if (isGiveup)
        {
            request.AddField("b", 1);
        }
        else
        {
            request.AddField("b", 0);
        }
        return request;
    }

    /// <summary>
    /// "c" is 1 when the call is made and 0 otherwise.
    /// </summary>
    public static JSONObject GetBaoSam(string match_id, bool SamCall)
    {
        JSONObject request = new JSONObject(JSONObject.Type.OBJECT);
        request.AddField("0", 4);
        request.AddField("8", match_id);
        if (SamCall)
        {
            request.AddField("c", 1);
        }
        else
        {
            request.AddField("c", 0);
        }
        return request;
    }

    /// <summary>
    /// There are two overloads: this one uses command 92 with the text under "a", and the match
    /// version uses command 70 with the text under "2".
    /// </summary>
    public static JSONObject UserChat(string msg)
    {
        JSONObject request = new JSONObject(JSONObject.Type.OBJECT);
        request.AddField("0", 92);
        request.AddField("a", msg);
        return request;
    }

    public static JSONObject UserChat(string matchID,string msg)
    {
        JSONObject request = new JSONObject(JSONObject.Type.OBJECT);
        request.AddField("0", 70);
        request.AddField("8", matchID);
        request.AddField("2", msg);
        return request;
    }


    #region TAI XIU

    public static JSONObject TaiXiuBetAction(string matchID, long money)
    {
        JSONObject request = new JSONObject(JSONObject.Type.OBJECT);
        request.AddField("0", 88);
        request.AddField("8", matchID);
        request.AddField("a", money.ToString());
        request.AddField("uid", BaseGameController.myPlayer.Uid.ToString());
        return request;
    }
    #endregion

    public static JSONObject GetCapCha()
    {
        JSONObject request = new JSONObject(JSONObject.Type.OBJECT);
        request.AddField("0", 98);
        return request;
    }

    public static JSONObject GetHistoryTaiXiu(string matchID)
    {
        JSONObject request = new JSONObject(JSONObject.Type.OBJECT);
        request.AddField("0", 95);
        request.AddField("a", BaseGameController.appConfig.gameID);
        request.AddField("8", matchID);
        
        return request;
    }

    public static JSONObject GetAppConfig()
    {
        JSONObject request = new JSONObject(JSONObject.Type.OBJECT);
        request.AddField("0", 50);
        request.AddField("a", BaseGameController.appConfig.PartnerID);
        request.AddField("b", BaseGameController.appConfig.ClientType);
        request.AddField("c", BaseGameController.appConfig.Version.ToString());
        request.AddField("g", 2);
        return request;
    }

    /// <summary>
    /// Joins the keys and values in insertion order as key=value pairs separated by '&amp;'. An
    /// object with no keys gives an empty string. For example, {"0":50,"a":"x"} first becomes
    /// 0=50&amp;a="x", and removing every double quote then gives 0=50&amp;a=x. The removal also
    /// strips any quotes inside the values, and nothing is URL-encoded.
    /// </summary>
    public static string GetStringHttpRequest(JSONObject jsonData)
    {
        string result = string.Empty;
        for (int i = 0; i < jsonData.keys.Count; i++)
        {
            string key = jsonData.keys[i];
            string stringValue = jsonData.list[i].ToString();
            string addOrder = key + "=" + stringValue;
            if (i == 0)
            {
                result = addOrder;
            }
            else
            {
                result = result + "&" + addOrder;
            }

        }
        result = result.Replace("\"", string.Empty);
        return result;
    }

    public static JSONObject GetOnHandCardPlayer(string MatchID)
    {
        JSONObject request = new JSONObject(JSONObject.Type.OBJECT);
        request.AddField("0", 4);
        request.AddField("8", MatchID);
        request.AddField("1", 1);
        return request;
    }

    /// <summary>
    /// "b" is added only when leaving the zone; when entering, the key is left out altogether
    /// rather than sent as 0.
    /// </summary>
    public static JSONObject EnterZone(int zoneID, bool QuitZone)
    {
        JSONObject request = new JSONObject(JSONObject.Type.OBJECT);
        request.AddField("0", 57);
        request.AddField("a", zoneID);
        if (QuitZone)
        {
            request.AddField("b", 1);
        }
        return request;
    }

    public static JSONObject PhomJoinGame(bool quickPlay, string matchID, int gameID, string money)
    {
        JSONObject request = new JSONObject(JSONObject.Type.OBJECT);
        request.AddField("0", (int)MPCommandCode.JOIN_ROOM);
        request.AddField("b", quickPlay ? 1 : 0);
        request.AddField("8", matchID);
        request.AddField("a", gameID.ToString());
        request.AddField("6", money);
        return request;
    }

    public static JSONObject JoinGame(bool quickPlay, string matchID, int gameID, string money)
    {
        JSONObject request = new JSONObject(JSONObject.Type.OBJECT);
        request.AddField("0", (int)MPCommandCode.JOIN_ROOM);
        request.AddField("b", quickPlay ? 1 : 0);
        request.AddField("8", matchID);
        request.AddField("a", gameID.ToString());
        request.AddField("6", money);
        return request;
    }


    #region PHOM

    /// <summary>
    /// The Phom turn actions each carry the match id. Those that involve cards take them under "a"
    /// as the caller's string, while drawing, taking and U send the command alone.
    /// </summary>
    public static JSONObject PhomDanhBai(string matchID, string cards)
    {
        JSONObject request = new JSONObject(JSONObject.Type.OBJECT);
        request.AddField("0", 4);
        request.AddField("8", matchID);
        request.AddField("a", cards);
        return request;
    }

    public static JSONObject PhomBocBai(string matchID)
    {
        JSONObject request = new JSONObject(JSONObject.Type.OBJECT);
        request.AddField("0", 40);
        request.AddField("8", matchID);
        return request;
    }

    public static JSONObject PhomAnBai(string matchID)
    {
        JSONObject request = new JSONObject(JSONObject.Type.OBJECT);
        request.AddField("0", 41);
        request.AddField("8", matchID);
        return request;
    }

    public static JSONObject PhomHaBai(string matchID, string cards)
    {
        JSONObject request = new JSONObject(JSONObject.Type.OBJECT);
        request.AddField("0", 42);
        request.AddField("8", matchID);
        request.AddField("a", cards);
        return request;
    }

    public static JSONObject PhomU(string matchID)
    {
        JSONObject request = new JSONObject(JSONObject.Type.OBJECT);
        request.AddField("0", 44);
        request.AddField("8", matchID);
        return request;
    }

    public static JSONObject PhomGuiBai(string matchID, string cards)
    {
        JSONObject request = new JSONObject(JSONObject.Type.OBJECT);
        request.AddField("0", 43);
        request.AddField("8", matchID);
        request.AddField("a", cards);
        return request;
    }

    /// <summary>
    /// Sends the message id under key "7", the same key GetPopupData uses for its row id.
    /// </summary>
    public static JSONObject ReadMsgBox(int idMsg)
    {
        JSONObject request = new JSONObject(JSONObject.Type.OBJECT);
        request.AddField("0", 75);
        request.AddField("7", idMsg);
        return request;
    }

    // the lobby popups' requests: the command, and the id of the row it is about (0 for none)
    public static JSONObject GetPopupData(MPCommandCode code, int id)
    {
        JSONObject request = new JSONObject(JSONObject.Type.OBJECT);
        request.AddField("0", (int)code);
        request.AddField("7", id);
        return request;
    }

    #endregion
}
