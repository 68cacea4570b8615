using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public enum PokerPlayType
{
    ALL_FOLD_IN = 3,
}
