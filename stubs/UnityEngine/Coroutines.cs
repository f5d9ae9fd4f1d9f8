// Stand-in for the Unity engine: coroutines and yield instructions (Coroutine, WaitForSeconds, ResourceRequest).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_Owner;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal object m_Wait;
        internal int m_Frame;
        internal double m_ResumeAt;
        internal bool m_Done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_Owner = owner;
            m_Stack.Push(routine);
        }

        internal void Stop()
        {
            m_Done = true;
            m_Owner.m_Coroutines.Remove(this);
        }

        /// <summary>Whether what it waits for is over (checked once per frame after Update).</summary>
        internal bool Ready()
        {
            if (Time.frameCount <= m_Frame) return false;
            switch (m_Wait)
            {
                case WaitForSeconds _:
                    return Time.s_Time >= m_ResumeAt - 1e-6;
                case Coroutine c:
                    return c.m_Done;
                case AsyncOperation op:
                    return op.isDone;
                default:
                    return true;
            }
        }

        /// <summary>Runs the routine until its next yield.</summary>
        internal void Step()
        {
            while (!m_Done)
            {
                if (!Object.Alive(m_Owner) || !m_Owner.gameObject.activeInHierarchy)
                {
                    Stop();
                    return;
                }
                IEnumerator top = m_Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    EngineHost.Report(e);
                    Stop();
                    return;
                }
                if (!moved)
                {
                    m_Stack.Pop();
                    if (m_Stack.Count == 0)
                    {
                        Stop();
                        foreach (var waiting in EngineHost.s_Coroutines.ToArray())
                        {
                            if (waiting.m_Wait == this && !waiting.m_Done) waiting.Step();
                        }
                        return;
                    }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested)
                {
                    m_Stack.Push(nested);
                    continue;
                }
                m_Wait = y;
                m_Frame = Time.frameCount;
                if (y is WaitForSeconds w) m_ResumeAt = Time.s_Time + w.m_Seconds;
                return;
            }
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    /// <summary>An operation that is done on the next frame.</summary>
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; private set; }

        internal AsyncOperation()
        {
            // Done at the start of the next frame here, whatever the operation, whereas a Unity
            // AsyncOperation finishes only when its work does, which can take many frames.
            EngineHost.Post(() => isDone = true);
        }
    }

    public class ResourceRequest : AsyncOperation
    {
        internal Func<Object> m_Load;
        private Object m_Asset;
        private bool m_Loaded;

        public Object asset
        {
            get
            {
                // The asset loads on first read here, not in the background, whereas Unity loads
                // it asynchronously and reading asset before isDone blocks until the load
                // completes.
                if (!m_Loaded)
                {
                    m_Asset = m_Load();
                    m_Loaded = true;
                }
                return m_Asset;
            }
        }
    }
}
