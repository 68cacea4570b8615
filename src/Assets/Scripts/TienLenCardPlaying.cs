/*
 * Lays out a played set of cards as clones of a template card under this object and can fade them
 * all; ListCard collects each clone setCardPlaying creates so FadeCard can reach it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class TienLenCardPlaying : MonoBehaviour
{
    [SerializeField]
    private GameObject Card;

    [SerializeField]
    private List<GameObject> ListCard = new List<GameObject>();

    private void Start()
    {
    }

    private void Update()
    {
    }

    public void setCardPlaying(string cardsValue)
    {
        string[] cards = cardsValue.Split(new string[]
        {
            "#"
        }, StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < cards.Length; i++)
        {
            GameObject newCard = UnityEngine.Object.Instantiate(this.Card, this.Card.transform.position, Quaternion.identity);
            newCard.transform.SetParent(base.gameObject.transform);
            newCard.SetActive(true);
            newCard.GetComponent<CardController>().OpenCard(cards[i]);
            // Local scale is reset to 1 because SetParent keeps world scale by default.
            newCard.transform.localScale = new Vector3(1f, 1f, 1f);
            this.ListCard.Add(newCard);
            // The first card tilts +10 degrees, later even-index cards tilt -10, and odd-index
            // cards keep their rotation: for three cards, index 0 gets +10, index 1 none and index
            // 2 gets -10.
            if (i == 0)
            {
                TweenRotation.Begin(newCard, 0.2f, Quaternion.Euler(new Vector3(0f, 0f, 10f))).onFinished.Clear();
            }
            else if (i > 0 && i % 2 == 0)
            {
                TweenRotation.Begin(newCard, 0.2f, Quaternion.Euler(new Vector3(0f, 0f, -10f))).onFinished.Clear();
            }
        }
    }

    public void FadeCard()
    {
        for (int i = 0; i < this.ListCard.Count; i++)
        {
            this.ListCard[i].GetComponent<CardController>().FadeCard();
        }
    }
}
