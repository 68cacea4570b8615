/*
 * Fills one money-transfer history row with the user name, id, time, and an amount formatted by
 * FormatGameMoney.
 */
using UnityEngine;
using UnityEngine.UI;
using UIWidgets;

public class HisMoneyCellComponent : MonoBehaviour {

    [SerializeField]
    private Text Time;

    [SerializeField]
    private Text UserName;

    [SerializeField]
    private Text Money;

    [SerializeField]
    private Text Id;

    // Use this for initialization
    void Start () {
    
    }
	
	// Update is called once per frame
	void Update () {
		
	}
    public void setDataTopUser(TransferHisMoneyModel tranData)
    {
        UserName.text = tranData.UserName;
        Id.text = tranData.Id.ToString();
        // The amount passes through its string form into a double, so any numeric Money type is
        // accepted. Both steps follow the current culture.
        Money.text = MPHelper.FormatGameMoney(double.Parse(tranData.Money.ToString()));
        Time.text = tranData.Time;

    }
}
