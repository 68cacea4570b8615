/*
 * Fills one Tài/Xỉu history row from a HistoryTXModel. The sign of MoneyBet picks the bet side,
 * and its absolute value is shown. Pot selects the side label for the second image, or hides that
 * image.
 */
using UnityEngine;
using UnityEngine.UI;

public class HistoryTxComponent : MonoBehaviour
{
    [SerializeField]
    private Text MatchNumb;

    [SerializeField]
    private Text Time;

    [SerializeField]
    private Text Pot;

    [SerializeField]
    private Text TxtPotVe;

    [SerializeField]
    private Text Result;

    [SerializeField]
    private Text PotMoney;

    [SerializeField]
    private Text WinMoney;

    [SerializeField]
    private Text MatchID;

    [SerializeField]
    private Text txtReturnMoney;

    [SerializeField]
    private Image PotDat;

    [SerializeField]
    private Image PotVe;

    [SerializeField]
    private Sprite bgTai;

    [SerializeField]
    private Sprite bgXiu;

    // Use this for initialization
    void Start ()
    {
    }
	
	// Update is called once per frame
	void Update ()
    {		
	}

    public void SetData(HistoryTXModel _data)
    {
        MatchNumb.text = _data.MatchNum.ToString();
        Time.text = _data.Time;
        Result.text = _data.Result;
        WinMoney.text = MPHelper.FormatGameMoney(_data.WinMoney);
        MatchID.text = _data.MatchID;
        txtReturnMoney.text = MPHelper.FormatGameMoney(_data.ReturnMoney);

        // A positive bet means Tài, and zero or a negative bet means Xỉu. For example, -5000 shows
        // 5000 on Xỉu, and zero also lands on Xỉu.
        if(_data.MoneyBet > 0)
        {
            PotMoney.text = MPHelper.FormatGameMoney(_data.MoneyBet);
            Pot.text = "Tài";
        }
        else
        {
            PotMoney.text = MPHelper.FormatGameMoney(_data.MoneyBet*-1);
            Pot.text = "Xỉu";
        }

        if(_data.Pot == 0)
        {
            // Pot 1 shows Tài, and every other non-zero value shows Xỉu. PotVe is not reactivated
            // in those branches.
            PotVe.transform.gameObject.SetActive(false);
        }   
        else if(_data.Pot == 1)
        {
            TxtPotVe.text = "Tài";
        }   
        else
        {
            TxtPotVe.text = "Xỉu";
        }
    }
}
