// Stand-in for NGUI's tweens: TweenPosition, as this project calls it.
using UnityEngine;

// Tweens the local position.
public class TweenPosition : UITweener
{
    internal Vector3 m_From;

    internal Vector3 m_To;

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        TweenPosition tween = Begin<TweenPosition>(go, duration);
        tween.m_From = go.transform.localPosition;
        tween.m_To = pos;
        if (duration <= 0f)
        {
            tween.FinishAtOnce();
        }
        return tween;
    }

    internal override void Sample(float factor)
    {
        transform.localPosition = Vector3.Lerp(m_From, m_To, factor);
    }
}
