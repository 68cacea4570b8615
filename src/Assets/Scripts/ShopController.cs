/*
 * Runs the in-game shop screen, which offers three kinds of purchase: SMS, scratch card and in-app
 * purchase. Start scans BaseGameController.ListShop for the kinds present, hides the tabs for
 * absent kinds and opens the first available one, preferring card, then IAP, then SMS. Switching
 * tabs rebuilds the cell list under ListShopUI, and each cell's click routes through
 * SelectItemList by kind. SMS goes to an Android plugin, IAP goes to PurchaserIAP, and card data
 * goes to the server over UDPConnection. CardSuccess closes the card popup and plays the coin
 * animation.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using BestHTTP;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using DG.Tweening;

using Facebook.Unity;
using SYSAZA.plugin;
using System.Security.Cryptography;
using AssemblyCSharp;

public class ShopController : MonoBehaviour
{
    [SerializeField]
    GameObject popupmoney;

    [SerializeField]
    private GameObject ShopCell;

    [SerializeField]
    private GameObject ShopCellCardIAP;

    [SerializeField]
    private GameObject ListShopUI;

    [SerializeField]
    private GameObject Thecao;

    [SerializeField]
    private GameObject MenhGiaGroup;

    [SerializeField]
    private GameObject ListMenhGia;

    [SerializeField]
    private GameObject ItemMenhGia;

    [SerializeField]
    private GameObject ChuY;

    /// <summary>
    /// Tab toggles; CurrentTab holds whichever one was last opened, and SelectType compares against
    /// it to ignore repeat clicks.
    /// </summary>
    public ToggleGroup Group;
    public Toggle Card;
    public Toggle IAP;
    public Toggle SMS;
    // Current Type Shop
    // 1 - sms
    // 2 - card
    // 3 - iap

    public Toggle CurrentTab;
  
    void Start()
    {
        // Each flag turns on if at least one ListShop entry has that Type (1, 2 or 3); other Type
        // values are ignored. With an empty ListShop no tab is opened and all three are hidden.
        bool showsms = false;
        bool showcard = false;
        bool showiap = false;
        for (int i = 0; i < BaseGameController.ListShop.Count; i++)
        {
            var shop = BaseGameController.ListShop[i];
            if (shop.Type == 1)
            {
                showsms = true;       
            }

            else if (shop.Type == 2)
            {
                showcard = true;
            }

            else if (shop.Type == 3)
            {
                showiap = true;
            }
        }

        // The else-if chain fixes the priority: if card and SMS entries both exist, the card tab
        // opens and SMS is only reachable by clicking its tab.
        if (showcard)
        {
            this.CurrentTab = Card;
            Card.isOn = true;
            this.ChuY.SetActive(false);
            this.ClearList();
            StartCoroutine(LoadMenhGia());
        }
        else if (showiap)
        {
            this.CurrentTab = IAP;
            IAP.isOn = true;
            this.ChuY.SetActive(false);
            this.Thecao.SetActive(false);
            StartCoroutine(LoadShopUI(3, this.ShopCell));
        }
        else if (showsms)
        {
            this.CurrentTab = SMS;
            SMS.isOn = true;
            this.ChuY.SetActive(true);
            this.Thecao.SetActive(false);
            StartCoroutine(LoadShopUI(1, this.ShopCell));
        }

        // Run for all three tabs after isOn is set, so only the opened tab has its first child
        // hidden.
        showHideBackground(Card);
        showHideBackground(IAP);
        showHideBackground(SMS);

        if (!showsms)
        {
            SMS.gameObject.SetActive(false);
        }
        if (!showcard)
        {
            this.Card.gameObject.SetActive(false);
        }
        if (!showiap)
        {
            this.IAP.gameObject.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void SelectType(Toggle toggle)
    {
        // Clicking the already open tab does nothing, so its list is not rebuilt twice.
        if (this.CurrentTab == toggle)
        {
            return;
        }
        if (toggle == this.Card)
        {
            this.ChuY.SetActive(false);
            this.Thecao.SetActive(true);
            this.ClearList();
        }
        else if (toggle == this.SMS)
        {
            this.ChuY.SetActive(true);
            this.Thecao.SetActive(false);
            StartCoroutine(LoadShopUI(1, this.ShopCell));
        }
        else if (toggle == this.IAP)
        {
            this.ChuY.SetActive(false);
            this.Thecao.SetActive(false);
            StartCoroutine(LoadShopUI(3, this.ShopCell));
        }
        // Both the old and new tabs are refreshed from their current isOn values. The old tab's
        // first child reappears and the new tab's hides once the toggle states have switched.
        // CurrentTab is updated only afterwards, so the old tab is still reachable here.
        this.showHideBackground(this.CurrentTab);
        this.showHideBackground(toggle);
        this.CurrentTab = toggle;
    }

    private void showHideBackground(Toggle toggle)
    {
        // The first child acts as the tab's background: it is shown while the toggle is off and
        // hidden while it is on.
        toggle.transform.GetChild(0).gameObject.SetActive(!toggle.isOn);
    }

    private void ClearList()
    {
        // Destroy only takes effect at the end of the frame, so removing children while iterating
        // the transform is fine. Cells added in the same frame sit beside the old ones until then.
        foreach (Transform child in this.ListShopUI.transform)
        {
            Destroy(child.gameObject);
        }
    }


    public void ShowHideMenhGia()
    {
        MenhGiaGroup.SetActive(!MenhGiaGroup.activeSelf);
    }

    /// <summary>
    /// All work happens before the single yield, so StartCoroutine builds the whole list
    /// immediately. Every ListShop entry of the given type contributes one cell per ListShopModel
    /// item.
    /// </summary>
    IEnumerator LoadShopUI(int type,GameObject _ShopCell)
    {
        ClearList();
        for (int i = 0; i < BaseGameController.ListShop.Count; i++)
        {
            if (BaseGameController.ListShop[i].Type == type)
            {
                for (int j = 0; j < BaseGameController.ListShop[i].ListShopModel.Count; j++)
                {
                    // Tao cell

                    GameObject _shopcellUI = Instantiate(_ShopCell, _ShopCell.transform.position, Quaternion.identity);
                    _shopcellUI.GetComponent<ShopCellCompoment>().setDataShop(BaseGameController.ListShop[i].ListShopModel[j]);
                    _shopcellUI.transform.SetParent(ListShopUI.transform);
                    // Set after SetParent, so the cells end up at 1.1 scale relative to
                    // ListShopUI.
                    _shopcellUI.transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
                    // The listener captures only the type. The clicked cell itself is found later
                    // from EventSystem's selected object in SelectItemList.
                    _shopcellUI.GetComponent<Button>().onClick.AddListener(() => SelectItemList(type));
                }
            }
        }
        
        yield return true;
    }

    /// <summary>
    /// Rebuilds the denomination list under ListMenhGia from every type-2 entry. Unlike LoadShopUI,
    /// these items get no click listener here.
    /// </summary>
    IEnumerator LoadMenhGia()
    {
        // Delete Child
        foreach (Transform child in ListMenhGia.transform)
        {
            Destroy(child.gameObject);
        }
        for (int i = 0; i < BaseGameController.ListShop.Count; i++)
        {
            if (BaseGameController.ListShop[i].Type == 2)
            {
                for (int j = 0; j < BaseGameController.ListShop[i].ListShopModel.Count; j++)
                {
                    // Tao cell

                    GameObject _shopcellUI = Instantiate(ItemMenhGia, Vector3.zero, Quaternion.identity);
                    _shopcellUI.GetComponent<ItemMenhGia>().setDataShop(BaseGameController.ListShop[i].ListShopModel[j]);
                    _shopcellUI.transform.SetParent(ListMenhGia.transform);
                    _shopcellUI.transform.localScale = new Vector3(1f, 1f, 1f);
                }
            }
        }

        yield return true;
    }

    #region SHOP
    // Handle shop
    public void SelectItemList(int type)
    {
        // Relies on the clicked button being the EventSystem's selected object, so dataItemSelect
        // is the cell that fired the click.
        var currentselect = EventSystem.current.currentSelectedGameObject;
        ShopCellCompoment dataItemSelect = currentselect.GetComponent<ShopCellCompoment>();

        switch (type)
        {
            case 1:
                CheckViettelSim(type,dataItemSelect);
                break;
            case 2:
                ShopCard();
                break;
            case 3:
                ShopIAP(dataItemSelect);
                break;
            default:
                break;
        }
    }

    private void CheckViettelSim(int type,ShopCellCompoment itemSelect)
    {

        // Opens a yes/no popup. btn1 sends with Syntax1 and btnClose sends with Syntax2, so both
        // answers lead to an SMS and only the message text differs.
        GameObject menhgiagame = (GameObject)Instantiate(GameUIInstance.GetPopup());
        menhgiagame.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>().setNotificationText("SIM bạn có phải mạng Viettel không?");
        menhgiagame.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>().showDialog(true);
        menhgiagame.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>().btn1.GetComponent<Button>().onClick.AddListener(() => ShopSMS(type, itemSelect,true));
        menhgiagame.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>().btnClose.GetComponent<Button>().onClick.AddListener(() => ShopSMS(type, itemSelect, false));
    }

    private void ShopSMS(int type,ShopCellCompoment itemSelect,bool viettel)
    {
        if (viettel)
        {
            // The shortcode is passed with a trailing space appended.
            SendSMS(itemSelect.Number + " ", itemSelect.Syntax1);
        }
        else
        {
            SendSMS(itemSelect.Number + " ", itemSelect.Syntax2);
        }
    }

    private void SendSMS(string phoneNo, string msg)
    {
        AndroidJavaObject curActivity = null;
        AndroidJavaObject commonHelper = null;
        // Only works on an Android player, where UnityPlayer.currentActivity is the running
        // activity handed to the plugin.
        using (AndroidJavaClass player = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            curActivity = player.GetStatic<AndroidJavaObject>("currentActivity");
        }

        using (var clazz = new AndroidJavaClass("com.sysaza.plugin.CommonHelper"))
        {
            if (clazz != null)
            {

                commonHelper = clazz.CallStatic<AndroidJavaObject>("instance");
                // The plugin needs its context set before sendSMS is called.
                commonHelper.Call("setContext", curActivity);
                commonHelper.Call("sendSMS", phoneNo, msg);
            }
        }
    }

    private void ShopCard()
    {
        GameUIInstance.InitInstance();

        // Any earlier card popup is destroyed first, so only one exists and popupmoney always
        // points to the latest.
        if (popupmoney != null)
            Destroy(popupmoney);

        this.popupmoney = (GameObject)Instantiate(GameUIInstance.GetPopUpCard());
        this.popupmoney.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>().showDialog(true);
        var btnnaptien = this.popupmoney.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>().btn2.GetComponent<Button>();
        // The lambda reads this.popupmoney when clicked, which is the popup created just above.
        btnnaptien.onClick.AddListener(() => SubmitInfoCard(this.popupmoney));
    }
    #endregion


    #region SEND CARD
    private void ShopIAP(ShopCellCompoment itemSelect)
    {
        // The cell Id, as a string, is used as the store product id.
        string productId = itemSelect.Id.ToString(); 

        Debug.Log("Buy productID:" + productId);
        this.gameObject.GetComponent<PurchaserIAP>().BuyConsumable(productId);
    }

    public void SubmitInfoCard(GameObject popupmoney)
    {
        String serial = popupmoney.GetComponent<MoneyController>().TxtSerial.text;
        String pin = popupmoney.GetComponent<MoneyController>().TxtPin.text;
        int IdCard = popupmoney.GetComponent<MoneyController>().IdCard;
        // The pin is checked before the serial, so if both are empty only the pin error is shown.
        // Either failure shows a notification and sends nothing.
        if (pin.Length == 0)
        {
            GameUIInstance.InitInstance();
            GameObject menhgiagame = (GameObject)Instantiate(GameUIInstance.GetNotificationOutGame());
            menhgiagame.
                GetComponent<CanvasManager>().
                Dialog.
                GetComponent<DialogManager>().
                setNotificationText("Mã thẻ không hợp lệ");
            menhgiagame.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>().showDialog(true);
            return;
        }

        if (serial.Length == 0)
        {
            GameUIInstance.InitInstance();
            GameObject menhgiagame = (GameObject)Instantiate(GameUIInstance.GetNotificationOutGame());
            menhgiagame.
                GetComponent<CanvasManager>().
                Dialog.
                GetComponent<DialogManager>().
                setNotificationText("Số serial thẻ không hợp lệ");
            menhgiagame.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>().showDialog(true);
            return;
        }
        // On success nothing is closed here. The popup stays open until CardSuccess is called.
        UDPConnection.getInstance()
                .sendRequest(GetAddMoney(serial, pin, IdCard));
        
        Debug.Log("===============check== seri" + serial + " IdCard " + IdCard);
        
    }

    /// <summary>
    /// The key "0" carries the request kind, the same key SplashViewController.pasterDataResponse
    /// reads back from responses. The card id travels under "type".
    /// </summary>
    public static JSONObject GetAddMoney(String serial, String pin,int type)
    {
        JSONObject jsonReq = new JSONObject(JSONObject.Type.OBJECT);
        jsonReq.AddField("0", 69);
        jsonReq.AddField("serial", serial);
        jsonReq.AddField("pin", pin);
        jsonReq.AddField("type", type);
        return jsonReq;
    }

    /// <summary>
    /// Called from outside this class once a card is accepted. It is safe to call with no popup
    /// open, because the null check skips the Destroy.
    /// </summary>
    public void CardSuccess()
    {
        if (popupmoney != null)
            Destroy(popupmoney);

        ShowCoin();
    }

    #endregion SEND CARD

    #region SHOW VANG BAY

    /// <summary>
    /// ContextMenu lets the animation be triggered from the Inspector for testing.
    /// </summary>
    [ContextMenu("Show Coin")]
    void ShowCoin()
    {
        // Animates coins from From to To on Canvas, using a fixed offset of (30, 70, 0).
        BaseGameController.ShowCoin(this.Canvas, this.From, this.To, new Vector3(30, 70, 0));
    }

    public GameObject Canvas;
    public GameObject From;
    public GameObject To;

    #endregion
}
