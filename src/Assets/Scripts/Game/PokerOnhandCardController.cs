using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// The cards of a hand (or of the Poker board), each an object named by its card id ("-1" face down), and the hand's type.
public class PokerOnhandCardController : MonoBehaviour
{
    public List<GameObject> ListCard;

    public CardTypeComponent TypeCard;

    public void PokerAddNewCard(GameObject from, string cards, int type)
    {
        foreach (string card in Split(cards))
        {
            GameObject cardObject = new GameObject(card);
            cardObject.AddComponent<Image>().sprite = Resources.Load<Sprite>("Card/c" + card);
            cardObject.transform.SetParent(transform);
            ListCard.Add(cardObject);
        }
    }

    public void DrawBaCayBlindCard(GameObject from, int count, float delay)
    {
        string blind = string.Empty;
        for (int i = 0; i < count; i++)
        {
            blind += "-1#";
        }
        OpenCardEndGame(blind);
    }

    public void DrawCardBacayDealer(GameObject from, string cards, float delay, bool isDealer, float extra)
    {
        OpenCardEndGame(cards);
    }

    // the hand becomes these cards
    public void OpenCardEndGame(string cards)
    {
        foreach (GameObject card in ListCard)
        {
            Destroy(card);
        }
        ListCard.Clear();
        PokerAddNewCard(null, cards, 0);
    }

    public void OpenCardEndGameScale(string cards, float scale)
    {
        OpenCardEndGame(cards);
        foreach (GameObject card in ListCard)
        {
            card.transform.localScale = Vector3.one * scale;
        }
    }

    public void OpenCardBacayEndGame(string cards, float delay)
    {
        OpenCardEndGame(cards);
    }

    // a hand type 52..61 shown, anything else hidden
    public void updateTypeCard(int type)
    {
        TypeCard.gameObject.SetActive(type >= CardTypeComponent.CARD_BAI_CAO && type <= CardTypeComponent.CARDS_SANH_VUA);
        TypeCard.SetCardType(type);
    }

    // The cards found in both lists are lit, the others dimmed; all dimmed for a hand that lost (fade).
    public void updateCardPokerEndMatch(string cards, string highlight, bool fade, bool isBoard)
    {
        List<string> best = new List<string>(Split(cards));
        List<string> lit = new List<string>(Split(highlight));
        foreach (GameObject card in ListCard)
        {
            card.GetComponent<Image>().color = !fade && best.Contains(card.name) && lit.Contains(card.name) ? Color.white : Color.gray;
        }
    }

    private static string[] Split(string cards)
    {
        return cards.Split(new string[] { "#" }, StringSplitOptions.RemoveEmptyEntries);
    }
}
