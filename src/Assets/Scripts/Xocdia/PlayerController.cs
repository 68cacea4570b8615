using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// A seat at the Xóc đĩa and Bầu cua tables, or the dealer's place: a seat whose player moves to the dealer's place is
// freed, and a round's win or loss shows on it.
public class PlayerController : IngamePlayerController
{
    public void ShowPlayerData(bool show)
    {
        UserUI.SetActive(show);
    }

    public void UpdateMoneyPlayer(UserModel user)
    {
        UpdatePlayerMoney(user);
    }

    public void showEndMoneyAnitmtion(XocDiaEndModel endModel)
    {
        ShowMoney(endModel.WinMoney);
    }

    public void showEndMoneyAnitmtionBc(BauCuaEndModel endModel)
    {
        ShowMoney(endModel.WinMoney);
    }
}
