// Stand-in for the Unity engine: UnityEngine.Events (UnityAction, UnityEvent with run-time listeners and the persistent calls a view file sets).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>Listeners added at run time; Invoke calls those present when it starts.</summary>
    [Serializable]
    public abstract class UnityEventBase
    {
        private readonly List<Delegate> m_Listeners = new List<Delegate>();
        [SerializeField] private List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

        /// <summary>A call set in a view file, as in Unity's inspector: the target's public method of that name.</summary>
        internal void AddPersistentCall(Object target, string method) => m_PersistentCalls.Add(new PersistentCall { m_Target = target, m_MethodName = method });

        /// <summary>The persistent calls, given the event's arguments; Unity makes them before the run-time listeners.</summary>
        internal void InvokePersistent(Type[] types, object[] args)
        {
            foreach (var call in m_PersistentCalls.ToArray())
            {
                if (call.m_Target != null) call.m_Target.GetType().GetMethod(call.m_MethodName, types)?.Invoke(call.m_Target, args);
            }
        }

        internal void Add(Delegate d)
        {
            if (d != null) m_Listeners.Add(d);
        }

        internal Delegate[] Snapshot() => m_Listeners.ToArray();
    }

    [Serializable]
    internal sealed class PersistentCall
    {
        [SerializeField] internal Object m_Target;
        [SerializeField] internal string m_MethodName;
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => Add(call);

        public void Invoke()
        {
            InvokePersistent(Type.EmptyTypes, new object[0]);
            foreach (UnityAction a in Snapshot()) a();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => Add(call);

        public void Invoke(T0 arg0)
        {
            InvokePersistent(new[] { typeof(T0) }, new object[] { arg0 });
            foreach (UnityAction<T0> a in Snapshot()) a(arg0);
        }
    }
}
