using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CounterLabel : MonoBehaviour
{
    public void CounterToGameStart(int seconds)
    {
    }
}
