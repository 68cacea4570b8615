using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BetCallController : MonoBehaviour
{
    public long Curbet;

    public void setBetValue(long min, long max, long step)
    {
    }
}
