using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LuckySpinWheel : MonoBehaviour
{
    public void startWheel(int angle)
    {
    }
}
