// Stand-in for NGUI's tweens: TweenScale, as this project calls it.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TweenScale : UITweener
{
    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        return default(TweenScale);
    }
}
