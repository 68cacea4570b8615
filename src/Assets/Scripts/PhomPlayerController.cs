using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PhomPlayerController : MonoBehaviour
{
    public GameObject OnHandCardView;

    public GameObject PhomEatCardView;

    public GameObject PhomHaBaiCardView;

    public GameObject PhomPlayCardView;

    public void PlayerBocBaiTimer()
    {
    }

    public void PlayerThingking(bool isThinking)
    {
    }

    public void ResetPhomPlayer()
    {
    }

    public void ResetUI()
    {
    }

    public void ShowMoney(double money)
    {
    }

    public void UpdatePlayerMoney(UserModel user)
    {
    }
}
