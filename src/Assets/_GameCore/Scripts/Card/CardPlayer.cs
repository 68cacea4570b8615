using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// A seat of the older Tiến lên table: the player's id and name, the owner's crown and the ready mark, the cards dealt to
// its place (CardsDraw) and its hand (cardLayout).
public class CardPlayer : MonoBehaviour
{
    public int Id;

    public string UserName;

    public bool IsObserve;

    public GameObject User;

    public GameObject ImgCrown;

    public GameObject ImgReady;

    public GameObject CardsDraw;

    public CardLayout cardLayout;

    public void InGame(UserModel user)
    {
        Id = user.Uid;
        UserName = user.UserName;
        IsObserve = user.IsObserve;
        User.SetActive(true);
        ImgCrown.SetActive(user.Owner);
        ImgReady.SetActive(user.Ready);
    }

    public void OutGame()
    {
        Id = 0;
        User.SetActive(false);
        ResetUI();
    }

    public void ResetUI()
    {
        cardLayout.DestroyAllCards();
        destroyCardsDraw();
    }

    // the seat has no clock of its own to draw the turn's time on
    public void CountingDown(bool isStart, float duration)
    {
    }

    public List<Transform> GetCardsDraw()
    {
        List<Transform> cards = new List<Transform>();
        for (int i = 0; i < CardsDraw.transform.childCount; i++)
        {
            cards.Add(CardsDraw.transform.GetChild(i));
        }
        return cards;
    }

    public void destroyCardsDraw()
    {
        for (int i = 0; i < CardsDraw.transform.childCount; i++)
        {
            Destroy(CardsDraw.transform.GetChild(i).gameObject);
        }
    }
}
