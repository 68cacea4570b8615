using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public enum MPGameId
{
    BACAY = 1,
    XITO = 2,
    PHOM = 4,
    TLMN = 8,
}
