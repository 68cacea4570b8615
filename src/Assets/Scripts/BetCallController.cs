using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// The raise popup: the amount it offers, the amount to call and one step more, at most the max.
public class BetCallController : MonoBehaviour
{
    public long Curbet;

    public Text LblMoney;

    public void setBetValue(long min, long max, long step)
    {
        Curbet = Math.Min(min + step, max);
        LblMoney.text = MPHelper.FormatMoney(Curbet);
    }
}
