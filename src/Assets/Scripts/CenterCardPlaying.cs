using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// The cards played in the centre of the table this round, the last play on top.
public class CenterCardPlaying : MonoBehaviour
{
    [SerializeField]
    private GameObject Card;

    private List<GameObject> ListCard = new List<GameObject>();

    private int lastPlay;

    public void ResetCardPlay()
    {
        foreach (GameObject card in ListCard)
        {
            Destroy(card);
        }
        ListCard.Clear();
        lastPlay = 0;
    }

    // a new round that the last play leads: the earlier plays go
    public void RemoveCardTLMN()
    {
        for (int i = 0; i < lastPlay; i++)
        {
            Destroy(ListCard[i]);
        }
        ListCard.RemoveRange(0, lastPlay);
        lastPlay = 0;
    }

    // the cards ("#"-joined ids) move to the centre: the player's own card objects, else new ones from where they were played
    public void SetPlayingCard(string cards, List<GameObject> cardObjects, Vector3 from)
    {
        if (cardObjects == null)
        {
            cardObjects = new List<GameObject>();
            foreach (string card in cards.Split(new string[] { "#" }, StringSplitOptions.RemoveEmptyEntries))
            {
                GameObject cardObject = (GameObject)Instantiate(Card, from, Quaternion.identity);
                cardObject.SetActive(true);
                cardObject.GetComponent<CardController>().OpenCard(card);
                cardObjects.Add(cardObject);
            }
        }
        lastPlay = ListCard.Count;
        foreach (GameObject cardObject in cardObjects)
        {
            cardObject.transform.SetParent(transform);
            cardObject.transform.position = transform.position;
            ListCard.Add(cardObject);
        }
    }
}
