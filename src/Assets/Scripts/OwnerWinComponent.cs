/*
 * Shows a winning amount and an experience gain in two UI texts, each blanked or hidden when its
 * value is not positive.
 */
using UnityEngine;
using UnityEngine.UI;


public class OwnerWinComponent : MonoBehaviour
{
    [SerializeField]
    public Text Money;

    [SerializeField]
    public Text Exp;

    public void updateMoney(long money, long exp)
    {
        if (money > 0L)
        {
            this.Money.enabled = true;
            this.Money.text = "THẮNG " + MPHelper.FormatGameMoney(money) + " " + BaseGameController.appConfig.gameConFig.Currency;
        }
        else
        {
            // Only the text is cleared here; Money.enabled keeps whatever state it had.
            this.Money.text = string.Empty;
        }
        if (exp > 0L)
        {
            this.Exp.enabled = true;
            this.Exp.text = exp.ToString();
        }
        else
        {
            this.Exp.enabled = false;
        }
    }
}
