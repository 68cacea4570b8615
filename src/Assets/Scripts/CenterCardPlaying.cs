using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CenterCardPlaying : MonoBehaviour
{
    public void ResetCardPlay()
    {
    }

    public void RemoveCardTLMN()
    {
    }

    public void SetPlayingCard(string cards, List<GameObject> cardObjects, Vector3 from)
    {
    }
}
