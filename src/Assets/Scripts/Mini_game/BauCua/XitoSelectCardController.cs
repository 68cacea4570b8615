using System;
using UnityEngine;
using UnityEngine.UI;

public class XitoSelectCardController : MonoBehaviour
{
    [SerializeField]
    private GameObject Card1;
    [SerializeField]
    private GameObject Card2;

    public void SetSelectCard(string cardsValue)
    {
        string[] delimiter1 = { "#" };
        string[] dataCard = cardsValue.Split(delimiter1, StringSplitOptions.RemoveEmptyEntries);
        if (dataCard.Length == 2)
        {
            Sprite pumpkin = Resources.Load("Card/c" + dataCard[0], typeof(Sprite)) as Sprite;
            Card1.GetComponent<Image>().sprite = pumpkin;
            Card1.name = dataCard[0];

            Sprite pumpkin2 = Resources.Load("Card/c" + dataCard[1], typeof(Sprite)) as Sprite;
            Card2.GetComponent<Image>().sprite = pumpkin2;
            Card2.name = dataCard[1];
        }
    }
}
