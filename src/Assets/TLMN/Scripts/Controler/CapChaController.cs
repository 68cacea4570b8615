using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CapChaController : MonoBehaviour
{
    public Text LblCapCha;

    public InputField TxtCapCha;

    public void ReloadCapChaAction()
    {
    }
}
