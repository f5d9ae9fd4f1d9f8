/*
 * Loads assets from Resources folders, instantiating GameObjects and returning other assets as
 * loaded. The synchronous overload with a parent is what GameObjectPool uses for new pool objects.
 * The asynchronous path runs a coroutine on MonoManager and delivers the result, an instance or
 * the asset itself, through a callback.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Events;
/// <summary>
/// 资源加载管理器
/// </summary>
public class ResourcesManager : SingletonBase<ResourcesManager>
{
    /// <summary>
    /// 同步加载
    /// </summary>
    public T LoadAsset<T>(string name, Transform parent) where T: Object
    {
        // A missing asset loads as null, fails the GameObject test and is returned as null.
        T src = Resources.Load<T>(name);
        //如果想实例化
        if (src is GameObject)
            //返回实例化对象
            return GameObject.Instantiate(src, parent);
        else
            //否则返回自身
            return src;
    }
    /// <summary>
    /// 同步加载
    /// </summary>
    public T LoadAsset<T>(string name) where T : Object
    {
        // Returns the asset itself even for a GameObject, so the caller gets the prefab, not a
        // copy.
        T src = Resources.Load<T>(name);
        return src;
    }

    /// <summary>
    /// 异步加载
    /// </summary>
    public void LoadAssetAsync<T>(string name, UnityAction<T> callback) where T : Object
    {
        //开启协程异步加载
        MonoManager.Instance.StartCoroutine(ReallyLoadAssetAsync(name, callback));
    }

    /// <summary>
    /// 真正的异步加载
    /// </summary>
    private IEnumerator ReallyLoadAssetAsync<T>(string name, UnityAction<T> callback) where T : Object
    {
        //异步加载资源
        ResourceRequest request = Resources.LoadAsync<T>(name);
        //等待资源加载完毕
        yield return request;
        //如果想实例化
        if (request.asset is GameObject)
            //把实例化结果给外部
            callback(GameObject.Instantiate(request.asset) as T);
        else
            //否则直接返回资源给外部
            callback(request.asset as T);
    }
}
