using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class XocDiaController : MonoBehaviour
{
    public GameObject Bat;

    // the four coins under the bowl, each red (1) or white (0) side up
    public Image[] Coins;

    public void startAnimation()
    {
        Bat.SetActive(true);
    }

    public void resetBatPos()
    {
        Bat.SetActive(true);
    }

    // "x#x#x#x": the bowl is lifted off the coins
    public void ShowResultMatch(string result)
    {
        string[] faces = result.Split(new string[] { "#" }, StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < Coins.Length; i++)
        {
            Coins[i].sprite = Resources.Load<Sprite>("Image/XocDia/coin" + faces[i]);
        }
        Bat.SetActive(false);
    }

    public void ShowResultTaiXiu()
    {
        Bat.SetActive(false);
    }
}
