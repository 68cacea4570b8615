// Stand-in for NGUI's tweens: TweenRotation, as this project calls it.
using UnityEngine;

// Tweens the local rotation, between Euler angles as NGUI does.
public class TweenRotation : UITweener
{
    internal Vector3 m_From;

    internal Vector3 m_To;

    public static TweenRotation Begin(GameObject go, float duration, Quaternion rot)
    {
        TweenRotation tween = Begin<TweenRotation>(go, duration);
        tween.m_From = go.transform.m_LocalEulerAngles;
        tween.m_To = rot.ToEulerAngles();
        if (duration <= 0f)
        {
            tween.FinishAtOnce();
        }
        return tween;
    }

    internal override void Sample(float factor)
    {
        transform.m_LocalEulerAngles = Vector3.Lerp(m_From, m_To, factor);
    }
}
