using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CardController : MonoBehaviour
{
    public void OpenCard(string card)
    {
    }

    public void FadeCard()
    {
    }
}
