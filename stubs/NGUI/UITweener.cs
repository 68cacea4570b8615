// Stand-in for NGUI's tweens: UITweener, as this project calls it.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Method
    {
    }

    public Method method;

    public List<EventDelegate> onFinished;
}
