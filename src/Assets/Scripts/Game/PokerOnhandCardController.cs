using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PokerOnhandCardController : MonoBehaviour
{
    public List<GameObject> ListCard;

    public void PokerAddNewCard(GameObject from, string cards, int type)
    {
    }

    public void DrawBaCayBlindCard(GameObject from, int count, float delay)
    {
    }

    public void DrawCardBacayDealer(GameObject from, string cards, float delay, bool isDealer, float extra)
    {
    }

    public void OpenCardEndGame(string cards)
    {
    }

    public void OpenCardEndGameScale(string cards, float scale)
    {
    }

    public void OpenCardBacayEndGame(string cards, float delay)
    {
    }

    public void updateTypeCard(int type)
    {
    }

    public void updateCardPokerEndMatch(string cards, string highlight, bool a, bool b)
    {
    }
}
