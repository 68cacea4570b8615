using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BacayPlayControler : IngamePlayerController
{
    public void EndgameBacayStatus(BacayEndModel endModel, int ownerId, int countPlayerWin, int countPlayer)
    {
    }
}
