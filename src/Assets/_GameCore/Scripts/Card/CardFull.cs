using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CardFull : MonoBehaviour
{
    public void destroyAllCards()
    {
    }

    public IEnumerator moveHand(bool isShow, Action onDone)
    {
        yield break;
    }

    public IEnumerator addCards(int count, Action onDone)
    {
        yield break;
    }

    public IEnumerator drawCardsFor(List<Transform> targets, int indexStart, int cardLength, Action onDone)
    {
        yield break;
    }
}
