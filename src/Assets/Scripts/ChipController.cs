using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ChipController : MonoBehaviour
{
    public static int CurrentChip;

    public void setChipMoney(long minBet)
    {
    }

    public long getChipMoney()
    {
        return default(long);
    }

    public GameObject getChipWihId(int chipId)
    {
        return default(GameObject);
    }
}
