/*
 * Plain data for one pot: its id, total bet and player's bet.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PotModel
{
    public int PotID;

    public long PotTotalBet;

    public long PotPlayerBet;
}
