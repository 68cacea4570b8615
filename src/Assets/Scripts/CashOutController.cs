using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CashOutController : MonoBehaviour
{
    public void pasterDataResponse(IDictionary response)
    {
    }
}
