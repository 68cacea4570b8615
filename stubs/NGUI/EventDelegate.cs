// Stand-in for NGUI's tweens: EventDelegate, as this project calls it.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate
{
    public delegate void Callback();

    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        return default(EventDelegate);
    }
}
