using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// A past round in the Xóc đĩa history: even (chẵn) or odd (lẻ).
public class ItemHistoryXdController : MonoBehaviour
{
    public Text TxtResult;

    /// <summary>
    /// Only the text changes; colour and image stay as set in the prefab.
    /// </summary>
    public void setHistoryItemData(bool isEven)
    {
        TxtResult.text = isEven ? "Chẵn" : "Lẻ";
    }
}
