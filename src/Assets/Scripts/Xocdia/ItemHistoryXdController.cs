using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ItemHistoryXdController : MonoBehaviour
{
    public void setHistoryItemData(bool isEven)
    {
    }
}
