using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EndPhomCardController : MonoBehaviour
{
    public void AddPhomCard(List<GameObject> cards, int phomIndex)
    {
    }

    public void AddPhomCardOtherPlayer(string cards, int phomIndex, GameObject center, Vector3 from)
    {
    }

    public void AddGuiPhomCard(List<GameObject> cards, int phomId)
    {
    }

    public void AddGuiPhomCardOtherPlayer(string cards, int phomId, GameObject center, Vector3 from)
    {
    }
}
