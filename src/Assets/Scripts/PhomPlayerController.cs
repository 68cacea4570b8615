using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// A Phỏm seat: the seat with its discards, the cards it took and the melds it laid down.
public class PhomPlayerController : IngamePlayerController
{
    public GameObject PhomEatCardView;

    public GameObject PhomHaBaiCardView;

    public GameObject PhomPlayCardView;

    // the player's turn, to draw or take
    public void PlayerBocBaiTimer()
    {
        PlayerThingking(true);
    }

    // the cards of the last match go
    public void ResetPhomPlayer()
    {
        OnHandCardView.GetComponent<OnhandCardController>().ClearOnHandCard();
        PhomPlayCardView.GetComponent<PhomPlayCardController>().ResetCards();
        PhomEatCardView.GetComponent<PhomPlayCardController>().ResetCards();
        foreach (Transform meld in PhomHaBaiCardView.transform)
        {
            Destroy(meld.gameObject);
        }
    }
}
