using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HistoryTXController : MonoBehaviour
{
    public string MatchID;

    public void GetListHistory()
    {
    }

    public void pasterDataResponse(IDictionary response)
    {
    }
}
