using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// A seat's melds laid down, a row each ("Phom" + its index); the cards sent to a meld join its row.
public class EndPhomCardController : MonoBehaviour
{
    private const float CardSpacing = 30f;

    private const float RowSpacing = 50f;

    public void AddPhomCard(List<GameObject> cards, int phomIndex)
    {
        AddGuiPhomCard(cards, phomIndex);
    }

    public void AddPhomCardOtherPlayer(string cards, int phomIndex, GameObject center, Vector3 from)
    {
        AddGuiPhomCardOtherPlayer(cards, phomIndex, center, from);
    }

    // the card objects move to the end of the meld's row
    public void AddGuiPhomCard(List<GameObject> cards, int phomId)
    {
        Transform meld = Meld(phomId);
        foreach (GameObject card in cards)
        {
            float x = meld.childCount * CardSpacing;
            card.GetComponent<PhomCardController>().reset();
            card.transform.SetParent(meld);
            card.GetComponent<CardController>().PlaceAt(x);
        }
    }

    // the cards ("#"-joined ids) made where they come from, then to the meld's row
    public void AddGuiPhomCardOtherPlayer(string cards, int phomId, GameObject center, Vector3 from)
    {
        List<GameObject> made = new List<GameObject>();
        foreach (string card in cards.Split(new string[] { "#" }, StringSplitOptions.RemoveEmptyEntries))
        {
            made.Add(CardController.Make(card, transform, from).gameObject);
        }
        AddGuiPhomCard(made, phomId);
    }

    private Transform Meld(int index)
    {
        Transform meld = transform.Find("Phom" + index);
        if (meld == null)
        {
            meld = new GameObject("Phom" + index).transform;
            meld.SetParent(transform);
            meld.localPosition = new Vector3(0f, -index * RowSpacing, 0f);
        }
        return meld;
    }
}
