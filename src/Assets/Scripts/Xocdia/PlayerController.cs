using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerController : MonoBehaviour
{
    public GameObject UserUI;

    public void EndgameStatus(long money)
    {
    }

    public void ResetUI()
    {
    }

    public void ShowPlayerData(bool show)
    {
    }

    public void UpdateData(UserModel user)
    {
    }

    public void UpdateMoneyPlayer(UserModel user)
    {
    }

    public void showEndMoneyAnitmtion(XocDiaEndModel endModel)
    {
    }

    public void showEndMoneyAnitmtionBc(BauCuaEndModel endModel)
    {
    }
}
