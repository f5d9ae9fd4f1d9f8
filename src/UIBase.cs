using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Every hook is an empty virtual, so subclasses override only the ones they use. Unity finds Start
/// and OnDestroy by name.
/// </summary>
public abstract class UIBase : MonoBehaviour
{
    /// <summary>
    /// 每次调用都是重新打开
    /// </summary>
    public virtual void Start()
    {
    }

    public virtual void Init()
    {
    }

    public virtual void Init(object obj)
    {

    }

    /// <summary>
    /// 泛型初始化方法
    /// </summary>
    /// <param name="data"></param>
    /// <typeparam name="T"></typeparam>
    public virtual void Init<T>(T data)
    {
    }

    /// <summary>
    /// 刷新ui
    /// </summary>
    public virtual void RefreshData()
    {
    }

    /// <summary>
    /// 刷新ui
    /// </summary>
    public virtual void RefreshData(object obj)
    {
    }

    /// <summary>
    /// 泛型刷新方法
    /// </summary>
    /// <param name="data"></param>
    /// <typeparam name="T"></typeparam>
    public virtual void RefreshData<T>(T data)
    {
    }

    /// <summary>
    /// 监听方法
    /// </summary>
    public virtual void AddListener()
    {

    }

    public virtual void OnDestroy()
    {
    }
}
