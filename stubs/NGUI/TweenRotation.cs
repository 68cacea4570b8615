// Stand-in for NGUI's tweens: TweenRotation, as this project calls it.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TweenRotation : UITweener
{
    public static TweenRotation Begin(GameObject go, float duration, Quaternion rot)
    {
        return default(TweenRotation);
    }
}
