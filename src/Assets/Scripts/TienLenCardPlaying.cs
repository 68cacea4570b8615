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
        string[] array = cardsValue.Split(new string[]
        {
            "#"
        }, StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < array.Length; i++)
        {
            GameObject gameObject = UnityEngine.Object.Instantiate(this.Card, this.Card.transform.position, Quaternion.identity);
            gameObject.transform.SetParent(base.gameObject.transform);
            gameObject.SetActive(true);
            gameObject.GetComponent<CardController>().OpenCard(array[i]);
            gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
            this.ListCard.Add(gameObject);
            if (i == 0)
            {
                TweenRotation.Begin(gameObject, 0.2f, Quaternion.Euler(new Vector3(0f, 0f, 10f))).onFinished.Clear();
            }
            else if (i > 0 && i % 2 == 0)
            {
                TweenRotation.Begin(gameObject, 0.2f, Quaternion.Euler(new Vector3(0f, 0f, -10f))).onFinished.Clear();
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
