using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// The dealer or blind mark of a Poker seat: "D", "SB" or "BB".
public class DealerPokerControler : MonoBehaviour
{
    public Text LblDealer;

    /// <summary>
    /// Shows the mark as given; an unassigned LblDealer throws here.
    /// </summary>
    public void updateText(string text)
    {
        LblDealer.text = text;
    }
}
