using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// A seat's hand: its cards (CardController.Make) in a row.
public class OnhandCardController : MonoBehaviour
{
    private const float CardSpacing = 40f;

    public List<GameObject> ListCard = new List<GameObject>();

    public CardTypeComponent TypeCard;

    // Phỏm: my melds at the last update
    private string lastPhom = string.Empty;

    // A card ("-1" a back) made where "from" is, put at the end of the hand.
    public GameObject AddCard(GameObject from, string card)
    {
        GameObject cardObject = CardController.Make(card, transform, from.transform.position).gameObject;
        ListCard.Add(cardObject);
        PlaceCards();
        return cardObject;
    }

    // the hand in a row, in the order of ListCard
    public void PlaceCards()
    {
        for (int i = 0; i < ListCard.Count; i++)
        {
            ListCard[i].transform.SetSiblingIndex(i);
            ListCard[i].GetComponent<CardController>().PlaceAt(i * CardSpacing);
        }
    }

    public void ClearOnHandCard()
    {
        foreach (GameObject card in ListCard)
        {
            Destroy(card);
        }
        ListCard.Clear();
        TypeCard.gameObject.SetActive(false);
    }

    public void DrawCard(GameObject from, string cards)
    {
        ClearOnHandCard();
        foreach (string card in Split(cards))
        {
            AddCard(from, card);
        }
    }

    // cards face down added to the hand
    public void DrawBlindCard(GameObject from, int count)
    {
        for (int i = 0; i < count; i++)
        {
            AddCard(from, "-1");
        }
    }

    // the cards a player had left, shown at the end
    public void DrawCardEndGame(string cards, GameObject from)
    {
        DrawCard(from, cards);
    }

    public void DrawCardEndGame2(string cards, GameObject from)
    {
        DrawCard(from, cards);
    }

    public void DrawLiengCard(GameObject from, string cards)
    {
        DrawCard(from, cards);
    }

    public void DrawLiengBlindCard(GameObject from, int count)
    {
        DrawBlindCard(from, count);
    }

    public void DrawXitoCard(GameObject from, string cards)
    {
        DrawCard(from, cards);
    }

    // cards face down added to the hand
    public void DrawXitoBlindCard(GameObject from, int count)
    {
        for (int i = 0; i < count; i++)
        {
            AddCard(from, "-1");
        }
    }

    public void XiToAddNewCard(GameObject from, string card)
    {
        foreach (string added in Split(card))
        {
            AddCard(from, added);
        }
    }

    // my hand as the others see it ("-1" the cards they do not): the cards they see go after the others
    public void XitoRejoindDrawCard(string cards)
    {
        foreach (string card in Split(cards).FindAll(c => c != "-1"))
        {
            OpenCard(card);
        }
    }

    // my card turned up for the others: it goes to the end of the row, after my hole card
    public void OpenCard(string card)
    {
        GameObject open = ListCard.Find(c => IdOf(c) == card);
        ListCard.Remove(open);
        ListCard.Add(open);
        PlaceCards();
    }

    // the card face down at the index is turned up
    public void OpenBlind(int index, string card)
    {
        ListCard[index].GetComponent<CardController>().OpenCard(card);
    }

    // the hand shown at the end
    public void OpenCardEndGame(string cards)
    {
        DrawCard(gameObject, cards);
    }

    public void OpenCardXitoEndGame(GameObject from, string cards)
    {
        DrawCard(from, cards);
    }

    // a folded hand goes grey
    public void OffOnCard()
    {
        foreach (GameObject card in ListCard)
        {
            card.GetComponent<CardController>().FadeCard();
        }
    }

    // the cards named stand out: the others go grey
    public void ShowForcusCard(string cards)
    {
        List<string> focus = Split(cards);
        foreach (GameObject card in ListCard)
        {
            if (!focus.Contains(IdOf(card)))
            {
                card.GetComponent<CardController>().FadeCard();
            }
        }
    }

    // the hand's type (52 .. 61) shown beside it
    public void UpdateXiToTypeCard(int type)
    {
        TypeCard.gameObject.SetActive(true);
        TypeCard.SetCardType(type);
    }

    // the hand becomes the server's: the cards it does not hold go, those missing are added
    public void CheckTlmnCard(string[] cards)
    {
        foreach (GameObject card in ListCard.FindAll(c => Array.IndexOf(cards, IdOf(c)) < 0))
        {
            ListCard.Remove(card);
            Destroy(card);
        }
        foreach (string card in cards)
        {
            if (!ListCard.Exists(c => IdOf(c) == card))
            {
                AddCard(gameObject, card);
            }
        }
        PlaceCards();
    }

    public void DeSelectListCardSelect()
    {
        foreach (GameObject card in ListCard)
        {
            card.GetComponent<CardController>().SetSelect(false);
        }
    }

    // the selected cards' ids joined by "#" in the hand's order ("" when none)
    public string GetListCardSelect()
    {
        return string.Join("#", ListCard.FindAll(c => c.GetComponent<CardController>().Selected).ConvertAll(IdOf).ToArray());
    }

    // the played cards leave the hand: their objects, for the centre
    public List<GameObject> GetListCardPlay(string cards)
    {
        List<string> played = Split(cards);
        List<GameObject> playing = ListCard.FindAll(c => played.Contains(IdOf(c)));
        ListCard.RemoveAll(playing.Contains);
        PlaceCards();
        return playing;
    }

    // in Tiến lên's order
    public void ResortListCardPlayer()
    {
        ListCard.Sort((a, b) => a.GetComponent<CardController>().Order().CompareTo(b.GetComponent<CardController>().Order()));
        PlaceCards();
    }

    // my discard leaves the hand (null when it is not there)
    public GameObject GetCardPlayPhom(string card)
    {
        GameObject cardObject = ListCard.Find(c => IdOf(c) == card);
        ListCard.Remove(cardObject);
        PlaceCards();
        return cardObject;
    }

    // how many cards of my melds the hand holds
    public int GetNumberCardPhom()
    {
        int count = 0;
        foreach (List<string> meld in PhomMelds())
        {
            count += meld.Count;
        }
        return count;
    }

    public void PhomAddNewCard(GameObject from, string card)
    {
        AddCard(from, card);
    }

    // the cards I took show their border
    public void PhomShowEatcard(string cards)
    {
        List<string> eaten = Split(cards);
        foreach (GameObject card in ListCard.FindAll(c => eaten.Contains(IdOf(c))))
        {
            card.GetComponent<PhomCardController>().ShowAnimationCanEat(true);
        }
    }

    // my melds first, then by rank (the ace low) and suit
    public void ResortListCardPhom()
    {
        List<List<string>> melds = PhomMelds();
        ListCard.Sort((a, b) => PhomOrder(a, melds).CompareTo(PhomOrder(b, melds)));
        PlaceCards();
    }

    // the card I took joins the hand with its border
    public void AddNewPhomCard(GameObject card, string phom)
    {
        card.transform.SetParent(transform);
        card.GetComponent<PhomCardController>().ShowAnimationCanEat(true);
        ListCard.Add(card);
        PlaceCards();
    }

    public List<GameObject> GetListCardPhom(string cards)
    {
        return GetListCardPlay(cards);
    }

    // the cards I can send to the others' melds are selected
    public IEnumerator ShowCardGui(string cards)
    {
        List<string> sendable = Split(cards);
        foreach (GameObject card in ListCard)
        {
            card.GetComponent<CardController>().SetSelect(sendable.Contains(IdOf(card)));
        }
        yield break;
    }

    // my melds ("#"-joined cards, "," between melds) go first in the hand
    public IEnumerator UpdatePhomCard(string cards)
    {
        lastPhom = cards;
        ResortListCardPhom();
        yield break;
    }

    // the melds of the last update that the hand still holds whole
    private List<List<string>> PhomMelds()
    {
        List<List<string>> melds = new List<List<string>>();
        foreach (string meld in lastPhom.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries))
        {
            List<string> cards = Split(meld);
            if (cards.TrueForAll(card => ListCard.Exists(c => IdOf(c) == card)))
            {
                melds.Add(cards);
            }
        }
        return melds;
    }

    private static int PhomOrder(GameObject card, List<List<string>> melds)
    {
        int id = int.Parse(IdOf(card)) - 1;
        int meld = melds.FindIndex(m => m.Contains(IdOf(card)));
        return (meld < 0 ? melds.Count : meld) * 52 + id % 13 * 4 + id / 13;
    }

    private static string IdOf(GameObject card)
    {
        return card.GetComponent<CardController>().Id;
    }

    private static List<string> Split(string cards)
    {
        return new List<string>(cards.Split(new string[] { "#" }, StringSplitOptions.RemoveEmptyEntries));
    }
}
