using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameConfigModel
{
    public string Currency;

    public string msgEventSafe;

    public float percentSafe;

    public bool CashOut;

    public string HelpUrl;

    public string HotLine;

    public string HeadLine;
}
