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
    public void setDataCashOut(CashOutModel userData)
    {
        ListViewImagesComponent cashoutImage = ImgBG.GetComponent<ListViewImagesComponent>();
        Debug.Log("url image: " + userData.Url);
        if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
        {
            var image = new ListViewImagesItem();
            image.Url = userData.Url;
            image.Height = cashoutImage.Image.rectTransform.sizeDelta.y;
            cashoutImage.SetData(image);
        }
        Name.text = userData.Name;
        Price.text = MPHelper.FormatGameMoney(userData.Price);
        Id = userData.Id;
    }

}
