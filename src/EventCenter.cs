using System;
using System.Collections.Generic;
using UnityEngine.Events;

/// <summary>
/// 事件中心
/// Events by name, one argument each. Events used: "Event_TreeSwitchState" (TreeState) and
/// "Event_RefreshWaterDrop" (int, the number of drop slots).
/// </summary>
public class EventCenter : SingletonBase<EventCenter>
{
    private Dictionary<string, Delegate> m_EventDic = new Dictionary<string, Delegate>();

    /// <summary>
    /// 添加事件监听
    /// </summary>
    public void AddListener<T>(string name, UnityAction<T> action)
    {
        Delegate old;
        m_EventDic.TryGetValue(name, out old);
        m_EventDic[name] = Delegate.Combine(old, action);
    }

    /// <summary>
    /// 广播事件
    /// A listener on a destroyed component (compares equal to null) is dropped instead of called.
    /// </summary>
    public void BroadCastEvent<T>(string name, T value)
    {
        Delegate all;
        if (!m_EventDic.TryGetValue(name, out all) || all == null)
            return;
        foreach (Delegate d in all.GetInvocationList())
        {
            UnityEngine.Object target = d.Target as UnityEngine.Object;
            if (d.Target is UnityEngine.Object && target == null)
            {
                m_EventDic[name] = Delegate.Remove(m_EventDic[name], d);
                continue;
            }
            UnityAction<T> action = d as UnityAction<T>;
            if (action != null)
                action(value);
        }
    }
}
