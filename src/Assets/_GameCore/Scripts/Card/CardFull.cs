using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// The deck in the middle of the older Tiến lên table: card backs (its children) dealt to the players' places.
public class CardFull : MonoBehaviour
{
    public void destroyAllCards()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            Destroy(transform.GetChild(i).gameObject);
        }
    }

    // the dealer's hand comes in or goes; nothing of it is drawn here
    public IEnumerator moveHand(bool isShow, Action onDone)
    {
        yield return null;
        if (onDone != null)
        {
            onDone();
        }
    }

    public IEnumerator addCards(int count, Action onDone)
    {
        for (int i = 0; i < count; i++)
        {
            CardController.Make("-1", transform, transform.position);
        }
        yield return null;
        onDone();
    }

    // cardLength cards from the top of the deck, one to each place in turn from indexStart
    public IEnumerator drawCardsFor(List<Transform> targets, int indexStart, int cardLength, Action onDone)
    {
        for (int i = 0; i < cardLength && transform.childCount > 0; i++)
        {
            Transform card = transform.GetChild(transform.childCount - 1);
            card.SetParent(targets[(indexStart + i) % targets.Count]);
            card.localPosition = Vector3.zero;
            yield return null;
        }
        onDone();
    }
}
