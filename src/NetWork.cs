/*
 * Runs a request function supplied by the caller and parses its JSON text with JsonUtility;
 * Packet<T> pairs an action name with a typed payload.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;

/// <summary>
/// 通讯包装
/// </summary>
[Serializable]
public class Packet<T>
{
    [SerializeField]
    public string action;
    [SerializeField]
    public T jsonData;
}
public class NetWork : SingletonBase<NetWork>
{

    public NetWork()
    {

    }
    /// <summary>
    /// 执行请求并把返回的JSON解析为指定类型
    /// </summary>
    public T NetWorks<T> (Func<string> action)
    {
       // The request runs synchronously on the calling thread; an empty reply yields default(T),
       // which is null for class types.
       string result = action.Invoke();

        if (result != "")
        {
            return JsonUtility.FromJson<T>(result);
        }
        return default(T);
    }
}
