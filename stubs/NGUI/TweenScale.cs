// Stand-in for NGUI's tweens: TweenScale, as this project calls it.
using UnityEngine;

// Tweens the local scale.
public class TweenScale : UITweener
{
    internal Vector3 m_From;

    internal Vector3 m_To;

    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        TweenScale tween = Begin<TweenScale>(go, duration);
        tween.m_From = go.transform.localScale;
        tween.m_To = scale;
        if (duration <= 0f)
        {
            tween.FinishAtOnce();
        }
        return tween;
    }

    internal override void Sample(float factor)
    {
        transform.localScale = Vector3.Lerp(m_From, m_To, factor);
    }
}
