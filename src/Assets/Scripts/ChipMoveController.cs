using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ChipMoveController : MonoBehaviour
{
    public void moveChipFromPointToPoint(Vector3 from, Vector3 to, int uid)
    {
    }

    public void setChipImage(int chip, long money)
    {
    }
}
