using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ProfileControll : MonoBehaviour
{
    public void pasterDataResponse(IDictionary response)
    {
    }
}
