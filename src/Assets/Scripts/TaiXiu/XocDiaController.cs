using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class XocDiaController : MonoBehaviour
{
    public GameObject Bat;

    public void startAnimation()
    {
        Bat.SetActive(true);
    }

    public void resetBatPos()
    {
    }

    public void ShowResultMatch(string result)
    {
    }

    public void ShowResultTaiXiu()
    {
        Bat.SetActive(false);
    }
}
