using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class IngamePlayerController : MonoBehaviour
{
    public GameObject UserUI;

    public GameObject OnHandCardView;

    public void UpdateData(UserModel user)
    {
    }

    public void UpdatePlayerMoney(UserModel user)
    {
    }

    public void UpdateBetMoney(UserModel user)
    {
    }

    public void ResetUI()
    {
    }

    public void PlayerChat(string msg)
    {
    }

    public void PlayerThingking(bool isThinking)
    {
    }

    public void EndgameStatus(long money)
    {
    }

    public void EndgameStatus(XiToTurnUser endUserData)
    {
    }

    public void ShowMoney(double money)
    {
    }

    public void UpdateBetStatus(int betType)
    {
    }

    public void RemoveBetStatus()
    {
    }

    public void resetBetType()
    {
    }

    public void ShowLiengEndPoint(int point)
    {
    }

    public void TLMNEndRank(int rank)
    {
    }

    public void PhomEndRank(int rank)
    {
    }

    public void UserReady(bool ready)
    {
    }
}
