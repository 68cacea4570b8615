using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UnityMainThreadDispatcher : MonoBehaviour
{
    public static UnityMainThreadDispatcher Instance()
    {
        return default(UnityMainThreadDispatcher);
    }

    public void Enqueue(Action action)
    {
    }
}
