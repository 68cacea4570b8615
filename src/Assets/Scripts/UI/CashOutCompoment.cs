/*
 * Fills one cash-out item. setDataCashOut stores the item id and shows its name and game-formatted
 * price. It loads the item image from its URL only when the device is reachable over a local area
 * network.
 */
using UnityEngine;
using UnityEngine.UI;
using UIWidgets;
using UIWidgetsSamples;

public class CashOutCompoment : MonoBehaviour {
    [SerializeField]
    public int Id;
    [SerializeField]
    private GameObject ImgBG;
    [SerializeField]
    private Text Name;
    [SerializeField]
    private Text Price;
    // Use this for initialization
    void Start ()
    {
    }
	
	// Update is called once per frame
	void Update ()
    {

    }
    public void setDataCashOut(CashOutModel cashOut)
    {
        ListViewImagesComponent cashoutImage = ImgBG.GetComponent<ListViewImagesComponent>();
        Debug.Log("url image: " + cashOut.Url);
        // On a carrier data connection or offline, no image is requested, so ImgBG keeps whatever
        // it showed before.
        if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
        {
            var image = new ListViewImagesItem();
            image.Url = cashOut.Url;
            image.Height = cashoutImage.Image.rectTransform.sizeDelta.y;
            cashoutImage.SetData(image);
        }
        Name.text = cashOut.Name;
        Price.text = MPHelper.FormatGameMoney(cashOut.Price);
        Id = cashOut.Id;
    }

}
