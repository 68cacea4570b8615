// Stand-in for NGUI's tweens: TweenPosition, as this project calls it.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TweenPosition : UITweener
{
    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        return default(TweenPosition);
    }
}
