using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ChipMoveController : MonoBehaviour
{
    public Image ChipImage;

    public void moveChipFromPointToPoint(Vector3 from, Vector3 to, int uid)
    {
        transform.position = to;
    }

    public void setChipImage(int chip, long money)
    {
        ChipImage.sprite = Resources.Load<Sprite>("Image/Chip/chip" + chip);
    }
}
