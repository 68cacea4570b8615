using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// A row of cards of the older Tiến lên table (a hand, the cards played, the cards put away): its children.
public class CardLayout : MonoBehaviour
{
    public void DestroyAllCards()
    {
        foreach (CardController card in Cards())
        {
            Destroy(card.gameObject);
        }
    }

    public static Sprite[] GetSprites(string[] cardIds)
    {
        return Array.ConvertAll(cardIds, id => Resources.Load<Sprite>("Card/c" + id));
    }

    // every card goes to the target, face up or down
    public void SendCard(CardLayout target, bool flag)
    {
        foreach (CardController card in Cards())
        {
            card.transform.SetParent(target.transform);
            card.OpenCard(flag ? card.Id : "-1");
        }
    }

    // the cards of these ids go to the target
    public void SendCard(CardLayout target, string[] cardIds)
    {
        foreach (CardController card in Cards())
        {
            if (Array.IndexOf(cardIds, card.Id) >= 0)
            {
                card.SetSelect(false);
                card.transform.SetParent(target.transform);
            }
        }
    }

    // as many cards as sprites go to the target, showing them when flag is set
    public void SendCard(CardLayout target, Sprite[] sprites, bool flag)
    {
        List<CardController> cards = Cards();
        for (int i = 0; i < sprites.Length && i < cards.Count; i++)
        {
            cards[i].transform.SetParent(target.transform);
            if (flag)
            {
                cards[i].GetComponent<Image>().sprite = sprites[i];
            }
        }
    }

    public List<GameObject> GetCardsSelected()
    {
        return Cards().FindAll(card => card.Selected).ConvertAll(card => card.gameObject);
    }

    public List<string> GetCardsSelectedId(List<GameObject> cards)
    {
        return cards.ConvertAll(card => card.GetComponent<CardController>().Id);
    }

    // the cards dealt to the places "from" become this row's: face up with these ids, or backs
    public void DrawMoreCard(List<Transform> from, Sprite[] sprites, string[] cardIds)
    {
        for (int i = 0; i < from.Count; i++)
        {
            CardController.Make(cardIds == null ? "-1" : cardIds[i], transform, from[i].position);
        }
    }

    private List<CardController> Cards()
    {
        List<CardController> cards = new List<CardController>();
        for (int i = 0; i < transform.childCount; i++)
        {
            cards.Add(transform.GetChild(i).GetComponent<CardController>());
        }
        return cards;
    }
}
