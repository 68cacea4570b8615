/*
 * CurrentChip is a static 1-based index shared by every instance, and the bet is the min bet times
 * that chip's rate.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ChipController : MonoBehaviour
{
    public static int CurrentChip;

    public GameObject[] Chips;

    private static readonly int[] ChipRates = { 1, 3, 10, 30 };

    private long chipMoney;

    void Start()
    {
        SelectChip(1);
    }

    public void SelectChip(int chip)
    {
        CurrentChip = chip;
        for (int i = 0; i < Chips.Length; i++)
        {
            // Only the chip at index chip - 1 shows as selected.
            Chips[i].GetComponent<XocDiaChipItem>().SetSelectChip(i == chip - 1);
        }
    }

    public void setChipMoney(long minBet)
    {
        chipMoney = minBet;
    }

    public long getChipMoney()
    {
        // With a min bet of 500 and chip 3, the bet is 500 x 10 = 5000. A CurrentChip outside 1 to
        // 4 throws IndexOutOfRangeException.
        return chipMoney * ChipRates[CurrentChip - 1];
    }

    public GameObject getChipWihId(int chipId)
    {
        return Chips[chipId - 1];
    }
}
