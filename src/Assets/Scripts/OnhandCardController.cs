using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class OnhandCardController : MonoBehaviour
{
    public List<GameObject> ListCard;

    public void ClearOnHandCard()
    {
    }

    public void DrawCard(GameObject from, string cards)
    {
    }

    public void DrawBlindCard(GameObject from, int count)
    {
    }

    public void DrawCardEndGame(string cards, GameObject from)
    {
    }

    public void DrawCardEndGame2(string cards, GameObject from)
    {
    }

    public void DrawLiengCard(GameObject from, string cards)
    {
    }

    public void DrawLiengBlindCard(GameObject from, int count)
    {
    }

    public void DrawXitoCard(GameObject from, string cards)
    {
    }

    public void DrawXitoBlindCard(GameObject from, int count)
    {
    }

    public void XiToAddNewCard(GameObject from, string card)
    {
    }

    public void XitoRejoindDrawCard(string cards)
    {
    }

    public void OpenCard(string card)
    {
    }

    public void OpenBlind(int index, string card)
    {
    }

    public void OpenCardEndGame(string cards)
    {
    }

    public void OpenCardXitoEndGame(GameObject from, string cards)
    {
    }

    public void OffOnCard()
    {
    }

    public void ShowForcusCard(string cards)
    {
    }

    public void UpdateXiToTypeCard(int type)
    {
    }

    public void CheckTlmnCard(string[] cards)
    {
    }

    public void DeSelectListCardSelect()
    {
    }

    public string GetListCardSelect()
    {
        return default(string);
    }

    public List<GameObject> GetListCardPlay(string cards)
    {
        return default(List<GameObject>);
    }

    public void ResortListCardPlayer()
    {
    }

    public GameObject GetCardPlayPhom(string card)
    {
        return default(GameObject);
    }

    public int GetNumberCardPhom()
    {
        return default(int);
    }

    public void PhomAddNewCard(GameObject from, string card)
    {
    }

    public void PhomShowEatcard(string cards)
    {
    }

    public void ResortListCardPhom()
    {
    }

    public void AddNewPhomCard(GameObject card, string phom)
    {
    }

    public List<GameObject> GetListCardPhom(string cards)
    {
        return default(List<GameObject>);
    }

    public IEnumerator ShowCardGui(string cards)
    {
        yield break;
    }

    public IEnumerator UpdatePhomCard(string cards)
    {
        yield break;
    }
}
