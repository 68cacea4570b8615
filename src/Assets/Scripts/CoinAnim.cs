using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CoinAnim : MonoBehaviour
{
    public GameObject from;

    public GameObject to;

    public void Start(float scale)
    {
    }

    public void ShowCoins_2_()
    {
    }
}
