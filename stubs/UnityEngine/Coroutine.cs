// Stand-in for the Unity engine: UnityEngine.Coroutine, as this project calls it.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_Owner;

        internal readonly IEnumerator m_Routine;

        // Nested IEnumerators run inside their parent, which waits for them.
        private readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();

        private object m_Wait;

        private double m_ResumeAt;

        internal int m_LastStepFrame;

        internal bool m_Done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_Owner = owner;
            m_Routine = routine;
            m_Stack.Push(routine);
        }

        // Whether what the coroutine waits for is over.
        internal bool Ready()
        {
            if (m_Wait == null)
            {
                return true;
            }
            if (m_Wait is WaitForSeconds)
            {
                return Time.s_Time >= m_ResumeAt;
            }
            Coroutine other = m_Wait as Coroutine;
            if (other != null)
            {
                return other.m_Done;
            }
            AsyncOperation operation = m_Wait as AsyncOperation;
            if (operation != null)
            {
                return operation.isDone;
            }
            WWW www = m_Wait as WWW;
            if (www != null)
            {
                return www.isDone;
            }
            // Any other yielded value counts as over at once, where Unity would wait, for example,
            // until the frame's end for WaitForEndOfFrame or the next physics step for
            // WaitForFixedUpdate.
            return true;
        }

        // Runs the coroutine up to its next yield.
        internal void Step()
        {
            m_LastStepFrame = Time.s_FrameCount;
            while (!m_Done)
            {
                IEnumerator top = m_Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Engine.LogException(e, m_Owner.GetType().Name + " coroutine");
                    Stop();
                    return;
                }
                if (m_Done)
                {
                    return;
                }
                if (!moved)
                {
                    m_Stack.Pop();
                    if (m_Stack.Count == 0)
                    {
                        Stop();
                        return;
                    }
                    continue;
                }
                object yielded = top.Current;
                IEnumerator nested = yielded as IEnumerator;
                if (nested != null)
                {
                    m_Stack.Push(nested);
                    continue;
                }
                m_Wait = yielded;
                WaitForSeconds wait = yielded as WaitForSeconds;
                if (wait != null)
                {
                    m_ResumeAt = Time.s_Time + wait.m_Seconds;
                }
                return;
            }
        }

        internal void Stop()
        {
            if (m_Done)
            {
                return;
            }
            m_Done = true;
            m_Wait = null;
            Engine.RemoveRef(m_Owner.m_Coroutines, this);
        }
    }
}
