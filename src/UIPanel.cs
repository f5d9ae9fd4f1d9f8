using System;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// UI数据类
/// </summary>
[Serializable]
public class UIPanel
{
    /// <summary>
    /// UI类型
    /// </summary>
    public UIType m_UiType;

    /// <summary>
    /// UI预设体对象
    /// </summary>
    public GameObject m_PanelObject;

    /// <summary>
    /// UIPanelBase脚本对象
    /// </summary>
    public UIPanelBase m_Script;

    /// <summary>
    /// Unity does not serialize System.Type, so this is set only through the constructor.
    /// </summary>
    public Type m_Type;

    public UIPanel(Type type, GameObject panelObject)
    {
        m_Type = type;
        m_PanelObject = panelObject;
    }
}
