/*
 * Other threads hand actions to Enqueue on the instance that Awake stored, and Update runs them in
 * order; Instance throws until some dispatcher's Awake has run.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// Runs on the main thread, in Update, the work that other threads hand over.
public class UnityMainThreadDispatcher : MonoBehaviour
{
    private static readonly Queue<Action> _executionQueue = new Queue<Action>();

    private static UnityMainThreadDispatcher _instance;

    public static UnityMainThreadDispatcher Instance()
    {
        if (ReferenceEquals(_instance, null))
        {
            throw new Exception("No UnityMainThreadDispatcher in the scene: a BaseGameController adds one at Start.");
        }
        return _instance;
    }

    void Awake()
    {
        _instance = this;
    }

    void Update()
    {
        lock (_executionQueue)
        {
            while (_executionQueue.Count > 0)
            {
                // Actions run while the lock is held, so another thread's Enqueue waits; if an
                // action throws, the rest stay queued for the next Update.
                _executionQueue.Dequeue().Invoke();
            }
        }
    }

    public void Enqueue(Action action)
    {
        lock (_executionQueue)
        {
            _executionQueue.Enqueue(action);
        }
    }
}
