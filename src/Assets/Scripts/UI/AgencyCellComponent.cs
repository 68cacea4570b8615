/*
 * Displays one agency row. setDataTopUser copies the model's user name, rank, phone and city into
 * the serialized Text fields. Uid and the two buttons are not set by this method.
 */
using UnityEngine;
using UnityEngine.UI;
using UIWidgets;

public class AgencyCellComponent : MonoBehaviour {

    [SerializeField]
    private Text TxtRank;
    [SerializeField]
    public Text UserName;
    [SerializeField]
    private Text Phone;
    [SerializeField]
    private Text City;
    [SerializeField]
    private int Uid;
    public Button btnChuyenGem;
    public Button btnCallPhone;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
    public void setDataTopUser(TransfersMoneyModel tranData)
    {
        UserName.text = tranData.UserName;
        TxtRank.text = tranData.Rank.ToString();
        Phone.text = tranData.Phone;
        City.text = tranData.City;
    }
}
