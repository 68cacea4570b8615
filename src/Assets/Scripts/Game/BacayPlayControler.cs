using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// A Ba cây seat: the seat of every game, with the player's bet and, at the end, the points and the money won or lost.
public class BacayPlayControler : IngamePlayerController
{
    public void EndgameBacayStatus(BacayEndModel endModel, int ownerId, int countPlayerWin, int countPlayer)
    {
        EndStatus.text = endModel.Point + " điểm";
        ShowMoney(endModel.WinMoney);
    }
}
