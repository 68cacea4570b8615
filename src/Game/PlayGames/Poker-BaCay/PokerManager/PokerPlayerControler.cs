using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// A Poker seat: the seat of every game, with the player's bet this street beside it and the dealer and blind mark.
public class PokerPlayerControler : IngamePlayerController
{
    public GameObject BetView;

    public GameObject Dealer;

    public override void UpdateData(UserModel user)
    {
        base.UpdateData(user);
        BetView.SetActive(user.MoneyBet > 0);
        BetView.GetComponent<BetViewComponent>().UpdateBetMoney(user.MoneyBet);
    }

    // what the last match's end left on the seat
    public void DestroyWInImg()
    {
        EndStatus.text = string.Empty;
        MoneyChange.text = string.Empty;
    }

    public void EndgamePokerStatus(PokerEndModel endModel)
    {
        EndgameStatus(endModel.WinMoney);
        ShowMoney(endModel.WinMoney);
    }

    // a bet type as UpdateBetStatus has it; below -1 (-101) none
    public void UpdateBetStatusText(int betType)
    {
        if (betType < -1)
        {
            RemoveBetStatus();
        }
        else
        {
            UpdateBetStatus(betType);
        }
    }
}
