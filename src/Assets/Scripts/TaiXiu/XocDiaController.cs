using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class XocDiaController : MonoBehaviour
{
    public void startAnimation()
    {
    }

    public void resetBatPos()
    {
    }

    public void ShowResultMatch(string result)
    {
    }

    public void ShowResultTaiXiu()
    {
    }
}
