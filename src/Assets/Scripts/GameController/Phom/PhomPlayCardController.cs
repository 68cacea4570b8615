using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// A seat's discards, or the cards it took, in a row.
public class PhomPlayCardController : MonoBehaviour
{
    private const float CardSpacing = 30f;

    private List<GameObject> ListCard = new List<GameObject>();

    // the card object moves to the end of the row
    public GameObject AddPlayerCard(GameObject card)
    {
        card.transform.SetParent(transform);
        card.GetComponent<CardController>().PlaceAt(ListCard.Count * CardSpacing);
        ListCard.Add(card);
        return card;
    }

    public GameObject AddOtherPlayerCard(string card, Vector3 from, GameObject center)
    {
        return AddPlayerCard(CardController.Make(card, transform, from).gameObject);
    }

    // the card leaves the row, taken or moved (null when it is not there)
    public GameObject GetCardEatOrMove(string card)
    {
        GameObject found = ListCard.Find(c => c.GetComponent<CardController>().Id == card);
        ListCard.Remove(found);
        return found;
    }

    public void ResetCards()
    {
        foreach (GameObject card in ListCard)
        {
            Destroy(card);
        }
        ListCard.Clear();
    }

    // the row of these cards ("#"-joined ids), as the table stands when I join
    public void ShowPlayCard(string cards, GameObject center, bool animate)
    {
        ResetCards();
        foreach (string card in cards.Split(new string[] { "#" }, StringSplitOptions.RemoveEmptyEntries))
        {
            AddOtherPlayerCard(card, center.transform.position, center);
        }
    }
}
