using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// The money won or lost, floating over a seat.
public class NumberController : MonoBehaviour
{
    public Text MoneyText;

    public void Init(long money)
    {
        MoneyText.text = (money > 0 ? "+" : string.Empty) + MPHelper.FormatGameMoney(money);
    }
}
