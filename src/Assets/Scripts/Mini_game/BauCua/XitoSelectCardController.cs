using System;
using UnityEngine;
using UnityEngine.UI;

public class XitoSelectCardController : MonoBehaviour
{
    [SerializeField]
    private GameObject Card1;
    [SerializeField]
    private GameObject Card2;

    /// <summary>
    /// Expects "A#B"; empty parts are dropped, and anything but exactly two cards changes nothing.
    /// </summary>
    public void SetSelectCard(string cardsValue)
    {
        string[] delimiter1 = { "#" };
        string[] dataCard = cardsValue.Split(delimiter1, StringSplitOptions.RemoveEmptyEntries);
        if (dataCard.Length == 2)
        {
            // A missing sprite loads as null; the object name keeps the raw card value.
            Card1.GetComponent<Image>().sprite = Resources.Load("Card/c" + dataCard[0], typeof(Sprite)) as Sprite;
            Card1.name = dataCard[0];

            Card2.GetComponent<Image>().sprite = Resources.Load("Card/c" + dataCard[1], typeof(Sprite)) as Sprite;
            Card2.name = dataCard[1];
        }
    }
}
