using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CardLayout : MonoBehaviour
{
    public void DestroyAllCards()
    {
    }

    public static Sprite[] GetSprites(string[] cardIds)
    {
        return default(Sprite[]);
    }

    public void SendCard(CardLayout target, bool flag)
    {
    }

    public void SendCard(CardLayout target, string[] cardIds)
    {
    }

    public void SendCard(CardLayout target, Sprite[] sprites, bool flag)
    {
    }

    public List<GameObject> GetCardsSelected()
    {
        return default(List<GameObject>);
    }

    public List<string> GetCardsSelectedId(List<GameObject> cards)
    {
        return default(List<string>);
    }

    public void DrawMoreCard(List<Transform> from, Sprite[] sprites, string[] cardIds)
    {
    }
}
