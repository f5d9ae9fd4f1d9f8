using System.Collections;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// 公共Mono管理器
/// Lets plain classes get a frame update and run coroutines through one hidden object. The
/// listeners live here, not on the object, so a re-created object keeps calling them.
/// </summary>
public class MonoManager : SingletonBase<MonoManager>
{
    private MonoController m_Controller;
    private event UnityAction m_UpdateEvent;

    /// <summary>
    /// The object is made on first use only. TimeCenter's finalizer calls RemoveUpdateListener from
    /// another thread, which must not make one.
    /// </summary>
    private void CheckController()
    {
        // A destroyed object (scene emptied) compares equal to null, so it is made again.
        if (m_Controller != null)
            return;
        GameObject obj = new GameObject("MonoManager");
        obj.hideFlags = HideFlags.HideAndDontSave;
        Object.DontDestroyOnLoad(obj);
        m_Controller = obj.AddComponent<MonoController>();
        m_Controller.m_Manager = this;
    }

    /// <summary>
    /// 添加帧更新监听
    /// </summary>
    public void AddUpdateListener(UnityAction action)
    {
        CheckController();
        m_UpdateEvent += action;
    }

    /// <summary>
    /// 移除帧更新监听
    /// </summary>
    public void RemoveUpdateListener(UnityAction action)
    {
        m_UpdateEvent -= action;
    }

    /// <summary>
    /// 开启协程
    /// </summary>
    public Coroutine StartCoroutine(IEnumerator routine)
    {
        CheckController();
        return m_Controller.StartCoroutine(routine);
    }

    public void Update()
    {
        m_UpdateEvent?.Invoke();
    }
}
