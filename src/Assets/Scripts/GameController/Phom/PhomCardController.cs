using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// A card at a Phỏm table: a yellow border on a discard I can take, and on a card taken.
public class PhomCardController : MonoBehaviour
{
    public GameObject BoderYellow;

    public void ShowAnimationCanEat(bool show)
    {
        BoderYellow.SetActive(show);
    }

    // a plain card again: no border, not selected
    public void reset()
    {
        ShowAnimationCanEat(false);
        GetComponent<CardController>().SetSelect(false);
    }
}
