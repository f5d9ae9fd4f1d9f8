/*
 * Caches one UI panel per type. On first use, OpenPanel loads the prefab named after the type from
 * Resources, gives it its own sorting Canvas and raycaster, and reuses the cached object
 * afterwards. m_UiList keeps the open types in opening order without duplicates, so
 * RecoverLastNode can reopen them. m_CurrentPanel and m_LastPanel track the two most recent
 * distinct panels. Init must run before any other call, because it creates the dictionary and the
 * list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIManager : SingletonBase<UIManager>
{
    private Dictionary<Type, UIPanel> m_PanelDic;
    private List<Type> m_UiList;
    private UIPanel m_LastPanel;
    private UIPanel m_CurrentPanel;

    public const string UIPrefabPath = "Prefabs/UIPrefabs/";
    private Transform m_RootNode;
    private Transform m_TipNode;
    private Canvas m_MainCanvas;
    public Canvas MainCanvas { get { return m_MainCanvas; } }
    public Transform RootNode { get { return m_RootNode; } }
    public Transform TipNode { get { return m_TipNode; } }

    private Camera m_UICamera;
    public Camera UICamera => m_UICamera;
    /// <summary>
    /// Each call creates a fresh dictionary and drops references to panels already loaded without
    /// destroying them. The canvas, nodes and camera are looked up only while they are still unset.
    /// </summary>
    public void Init(GameObject gameRoot)
    {
        if(m_MainCanvas == null)
        {
            m_MainCanvas = gameRoot.transform.Find("MainCanvas").GetComponent<Canvas>();
        }
        m_MainCanvas.transform.position = Vector3.zero;
        m_MainCanvas.name = "MainCanvas";
        if(m_RootNode == null)
        {
            m_RootNode = m_MainCanvas?.transform.Find("RootNode");
        }
        if(m_TipNode == null)
        {
            m_TipNode = m_MainCanvas?.transform.Find("TipNode");
        }
        if(m_UICamera == null)
        {
            m_UICamera = m_MainCanvas.worldCamera;
        }
        m_PanelDic = new Dictionary<Type, UIPanel>();
        m_UiList = ListPool<Type>.Get();
    }

    public void RecoverLastNode()
    {
        if(m_UiList.Count <= 0)
        {
            return;
        }
        // Opening panels adds to and trims m_UiList, so the loop walks a copy. Starting from
        // [A,B], opening A gives [B,A] and then opening B gives [A,B], leaving B opened last.
        var list = ListPool<Type>.Get();
        for (int i = 0; i < m_UiList.Count; i++)
        {
            list.Add(m_UiList[i]);
        }
        for (int i = 0; i < list.Count; i++)
        {
            this.OpenPanel(list[i]);
        }
        ListPool<Type>.Release(list);
    }
    //打开界面
    public UIBase OpenPanel<T>(int layers = 1, Transform parent = null) => OpenPanel(typeof(T), layers, parent);
    public UIBase OpenPanel(Type type, int layers = 1, Transform parent = null)
    {
        if(m_CurrentPanel != null)
        {
            // Reopening the panel that is already current keeps m_LastPanel, so it never points at
            // the same panel as m_CurrentPanel.
            m_LastPanel = m_CurrentPanel.m_Type == type ? m_LastPanel : m_CurrentPanel;
        }
        // layers takes effect only when the panel is first instantiated; reopening a cached panel
        // keeps its original sorting order.
        var gameObject = LoadPanel(type, layers, parent != null ? parent : m_RootNode);
        if (!gameObject.activeSelf)
            gameObject.SetActive(true);
        gameObject.transform.SetParent(parent != null ? parent : m_RootNode);
        Utils.ResetLocal(gameObject.transform);
        gameObject.transform.SetAsLastSibling();
        m_PanelDic[type].m_Script.OnOpen();
        m_PanelDic[type].m_UiType = UIType.Panel;
        m_CurrentPanel = m_PanelDic[type];
        return m_PanelDic[type].m_Script;
    }

    //销毁界面
    public void DestroyPanel(Type type)
    {
        if (m_PanelDic.ContainsKey(type))
        {
            m_PanelDic[type].m_Script?.OnClose();
            m_UiList.Remove(type); 
            UnityEngine.Object.Destroy(m_PanelDic[type].m_PanelObject);
            this.ClearPanel(type);
        }
    }
    //关闭界面
    public void ClosePanel(Type type)
    {
        // Closing only removes the type from m_UiList and calls OnClose; the object and its cache
        // entry stay, so OpenPanel reuses them.
        if (m_PanelDic.ContainsKey(type))
        {
            // 移除显示列表记录
            m_UiList.Remove(type);
            m_PanelDic[type].m_Script?.OnClose();
        }
    }
    //关闭界面
    public void ClosePanel<T>()
    {
        var type = typeof(T);
        if (m_PanelDic.ContainsKey(type))
        {
            // 移除显示列表记录
            m_UiList.Remove(type);
            m_PanelDic[type].m_Script?.OnClose();
        }
    }

    //根据界面类型获取界面脚本
    public T GetScript<T>() where T : UIPanelBase
    {
        var type = typeof(T);
        if (m_PanelDic.ContainsKey(type))
        {
            return m_PanelDic[type].m_Script as T;
        }
        // Logs an error and returns null when the panel was never loaded, so callers need that
        // panel to have been opened first.
        Debug.LogError("脚本为空");
        return null;
    }
    //判断界面是否存在
    public bool HasPanel<T>() where T : UIPanelBase
    {
        return m_PanelDic.ContainsKey(typeof(T));
    }

    //加载界面
    private GameObject LoadPanel(Type type,int layers,Transform parent,bool useAB = false)
    {
        GameObject go = null;
        if (m_PanelDic.ContainsKey(type))
        {
            go = m_PanelDic[type].m_PanelObject;
            // 不用设置父物体
        }
        else
        {
            if (useAB)
            {
                return null;
            }
            else
            {
                // 界面预制体
                go = Resources.Load<GameObject>(UIPrefabPath + type.ToString());
                // 实例化
                go = UnityEngine.Object.Instantiate(go, parent);
                // Each new panel gets an override-sorting Canvas whose order is layers, plus a
                // GraphicRaycaster so its controls receive clicks.
                var canvas = go.GetComponent<Canvas>();
                if (canvas == null)
                    canvas = go.AddComponent<Canvas>();
                canvas.overrideSorting = true;
                canvas.sortingOrder = layers;
                if (go.GetComponent<GraphicRaycaster>() == null)
                    go.AddComponent<GraphicRaycaster>();
            }
            // 拿到脚本挂载 设置到管理类里面
            m_PanelDic.Add(type, new UIPanel(type, go));
            // The prefab root must carry a component of the panel's type, or m_Script is null.
            m_PanelDic[type].m_Script = go.GetComponent(type) as UIPanelBase;
        }
        // Every load, cached or new, appends the type, and CheckList then removes the earlier
        // entry.
        m_UiList.Add(type);
        CheckList();
        return go;
    }
    //显示列表检测
    private void CheckList()
    {
        if (m_UiList.Count <= 0)
            return;
        // List.Remove deletes the first match, which is the earlier copy, so the newest entry
        // stays at the end. Because every add is checked, at most one earlier copy exists.
        var lastType = m_UiList[m_UiList.Count - 1];
        for (int i = 0; i < m_UiList.Count - 1; i++)
        {
            // 如果出现同名界面 则将前一个同名界面从列表中删除
            if (lastType == m_UiList[i])
            {
                m_UiList.Remove(lastType);
            }
        }
    }

    public void DestroyAllPanel()
    {
        if(m_PanelDic.Count <= 0)
        {
            return;
        }

        var keys = m_PanelDic.Keys;
        foreach (var key in keys)
        {
            // Destroys every cached object without calling OnClose. m_UiList is kept, so
            // RecoverLastNode would load the listed types again.
            UnityEngine.Object.Destroy(m_PanelDic[key].m_PanelObject);
        }
        this.m_PanelDic.Clear();
    }


    public void ClearPanel(Type type)
    {
        if (m_PanelDic == null) return;
        // Removes only the cache entry; the panel object itself is not destroyed here.
        if(m_PanelDic.ContainsKey(type))
        {
            m_PanelDic[type] = null;
            m_PanelDic.Remove(type);
        }
    }
    /// <summary>
    /// 切换场景时清除界面缓存字典
    /// </summary>
    public void ClearAll()
    {
        this.m_PanelDic.Clear();
    }

    /// <summary>
    /// UI随机提示面板
    /// </summary>
    public static class UITip
    {
        public static void PopTip(string content)
        {
            // Each tip is taken from GameObjectPool under TipNode, and UITipNode returns it there
            // when its tween ends.
            var go = SingletonBase<GameObjectPool>.Instance.Get(UIManager.UIPrefabPath + "UITip", SingletonBase<UIManager>.Instance.m_TipNode);
            var tipNode = go.GetComponent<UITipNode>();
            tipNode.Show(content);
        }
    }


}
