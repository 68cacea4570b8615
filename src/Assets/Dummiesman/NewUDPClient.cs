using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using BeardedManStudios.Network;
using System;
using System.Text;

public class UDPConnection : MonoBehaviour
{
	protected static UDPConnection instance;     // tro den chinh no

    protected BaseGameController gameController;
	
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

	private DefaultClientTCP _tcpClient;
	
	private readonly object _locker = new object();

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


    public void connectToserver(){
        StartCoroutine(connectToserverCoroutine());
    }

	public void sendRequest(JSONObject request)
	{
		lock (_locker)
		{
			if (_tcpClient == null || !_tcpClient.Connected)
			{
				connectToserver();
			}
			JSONObject requests = new JSONObject(JSONObject.Type.ARRAY);

			List<JSONObject> _messages = new List<JSONObject>();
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
			byte[] frame = SYSAZAClientUtil.packRequest(str);
            _tcpClient.Send(frame, frame.Length, null);
        }
	}

    private bool isLogged = false;

    private readonly object _readLocker = new object();

    private readonly List<byte> _received = new List<byte>();

    public void setLogged(bool logged)
    {
        isLogged = logged;
    }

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
                int length = (_received[0] << 24) | (_received[1] << 16) | (_received[2] << 8) | _received[3];
                if (_received.Count < 4 + length)
                {
                    break;
                }
                string data = Encoding.UTF8.GetString(_received.GetRange(4, length).ToArray());
                _received.RemoveRange(0, 4 + length);
                MPHelper.DebugLog("receive data : " + data);
                IDictionary response = (IDictionary)MiniJSON.Json.Deserialize(data);
                lock (GlobalData.ListRespone.SyncRoot)
                {
                    GlobalData.ListRespone.Enqueue(response);
                }
            }
        }
    }

}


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

    public JSONObject GetParams
    {
        get { return param; }
    }
}

public class RequestDataModel
{
    public static int VERSION = 1;
    public static JSONObject loginData(string userName, string pass)
    {
        JSONObject testar = new JSONObject(JSONObject.Type.OBJECT);
        testar.AddField("0", 1);
        testar.AddField("a", userName);
        testar.AddField("c", pass);
        testar.AddField("e", BaseGameController.appConfig.ClientType);
        testar.AddField("b", BaseGameController.appConfig.PartnerID);
        testar.AddField("f", 0);
        testar.AddField("d", BaseGameController.appConfig.Version.ToString());
        string mTime = System.DateTime.Now.Ticks.ToString();
        string mkey = SYSAZAClientUtil.HashSHA1(mTime + "YOUR_SECRET_KEY" + BaseGameController.appConfig.DeviceId);
        testar.AddField("s", mkey);
        testar.AddField("t", mTime);
        return testar;
    }

    public static JSONObject loginWithOpenID(string openID, string name)
    {
        JSONObject testar = new JSONObject(JSONObject.Type.OBJECT);
        testar.AddField("0", 1);
        testar.AddField("e", BaseGameController.appConfig.ClientType);
        testar.AddField("b", BaseGameController.appConfig.PartnerID);
        testar.AddField("f", 1);
        testar.AddField("h", BaseGameController.appConfig.DeviceId);
        testar.AddField("d", Application.version);
        testar.AddField("g", openID);
        testar.AddField("a", name);
        string mTime = System.DateTime.Now.Ticks.ToString();
        string mkey = SYSAZAClientUtil.HashSHA1(mTime + "YOUR_SECRET_KEY" + BaseGameController.appConfig.DeviceId);
        testar.AddField("s", mkey);
        testar.AddField("t", mTime);
        return testar;
    }

    public static JSONObject QuickPlayLogin(string userName, string pass, bool quickPlay)
    {
        JSONObject testar = new JSONObject(JSONObject.Type.OBJECT);
        testar.AddField("0", 1);
        testar.AddField("e", BaseGameController.appConfig.ClientType);
        testar.AddField("b", BaseGameController.appConfig.PartnerID);
        testar.AddField("f", 3);
        testar.AddField("h", SystemInfo.deviceUniqueIdentifier);
        testar.AddField("d", BaseGameController.appConfig.Version.ToString());
        testar.AddField("g", BaseGameController.appConfig.DeviceId);
        testar.AddField("i", BaseGameController.appConfig.CapCha);
        string mTime = System.DateTime.Now.Ticks.ToString();
        string mkey = SYSAZAClientUtil.HashSHA1(mTime + "YOUR_SECRET_KEY" + BaseGameController.appConfig.DeviceId);
        testar.AddField("s", mkey);
        testar.AddField("t", mTime);
        return testar;
    }

    public static JSONObject RegisterAccount(string userName, string pass)
    {
        JSONObject testar = new JSONObject(JSONObject.Type.OBJECT);
        testar.AddField("0", 2);
        testar.AddField("a", userName);
        testar.AddField("b", pass);
        testar.AddField("c", BaseGameController.appConfig.ClientType);
        testar.AddField("d", BaseGameController.appConfig.PartnerID);
        testar.AddField("e", BaseGameController.appConfig.DeviceId);
        testar.AddField("f", BaseGameController.appConfig.Version.ToString());
        testar.AddField("g", BaseGameController.appConfig.CapCha);
        string mTime = System.DateTime.Now.Ticks.ToString();
        string mkey = SYSAZAClientUtil.HashSHA1(mTime + "YOUR_SECRET_KEY" + BaseGameController.appConfig.DeviceId);
        testar.AddField("s", mkey);
        testar.AddField("t", mTime);
        return testar;
    }

	public static JSONObject PingToServer()
	{
		JSONObject testar = new JSONObject(JSONObject.Type.OBJECT);
		testar.AddField("0", 0);
		return testar;
	}
	public static JSONObject PingToServer2()
    {
		JSONObject testar = new JSONObject(JSONObject.Type.OBJECT);
		testar.AddField("0", 0);
		return testar;
	}

    public static JSONObject GetWaitingList(int type, int gameID)
    {
        JSONObject testar = new JSONObject(JSONObject.Type.OBJECT);
        testar.AddField("0", 83);
        testar.AddField("zone", gameID.ToString());
        testar.AddField("level", type.ToString());
        testar.AddField("v", "1");
        testar.AddField("page", "1");

        return testar;
    }

    public static JSONObject JoinGame(bool quickPlay, string matchID, int gameID)
    {
        JSONObject testar = new JSONObject(JSONObject.Type.OBJECT);
        testar.AddField("0", 59);
        testar.AddField("b", quickPlay ? 1 : 0);
        testar.AddField("8", matchID);
        testar.AddField("a", gameID.ToString());
        return testar;
    }

    public static JSONObject JoinGame2(bool quickPlay, string matchID, int gameID, string money)
    {
        JSONObject testar = new JSONObject(JSONObject.Type.OBJECT);
        testar.AddField("0", 59);
        testar.AddField("b", quickPlay ? 1 : 0);
        testar.AddField("8", matchID);
        testar.AddField("a", gameID.ToString());
        testar.AddField("6", money);
        return testar;
    }
    public static JSONObject QuickPlayGame(bool quickPlay, string matchID, int gameID, double money)
    {
        JSONObject testar = new JSONObject(JSONObject.Type.OBJECT);
        testar.AddField("0", 59);
        testar.AddField("b", quickPlay ? 1 : 0);
        testar.AddField("3", BaseGameController.myPlayer.Uid.ToString());
        testar.AddField("a", gameID.ToString());
        testar.AddField("6", money.ToString());
        return testar;
    }

    public static JSONObject NewJoinGame(bool quickPlay, string matchID, int gameID)
    {
        JSONObject testar = new JSONObject(JSONObject.Type.OBJECT);
        testar.AddField("0", 59);
        testar.AddField("b", quickPlay ? 1 : 0);
        testar.AddField("3", BaseGameController.myPlayer.Uid.ToString());
        testar.AddField("8", matchID);
        testar.AddField("d", gameID.ToString());
    
        return testar;
    }

    public static JSONObject ReadyAction(string matchID)
    {
        JSONObject testar = new JSONObject(JSONObject.Type.OBJECT);
        testar.AddField("0", 61);
        testar.AddField("8", matchID);
        return testar;
    }


    public static JSONObject GetProfile(int uid)
    {
        JSONObject testar = new JSONObject(JSONObject.Type.OBJECT);
        testar.AddField("0", 67);
        testar.AddField("3", uid);
        return testar;
    }
    
    public static JSONObject KickPlayer(string matchID, int uid)
    {
        JSONObject testar = new JSONObject(JSONObject.Type.OBJECT);
        testar.AddField("0", 63);
        testar.AddField("8", matchID);
        testar.AddField("3", uid);
        return testar;
    }

	public static JSONObject StartMatchAction(string matchID)
    {
        JSONObject testar = new JSONObject(JSONObject.Type.OBJECT);
        testar.AddField("0", 62);
        testar.AddField("8", matchID);
        return testar;
    }

    public static JSONObject QuitMatch(string matchID)
    {
        JSONObject testar = new JSONObject(JSONObject.Type.OBJECT);
        testar.AddField("0", 6);
        testar.AddField("8", matchID);
        return testar;
    }

    public static JSONObject OpenXiToCard(string card, string matchID)
    {
        JSONObject testar = new JSONObject(JSONObject.Type.OBJECT);
        testar.AddField("0", 4);
        testar.AddField("8", matchID);
        testar.AddField("d", card);
        return testar;
    }
    #region LIENG

	public static JSONObject XiToCallAction(long money, string matchID, bool fold)
    {
        JSONObject testar = new JSONObject(JSONObject.Type.OBJECT);
        testar.AddField("0", 4);
        testar.AddField("8", matchID);
        if (fold)
        {
            testar.AddField("b", 1);
        }
        else
        {
            testar.AddField("b", 0); ;
        }

        testar.AddField("6", money.ToString());
        return testar;
    }

    public static JSONObject XocDiaBetAction(string matchID, int action)
    {
        JSONObject testar = new JSONObject(JSONObject.Type.OBJECT);
        testar.AddField("0", 4);
        string value = matchID + "#" + action.ToString();
        testar.AddField("a", value);
        testar.AddField("8", matchID);
        return testar;
    }
    public static JSONObject CallBossAction(string matchID,bool giveUp)
    {
        JSONObject testar = new JSONObject(JSONObject.Type.OBJECT);
        testar.AddField("0", 78);
        testar.AddField("8", matchID);
        if (giveUp)
        {
            testar.AddField("a", 1);
        }
        else
        {
            testar.AddField("a", 0);
        }
        return testar;
    }

    public static JSONObject DealerAction(string matchID, int type, int action)
    {
        JSONObject testar = new JSONObject(JSONObject.Type.OBJECT);
        testar.AddField("0", 81);
        testar.AddField("8", matchID);
        testar.AddField("a", type);
        testar.AddField("1", action);
        return testar;
    }

    public static JSONObject DealerSellPot(string matchID, int type, int action)
	{
		JSONObject testar = new JSONObject(JSONObject.Type.OBJECT);
		testar.AddField("0", 79);
		testar.AddField("8", matchID);
		testar.AddField("a", type);
		testar.AddField("1", action);
		return testar;
	}

	public static JSONObject PlayerBuyPot(string matchID, int type, int action)
    {
        JSONObject testar = new JSONObject(JSONObject.Type.OBJECT);
        testar.AddField("0", 79);
        testar.AddField("8", matchID);
        testar.AddField("a", type);
        testar.AddField("1", action);
        return testar;
    }
    #endregion

    #region BAU CUA
    public static JSONObject BauCuaBetAction(string matchID, int action)
    {
        JSONObject testar = new JSONObject(JSONObject.Type.OBJECT);
        testar.AddField("0", 4);
        string value = matchID + "#" + action.ToString();
        testar.AddField("a", value);
        testar.AddField("8", matchID);

        return testar;
    }
    #endregion

    public static JSONObject GetShopList()
    {
        JSONObject testar = new JSONObject(JSONObject.Type.OBJECT);
        testar.AddField("0", 51);
        testar.AddField("3", BaseGameController.myPlayer.Uid);
        testar.AddField("c", BaseGameController.appConfig.Version.ToString());
        return testar;
    }

    public static JSONObject LogOutGame()
    {
        JSONObject testar = new JSONObject(JSONObject.Type.OBJECT);
        testar.AddField("0", 71);
        return testar;
    }

    public static JSONObject GetNumberSpin()
    {
        JSONObject testar = new JSONObject(JSONObject.Type.OBJECT);
        testar.AddField("0", 65);
        testar.AddField("1", (int)2);
        return testar;
    }

    public static JSONObject GetFreeCoinSpin(double money)
    {
        JSONObject testar = new JSONObject(JSONObject.Type.OBJECT);
        testar.AddField("0", 66);
        testar.AddField("1", (int)2);
        testar.AddField("5", money.ToString());
        return testar;
    }

    public static JSONObject PlayerPlayCard(string matchID,string cards, bool isGiveup)
    {
        JSONObject testar = new JSONObject(JSONObject.Type.OBJECT);
        testar.AddField("0", 4);
        testar.AddField("8", matchID);
        testar.AddField("a", cards);
        if (isGiveup)
        {
            testar.AddField("b", 1);
        }
        else
        {
            testar.AddField("b", 0);
        }
        return testar;
    }

    public static JSONObject GetBaoSam(string match_id, bool SamCall)
    {
        JSONObject testar = new JSONObject(JSONObject.Type.OBJECT);
        testar.AddField("0", 4);
        testar.AddField("8", match_id);
        if (SamCall)
        {
            testar.AddField("c", 1);
        }
        else
        {
            testar.AddField("c", 0);
        }
        return testar;
    }

    public static JSONObject UserChat(string msg)
    {
        JSONObject testar = new JSONObject(JSONObject.Type.OBJECT);
        testar.AddField("0", 92);
        testar.AddField("a", msg);
        return testar;
    }

    public static JSONObject UserChat(string matchID,string msg)
    {
        JSONObject testar = new JSONObject(JSONObject.Type.OBJECT);
        testar.AddField("0", 70);
        testar.AddField("8", matchID);
        testar.AddField("2", msg);
        return testar;
    }


    #region TAI XIU

    public static JSONObject TaiXiuBetAction(string matchID, long money)
    {
        JSONObject testar = new JSONObject(JSONObject.Type.OBJECT);
        testar.AddField("0", 88);
        testar.AddField("8", matchID);
        testar.AddField("a", money.ToString());
        testar.AddField("uid", BaseGameController.myPlayer.Uid.ToString());
        return testar;
    }
    #endregion

    public static JSONObject GetCapCha()
    {
        JSONObject testar = new JSONObject(JSONObject.Type.OBJECT);
        testar.AddField("0", 98);
        return testar;
    }

    public static JSONObject GetHistoryTaiXiu(string matchID)
    {
        JSONObject testar = new JSONObject(JSONObject.Type.OBJECT);
        testar.AddField("0", 95);
        testar.AddField("a", BaseGameController.appConfig.gameID);
        testar.AddField("8", matchID);
        
        return testar;
    }

    public static JSONObject GetAppConfig()
    {
        JSONObject testar = new JSONObject(JSONObject.Type.OBJECT);
        testar.AddField("0", 50);
        testar.AddField("a", BaseGameController.appConfig.PartnerID);
        testar.AddField("b", BaseGameController.appConfig.ClientType);
        testar.AddField("c", BaseGameController.appConfig.Version.ToString());
        testar.AddField("g", 2);
        return testar;
    }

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
        JSONObject testar = new JSONObject(JSONObject.Type.OBJECT);
        testar.AddField("0", 4);
        testar.AddField("8", MatchID);
        testar.AddField("1", (int)1);
        return testar;
    }

    public static JSONObject EnterZone(int zoneID, bool QuitZone)
    {
        JSONObject testar = new JSONObject(JSONObject.Type.OBJECT);
        testar.AddField("0", 57);
        testar.AddField("a", zoneID);
        if (QuitZone)
        {
            testar.AddField("b", 1);
        }
        return testar;
    }

    public static JSONObject PhomJoinGame(bool quickPlay, string matchID, int gameID, string money)
    {
        JSONObject testar = new JSONObject(JSONObject.Type.OBJECT);
        testar.AddField("0", 59);
        testar.AddField("b", quickPlay ? 1 : 0);
        testar.AddField("8", matchID);
        testar.AddField("a", gameID.ToString());
        testar.AddField("6", money);
        return testar;
    }

    public static JSONObject JoinGame(bool quickPlay, string matchID, int gameID, string money)
    {
        JSONObject testar = new JSONObject(JSONObject.Type.OBJECT);
        testar.AddField("0", 59);
        testar.AddField("b", quickPlay ? 1 : 0);
        testar.AddField("8", matchID);
        testar.AddField("a", gameID.ToString());
        testar.AddField("6", money);
        return testar;
    }


    #region PHOM

    public static JSONObject PhomDanhBai(string matchID, string cards)
    {
        JSONObject testar = new JSONObject(JSONObject.Type.OBJECT);
        testar.AddField("0", 4);
        testar.AddField("8", matchID);
        testar.AddField("a", cards);
        return testar;
    }

    public static JSONObject PhomBocBai(string matchID)
    {
        JSONObject testar = new JSONObject(JSONObject.Type.OBJECT);
        testar.AddField("0", 40);
        testar.AddField("8", matchID);
        return testar;
    }

    public static JSONObject PhomAnBai(string matchID)
    {
        JSONObject testar = new JSONObject(JSONObject.Type.OBJECT);
        testar.AddField("0", 41);
        testar.AddField("8", matchID);
        return testar;
    }

    public static JSONObject PhomHaBai(string matchID, string cards)
    {
        JSONObject testar = new JSONObject(JSONObject.Type.OBJECT);
        testar.AddField("0", 42);
        testar.AddField("8", matchID);
        testar.AddField("a", cards);
        return testar;
    }

    public static JSONObject PhomU(string matchID)
    {
        JSONObject testar = new JSONObject(JSONObject.Type.OBJECT);
        testar.AddField("0", 44);
        testar.AddField("8", matchID);
        return testar;
    }

    public static JSONObject PhomGuiBai(string matchID, string cards)
    {
        JSONObject testar = new JSONObject(JSONObject.Type.OBJECT);
        testar.AddField("0", 43);
        testar.AddField("8", matchID);
        testar.AddField("a", cards);
        return testar;
    }

    public static JSONObject ReadMsgBox(int idMsg)
    {
        JSONObject testar = new JSONObject(JSONObject.Type.OBJECT);
        testar.AddField("0", 75);
        testar.AddField("7", idMsg);
        return testar;
    }

    // the lobby popups' requests: the command, and the id of the row it is about (0 for none)
    public static JSONObject GetPopupData(MPCommandCode code, int id)
    {
        JSONObject testar = new JSONObject(JSONObject.Type.OBJECT);
        testar.AddField("0", (int)code);
        testar.AddField("7", id);
        return testar;
    }

    #endregion
}
