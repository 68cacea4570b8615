/*
 * Places a chip and remembers who bet it and how much.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ChipMoveController : MonoBehaviour
{
    public Image ChipImage;

    // the player who bet the chip, and its money
    public int Uid;

    public long Money;

    public void moveChipFromPointToPoint(Vector3 from, Vector3 to, int uid)
    {
        Uid = uid;
        // The chip jumps straight to the target position.
        transform.position = to;
    }

    public void setChipImage(int chip, long money)
    {
        Money = money;
        // Chip 2 loads the sprite at Image/Chip/chip2.
        ChipImage.sprite = Resources.Load<Sprite>("Image/Chip/chip" + chip);
    }
}
