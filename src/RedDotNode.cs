/*
 * Shows or hides one red-dot object for the listed red-dot types. On Awake it registers with
 * RedDotManager and applies the manager's current Check result, and OnDestroy unregisters it.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 红点节点，挂在按钮上
/// </summary>
public class RedDotNode : MonoBehaviour
{
    [SerializeField] private List<RedDotType> m_RedDotTypes;
    [SerializeField] private GameObject m_RedDot = null;

    private void Awake()
    {
        // A list left unassigned in the Inspector becomes empty, so RegisterRedDot and Check
        // receive a list rather than null.
        if (m_RedDotTypes == null)
            m_RedDotTypes = new List<RedDotType>();
        SingletonBase<RedDotManager>.Instance.RegisterRedDot(m_RedDotTypes, this);
        // 显示当前状态
        SetData(SingletonBase<RedDotManager>.Instance.Check(m_RedDotTypes));
    }

    private void OnDestroy()
    {
        SingletonBase<RedDotManager>.Instance.UnRegisterRedDot(this);
    }

    public List<RedDotType> GetRedDotTypes()
    {
        return m_RedDotTypes;
    }

    /// <summary>
    /// 显示/隐藏红点
    /// </summary>
    public void SetData(bool isShow)
    {
        if (m_RedDot != null)
            m_RedDot.SetActive(isShow);
    }
}
