using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DealerPokerControler : MonoBehaviour
{
    public void updateText(string text)
    {
    }
}
