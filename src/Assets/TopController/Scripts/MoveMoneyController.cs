/*
 * Drives a money-transfer panel with three tabs: a transfer form, an agency list and a transaction
 * history. Tab clicks and form buttons build JSON requests and send them either through
 * topController's HTTP helper or the UDP connection. pasterDataResponse routes the replies by
 * their code back into the lists, the OTP panel and the player's balance. A transfer takes two
 * rounds: stage 1 sends receiver, note and amount and gets back a code and figures, and stage 2
 * resends them with the entered code. Fields such as currentContent, currentTab and
 * TienChuyenKhaDung carry state between these steps.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using BeardedManStudios.Threading;

public class MoveMoneyController : MonoBehaviour
{
    [SerializeField] GameObject ChuyenGem;
    [SerializeField] GameObject DaiLy;
    [SerializeField] GameObject LichSu;
    [SerializeField] GameObject Info;
    [SerializeField] GameObject OTP;

    [SerializeField] GameObject currentTab;
    [SerializeField] GameObject currentContent;
    [SerializeField] GameObject ListHisUI;
    [SerializeField] GameObject HisCell;
    [SerializeField] GameObject ListAgencyUI;
    [SerializeField] GameObject AgencyCell;

    [SerializeField] GameObject ImgFalse;
    [SerializeField] Toggle tabChuyenGem;
    [SerializeField] Toggle tabDaiLy;

    [SerializeField]
    public int IdTab = 1;

    [SerializeField] private List<TransfersMoneyModel> ListAgency = new List<TransfersMoneyModel>();
    [SerializeField] private List<TransferHisMoneyModel> ListHis = new List<TransferHisMoneyModel>();

    [SerializeField] public InputField NguoiNhan;
    [SerializeField] public InputField SoTienChuyen;
    [SerializeField] public InputField Note;
    [SerializeField] public InputField IdOTP2;
    
    [SerializeField] Text SoTienDaChuyen;
    [SerializeField] Text PhiGD;
    [SerializeField] Text SoDuHienTai;
    [SerializeField] private Text NguoiNhanTien;
    [SerializeField] private Text ThongBao;
    [SerializeField] private Text IdOTP1;
    /// <summary>
    /// Amount taken from the stage 1 reply; stage 2 sends this value, not the text still in
    /// SoTienChuyen.
    /// </summary>
    private long TienChuyenKhaDung = 0;

    // Use this for initialization
    void Start()
    {

    }
    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Starts stage 1 only when receiver and amount are both non-empty; otherwise it leaves a
    /// message in ThongBao and sends nothing. The amount text is parsed to a long before the
    /// coroutine starts, and Note goes along as typed, empty or not.
    /// </summary>
    public void SeclectVerifile()
    {
        if (NguoiNhan.text == null || NguoiNhan.text.Length <= 0 || SoTienChuyen.text == null ||
            SoTienChuyen.text.Length <= 0)
        {
            ThongBao.text = "Người nhận và số tiền chuyển không được để trống.";
            return;
        }

        ThongBao.text = "Nhập đầy đủ thông tin trên.";
        StartCoroutine(LoadTransferMoney(NguoiNhan.text, Note.text, Int64.Parse(SoTienChuyen.text)));
        ImgFalse.SetActive(false);
    }

    /// <summary>
    /// Clears every input and fires the same Toggle trigger on both the Info and OTP animators,
    /// flipping the two panels just as the stage 1 reply does; pasterDataResponse also calls this
    /// after a stage 2 reply.
    /// </summary>
    public void SeclectBack()
    {
        NguoiNhan.text = string.Empty;
        SoTienChuyen.text = string.Empty;
        Note.text = string.Empty;
        Info.GetComponent<Animator>().SetTrigger("Toggle");
        OTP.GetComponent<Animator>().SetTrigger("Toggle");
        ImgFalse.SetActive(false);
        IdOTP2.text = string.Empty;
    }

    /// <summary>
    /// The typed code must equal the one shown in IdOTP1, which was copied from the stage 1 reply;
    /// on mismatch ImgFalse is shown and no request is sent. The request uses NguoiNhanTien, the
    /// receiver as it stood at stage 1, and TienChuyenKhaDung.
    /// </summary>
    public void SeclectComplete()
    {
        if (!IdOTP2.text.Equals(IdOTP1.text))
        {
            ImgFalse.SetActive(true);
            return;
        }

        ImgFalse.SetActive(false);
        StartCoroutine(LoadVerifileTransMoney(IdOTP2.text, NguoiNhanTien.text, Note.text, TienChuyenKhaDung));
    }


    public void SelectTap(int type)
    {
        // IdTab is stored before the repeat-click check, so it updates even when the same tab is
        // clicked again.
        IdTab = type;

        GameObject selectButton = EventSystem.current.currentSelectedGameObject;
        // Clicking the already active tab stops here, so its list is not reloaded.
        if (currentTab == selectButton) return;

        currentTab = selectButton;
        currentContent.SetActive(false);

        // The tab is found by the clicked object's name; an unmatched name keeps the old
        // currentContent, which is switched back on below.
        switch (selectButton.name)
        {
            case "Chuyen Gem":
                currentContent = ChuyenGem;
                break;
            case "Dai Ly":
                currentContent = DaiLy;
                StartCoroutine(LoadAgecnyList());
                break;
            case "Lich Su Giao Dich":
                currentContent = LichSu;
                StartCoroutine(LoadHistoryMoneyList());
                break;
        }

        currentContent.SetActive(true);
    }

    /// <summary>
    /// Builds the GET_MONEY_LOG request for the current player's Uid, with "p" fixed at 1.
    /// </summary>
    public static JSONObject GetHistoryMoney()
    {
        JSONObject jsonMessage = new JSONObject(JSONObject.Type.OBJECT);
        jsonMessage.AddField("0", (int) CODE.GET_MONEY_LOG);
        jsonMessage.AddField("3", BaseGameController.myPlayer.Uid);     
        jsonMessage.AddField("p", 1);
        return jsonMessage;
    }

    /// <summary>
    /// Shows the loading overlay, waits 0.1 s, then sends the request over HTTP; its reply is
    /// handled by the GET_MONEY_LOG case of pasterDataResponse.
    /// </summary>
    private IEnumerator LoadHistoryMoneyList()
    {
        BaseGameController.topController.showProgressLoading("Đang tải dữ liệu...");
        yield return new WaitForSeconds(0.1f);
        StartCoroutine(BaseGameController.topController.WaitForHttpRequest(GetHistoryMoney()));
    }

    /// <summary>
    /// Stage 1 request: "s" = 1 marks the code request, and the amount travels as a string.
    /// </summary>
    public static JSONObject GetTransferMoney(string userName, string note, long money)
    {
        JSONObject jsonMessage = new JSONObject(JSONObject.Type.OBJECT);
        jsonMessage.AddField("0", (int) CODE.REQUEST_OTP_TRANSFER_MONEY);
        jsonMessage.AddField("d", userName);
        jsonMessage.AddField("n", note);
        jsonMessage.AddField("6", money.ToString());
        jsonMessage.AddField("s", 1);
        return jsonMessage;
    }

    /// <summary>
    /// Stage 1 goes over the UDP connection rather than HTTP; its reply is handled by the
    /// REQUEST_OTP_TRANSFER_MONEY case.
    /// </summary>
    private IEnumerator LoadTransferMoney(string userName, string note, long money)
    {
        BaseGameController.topController.showProgressLoading("Đang tải dữ liệu...");
        yield return new WaitForSeconds(0.1f);
        UDPConnection.getInstance().sendRequest(GetTransferMoney(userName, note , money));
    }

    /// <summary>
    /// Same fields as GetTransferMoney plus the code in "o", with "s" = 2 so the same request code
    /// serves the confirmation round.
    /// </summary>
    public static JSONObject GetVerifileTransMoney(string OTP, string userName, string note, long money)
    {
        JSONObject jsonMessage = new JSONObject(JSONObject.Type.OBJECT);
        jsonMessage.AddField("0", (int) CODE.REQUEST_OTP_TRANSFER_MONEY);
        jsonMessage.AddField("d", userName);
        jsonMessage.AddField("n", note);
        jsonMessage.AddField("6", money.ToString());
        jsonMessage.AddField("o", OTP);
        jsonMessage.AddField("s", 2);
        return jsonMessage;
    }

    private IEnumerator LoadVerifileTransMoney(string otp, string userName, string note, long money)
    {
        BaseGameController.topController.showProgressLoading("Đang tải dữ liệu...");
        yield return new WaitForSeconds(0.1f);
        UDPConnection.getInstance().sendRequest(GetVerifileTransMoney(otp, userName, note , money));
    }

    public static JSONObject GetAgecny()
    {
        JSONObject jsonMessage = new JSONObject(JSONObject.Type.OBJECT);
        jsonMessage.AddField("0", (int) CODE.TRANSFER_MONEY);
        return jsonMessage;
    }

    private IEnumerator LoadAgecnyList()
    {
        BaseGameController.topController.showProgressLoading("Đang tải dữ liệu...");
        yield return new WaitForSeconds(0.1f);
        StartCoroutine(BaseGameController.topController.WaitForHttpRequest(GetAgecny()));
    }

    /// <summary>
    /// Rebuilds the agency list view: removes the existing rows, then makes one AgencyCell copy per
    /// ListAgency entry.
    /// </summary>
    IEnumerator LoadAgencyUI()
    {
        foreach (Transform child in ListAgencyUI.transform)
        {
            Destroy(child.gameObject);
        }


        for (int i = 0; i < ListAgency.Count; i++)
        {
            GameObject _agencyCellUI = Instantiate(AgencyCell, AgencyCell.transform.position, Quaternion.identity);
            _agencyCellUI.GetComponent<AgencyCellComponent>()
                .setDataTopUser(ListAgency[i]);
            _agencyCellUI.transform.SetParent(ListAgencyUI.transform);
            // SetParent keeps world scale by default, so local scale is reset to 1 after
            // reparenting.
            _agencyCellUI.transform.localScale = new Vector3(1, 1, 1);
            // The listeners capture no row index; the handlers find the clicked row from the
            // selected object's child Text instead.
            _agencyCellUI.GetComponent<AgencyCellComponent>().btnChuyenGem.onClick.AddListener(() => { SelectItemList(); });
            _agencyCellUI.GetComponent<AgencyCellComponent>().btnCallPhone.onClick.AddListener(() => { SelectItemList_callPhone(); });
        }

        yield return new WaitForSeconds(0.2f);
    }

    IEnumerator LoadHistoryMoneyUI()
    {
        foreach (Transform child in ListHisUI.transform)
        {
            Destroy(child.gameObject);
        }


        for (int i = 0; i < ListHis.Count; i++)
        {
            GameObject _hisCellUI = Instantiate(HisCell, HisCell.transform.position, Quaternion.identity);
            _hisCellUI.GetComponent<HisMoneyCellComponent>().setDataTopUser(ListHis[i]);
            _hisCellUI.transform.SetParent(ListHisUI.transform);
            _hisCellUI.transform.localScale = new Vector3(1, 1, 1);
        }

        yield return new WaitForSeconds(0.2f);
    }

    void SelectItemList()
    {
        // The selected button is read before queuing, since the queued action runs later, when the
        // selection may have changed.
        GameObject selectButton = EventSystem.current.currentSelectedGameObject;

        UnityMainThreadDispatcher.Instance().Enqueue(()=> {
            // Fills the receiver field from the row's first child Text, then switches to the
            // ChuyenGem content directly, without going through SelectTap.
            NguoiNhan.text = selectButton.GetComponentInChildren<Text>().text;
            tabChuyenGem.GetComponent<Toggle>().isOn = true;
            currentContent.SetActive(false);
            currentContent = ChuyenGem;
            currentContent.SetActive(true);
            // Clearing currentTab lets the next SelectTap go through even if it targets the tab
            // that was active before.
            currentTab = null;
        });
    }

    void SelectItemList_callPhone()
    {
        var selectButton = EventSystem.current.currentSelectedGameObject;
        UnityMainThreadDispatcher.Instance().Enqueue(()=> {
            HotLineAction(selectButton.GetComponentInChildren<Text>().text);
        });     
    }

    /// <summary>
    /// Routes a server reply by its code in "0". Replies whose "9" is missing or 0 are dropped
    /// before any case runs.
    /// </summary>
    public void pasterDataResponse(IDictionary response)
    {   
        if (response["9"] == null )
            return;
        string messageType = response["0"].ToString();
        int status = Convert.ToInt32(response["9"].ToString());
        if (status == 0)
        {
            return;
        }
        switch (int.Parse(messageType))
        {
            case (int) CODE.TRANSFER_MONEY:
                // The list work is handed from a thread-pool task to the main-thread queue, so the
                // list and the Unity objects are touched only on the main thread.
                Task.Run(() => {
                    UnityMainThreadDispatcher.Instance().Enqueue(()=> {
                    ListAgency.Clear();
                    IList data_rank = (IList) response["l"];
                    for (int i = 0; i < data_rank.Count; i++)
                    {
                        IDictionary dataRowList = (IDictionary) data_rank[i];
                        TransfersMoneyModel agencyModel = new TransfersMoneyModel();
                        agencyModel.PasterDataInGame(dataRowList);
                        // Rank follows list order starting at 1: the third row gets Rank 3.
                        agencyModel.Rank = i + 1;
                        ListAgency.Add(agencyModel);
                    }

                        StartCoroutine(LoadAgencyUI());
                    });
                }); 
                break;
            case (int) CODE.REQUEST_OTP_TRANSFER_MONEY:
                // A stage 1 reply flips the Info and OTP panels and fills the confirmation fields;
                // "6" becomes both the shown amount and TienChuyenKhaDung.
                if (int.Parse(response["s"].ToString()) == 1)
                {
                    Info.GetComponent<Animator>().SetTrigger("Toggle");
                    OTP.GetComponent<Animator>().SetTrigger("Toggle");
                   
                    Task.Run(() => {
                        UnityMainThreadDispatcher.Instance().Enqueue(()=> {
                            NguoiNhanTien.text = NguoiNhan.text;
                            SoTienDaChuyen.text = MPHelper.FormatGameMoney(Double.Parse(response["6"].ToString()));
                            TienChuyenKhaDung = Int64.Parse(response["6"].ToString());
                            SoDuHienTai.text = MPHelper.FormatGameMoney(Double.Parse(response["5"].ToString()));
                            PhiGD.text = MPHelper.FormatGameMoney(Double.Parse(response["f"].ToString()));
                            IdOTP1.text = response["o"].ToString();
                        });
                    });

                }

                // A stage 2 reply resets the form, sets the player's Money from "5" and redraws
                // the player UI if present; the message in "2" is shown when there is one.
                if (int.Parse(response["s"].ToString()) == 2)
                {
                    SeclectBack();
                    UnityMainThreadDispatcher.Instance().Enqueue(()=> {
                        BaseGameController.myPlayer.Money = Int64.Parse(response["5"].ToString());
                        if (BaseGameController.topController.PlayerUI != null && BaseGameController.myPlayer != null)
                        {
                            BaseGameController.topController.PlayerUI.GetComponent<OutGamePlayerController>()
                                .UpdatePlayerMoney(BaseGameController.myPlayer);
                        }
                    });

                    if (response["2"] != null)
                    {
                        BaseGameController.topController.showNotificationmsg(response["2"].ToString());
                    }
                }

                break;
            // History rows keep server order and, unlike agency rows, get no rank.
            case (int) CODE.GET_MONEY_LOG:
                Task.Run(() => {
                    UnityMainThreadDispatcher.Instance().Enqueue(()=> {
                    ListHis.Clear();
                    IList data_his = (IList) response["l"];
                    for (int i = 0; i < data_his.Count; i++)
                    {
                        IDictionary dataRowList = (IDictionary) data_his[i];
                        TransferHisMoneyModel hisModel = new TransferHisMoneyModel();
                        hisModel.PasterDataInGame(dataRowList);
                        ListHis.Add(hisModel);
                    }

                        StartCoroutine(LoadHistoryMoneyUI());
                    });
                });                
                break;
        }
    }
    
    /// <summary>
    /// Hands a tel URI built from the row's text to the OS, which opens the number in whatever app
    /// handles such links.
    /// </summary>
    public void HotLineAction(string phoneNumber){
        Application.OpenURL("tel://" + phoneNumber);
    }
}
