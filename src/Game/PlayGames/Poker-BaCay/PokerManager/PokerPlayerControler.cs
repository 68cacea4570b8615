using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PokerPlayerControler : IngamePlayerController
{
    public GameObject BetView;

    public GameObject Dealer;

    public void DestroyWInImg()
    {
    }

    public void EndgamePokerStatus(PokerEndModel endModel)
    {
    }

    public void UpdateBetStatusText(int betType)
    {
    }
}
