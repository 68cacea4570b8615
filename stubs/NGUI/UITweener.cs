// Stand-in for NGUI's tweens: UITweener, as this project calls it.
using System;
using System.Collections.Generic;
using UnityEngine;

// Plays once, linearly, from the value at Begin to the target over the duration (scaled time), in its
// Update; at the end it turns itself off and runs onFinished. A zero duration sets the target at once and
// runs nothing, as NGUI does.
public abstract class UITweener : MonoBehaviour
{
    public enum Method
    {
    }

    public Method method;

    public List<EventDelegate> onFinished = new List<EventDelegate>();

    internal float m_Duration;

    internal float m_Factor;

    internal static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T tween = go.GetComponent<T>();
        if (tween == null)
        {
            tween = go.AddComponent<T>();
        }
        tween.m_Duration = duration;
        tween.m_Factor = 0f;
        tween.onFinished.Clear();
        tween.enabled = true;
        return tween;
    }

    // Sets the animated value for a factor from 0 to 1.
    internal abstract void Sample(float factor);

    internal void FinishAtOnce()
    {
        m_Factor = 1f;
        Sample(1f);
        enabled = false;
    }

    private void Update()
    {
        m_Factor = m_Duration > 0f ? m_Factor + Time.deltaTime / m_Duration : 1f;
        if (m_Factor < 1f)
        {
            Sample(m_Factor);
            return;
        }
        FinishAtOnce();
        EventDelegate.Execute(onFinished);
    }
}
