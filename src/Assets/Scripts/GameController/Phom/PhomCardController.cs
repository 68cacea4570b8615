using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PhomCardController : MonoBehaviour
{
    public GameObject BoderYellow;

    public void ShowAnimationCanEat(bool show)
    {
    }

    public void reset()
    {
    }
}
