using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LoadingController : MonoBehaviour
{
    public Text Content;

    public void ShowLoading(bool show)
    {
    }
}
