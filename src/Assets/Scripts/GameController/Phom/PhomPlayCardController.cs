using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PhomPlayCardController : MonoBehaviour
{
    public GameObject AddPlayerCard(GameObject card)
    {
        return default(GameObject);
    }

    public GameObject AddOtherPlayerCard(string card, Vector3 from, GameObject center)
    {
        return default(GameObject);
    }

    public GameObject GetCardEatOrMove(string card)
    {
        return default(GameObject);
    }

    public void ResetCards()
    {
    }

    public void ShowPlayCard(string cards, GameObject center, bool animate)
    {
    }
}
