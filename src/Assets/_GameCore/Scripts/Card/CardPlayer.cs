using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CardPlayer : MonoBehaviour
{
    public int Id;

    public string UserName;

    public bool IsObserve;

    public GameObject User;

    public GameObject ImgCrown;

    public GameObject ImgReady;

    public GameObject CardsDraw;

    public CardLayout cardLayout;

    public void InGame(UserModel user)
    {
    }

    public void OutGame()
    {
    }

    public void ResetUI()
    {
    }

    public void CountingDown(bool isStart, float duration)
    {
    }

    public List<Transform> GetCardsDraw()
    {
        return default(List<Transform>);
    }

    public void destroyCardsDraw()
    {
    }
}
