/*
 * Keeps inactive GameObjects in per-type stacks so Get can reuse them instead of loading and
 * instantiating again. Get either pops a pooled object, reparents it and reactivates it, or loads
 * a new instance through ResourcesManager under a per-type holder transform. Release deactivates
 * an object and pushes it back onto its type's stack. The type key is the last segment of the
 * resource path, a name the caller chooses, or the object's name minus its last seven characters.
 * All holders sit under one root that survives scene loads, and Clear only fires the callbacks
 * registered through AddAutoReleaseEvent.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
/// <summary>
/// 猴子扔实现的对象池
/// 只支持GameObject
/// </summary>
public class GameObjectPool : SingletonBase<GameObjectPool>
{
    /// <summary>
    /// 池对象父节点
    /// </summary>
    private Transform m_PoolParent;
     //object pool parent
    public Transform PoolParent => m_PoolParent;

    /// <summary>
    /// 自动清除事件
    /// </summary>
    private event UnityAction m_AutoReleaseEvent;
    /// <summary>
    /// 缓存池
    /// </summary>
    private Dictionary<string, Stack<GameObject>> m_ObjectDic;
    /// <summary>
    /// 子节点
    /// </summary>
    private Dictionary<string, Transform> m_ParentDic;

    //constructor
    public GameObjectPool()
    {
        // Both dictionaries use the same type strings as keys and are filled together in
        // GetObject.
        m_ObjectDic = new Dictionary<string, Stack<GameObject>>();
        m_ParentDic = new Dictionary<string, Transform>();
        
        // Creating the root GameObject here means the pool must first be constructed on Unity's
        // main thread.
        m_PoolParent = new GameObject("GameObjectPool").transform;
        Utils.Reset(m_PoolParent);
        //场景切换不销毁
        Object.DontDestroyOnLoad(m_PoolParent);
    }

    /// <summary>                     
    /// 从缓存中使用对象，直接设置对象的销毁时机
    /// </summary>
    /// <param name="resPath">路径</param>
    /// <param name="parent">父对象</param>
    /// <param name="OnGet">释放SetData函数</param>
    public GameObject Get(string resPath, Transform parent = null, UnityAction<GameObject> OnGet = null)
    {
        // The key is the text after the last slash, e.g. "UI/Items/Coin" gives the type "Coin"; a
        // path with no slash is used whole.
        string[] pathParts = resPath.Split('/');
        return GetObject(pathParts[pathParts.Length - 1], resPath, parent, OnGet);
    }

    /// <summary>                     
    /// 从缓存中使用对象，将对象分类
    /// </summary>
    /// <param name="type">分类名</param>
    /// <param name="resPath">路径</param>
    /// <param name="parent">父对象</param>
    /// <param name="OnGet">释放SetData函数</param>
    public GameObject Get(string type, string resPath, Transform parent = null, UnityAction<GameObject> OnGet = null)
    {
        return GetObject(type, resPath, parent, OnGet);
    }

    /// <summary>
    /// 从缓存中获取对象
    /// </summary>
    private GameObject GetObject(string type, string resPath = null, Transform parent = null, UnityAction<GameObject> OnGet = null)
    {
        // The first use of a type creates its empty stack and a holder named type + "Pool" under
        // the root, so later Release calls for this type find a stack.
        if (!m_ObjectDic.ContainsKey(type))
        {
            m_ObjectDic[type] = new Stack<GameObject>();
            m_ParentDic.Add(type, new GameObject(type + "Pool").transform);
            m_ParentDic[type].parent = m_PoolParent;
            Utils.Reset(m_ParentDic[type]);
        }

        GameObject obj;
        //池里没有 制作新的对象
        if (m_ObjectDic[type].Count == 0)
        {
            // An empty path cannot load anything, so null is returned after logging and OnGet is
            // not called.
            if (string.IsNullOrEmpty(resPath))
            {
                Debug.LogError("指定路径不存在");
                return null;
            }

            // A freshly loaded instance keeps the prefab's own active state; only reused objects
            // are explicitly activated below.
            obj = ResourcesManager.Instance.LoadAsset<GameObject>(resPath, parent ?? m_ParentDic[type]);
            //重置对象数据
            Utils.ResetLocal(obj.transform);
        }
        //有对象 直接拿出来用
        else
        {
            obj = m_ObjectDic[type].Pop();
            // A pooled entry that Unity has since destroyed compares equal to null, so it is
            // replaced by a new load from resPath.
            if (obj == null)
            {
                obj = ResourcesManager.Instance.LoadAsset<GameObject>(resPath, parent ?? m_ParentDic[type]);
                Utils.ResetLocal(obj.transform);
            }

            // Reused objects move to the requested parent, or back to the type holder, and become
            // the last child, so in UI layouts they draw after their siblings.
            obj.transform.SetParent(parent ?? m_ParentDic[type]);
            obj.transform.SetAsLastSibling();
            //激活对象
            obj?.SetActive(true);
        }
        // OnGet runs for both new and reused objects, after activation, and is the place to set
        // per-use data.
        OnGet?.Invoke(obj);
        //返回对象给外部
        return obj;
    }
    /// <summary>
    /// 回收指定类型对象到缓存池中
    /// </summary>
    /// <param name="type">类型</param>
    /// <param name="element">对象</param>
    public void Release(string type, GameObject element, UnityAction<GameObject> OnRelease = null)
    {
        ReleaseObject(type, element, OnRelease);
    }

    /// <summary>
    /// 回收到类型为对象名字（去掉末尾7个字符）的池
    /// </summary>
    /// <param name="element">对象</param>
    public void Release(GameObject element, UnityAction<GameObject> OnRelease = null)
    {
        // Strips the seven-character "(Clone)" suffix that Unity's Instantiate adds, so
        // "Coin(Clone)" returns to the "Coin" pool that Get("UI/Items/Coin") uses; names shorter
        // than seven characters make Substring throw.
        ReleaseObject(element.name.Substring(0, element.name.Length - 7), element, OnRelease);
    }

    /// <summary>
    /// 回收对象
    /// </summary>
    private void ReleaseObject(string type, GameObject element, UnityAction<GameObject> OnRelease = null)
    {
        // An inactive object is treated as already pooled and ignored, so a second release of the
        // same object does nothing.
        if (!element.activeSelf)
        {
            return;
        }
        // Indexing throws KeyNotFoundException for a type that GetObject never created; the Peek
        // test catches a repeat release of the object most recently pushed.
        if (m_ObjectDic[type].Count > 0 && m_ObjectDic[type].Peek() == element)
        {
            Debug.LogError("Internal error. Trying to destroy object that is already released to pool.");
            return;
        }
        // OnRelease sees the object while it is still active and before it joins the stack.
        OnRelease?.Invoke(element);

        //失活
        element?.SetActive(false);
        //放入指定类型对象池中
        if (element != null)
        {
            m_ObjectDic[type].Push(element);
        }
    }

    /// <summary>
    /// 清除内存
    /// </summary>
    public void Clear()
    {
        // Nothing is removed from the stacks here; any freeing is up to the registered callbacks.
        m_AutoReleaseEvent?.Invoke();
    }

    /// <summary>
    /// 添加自动释放事件
    /// </summary>
    public void AddAutoReleaseEvent(UnityAction action)
    {
        m_AutoReleaseEvent += action;
    }

    /// <summary>
    /// 移除自动释放事件
    /// </summary>
    public void RemoveAutoReleaseEvent(UnityAction action)
    {
        m_AutoReleaseEvent -= action;
    }
}
