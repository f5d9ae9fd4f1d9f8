/*
 * Red dots are kept in two tables: Initialize fills one with a condition delegate per RedDotType,
 * and the other lists the UI nodes registered under each type. A node registers under several
 * types at once. NotifyAll for one type walks the nodes listed under it and re-evaluates every
 * type each node holds, so a node is shown when any of its conditions holds. Until Initialize
 * runs, every Check returns false, because an unknown type has no condition.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 红点管理者
/// </summary>
public class RedDotManager : SingletonBase<RedDotManager>
{
    #region 红点条件
    /// <summary>
    /// Matches the signature of the RedDotCondition methods, so they convert to it as method groups
    /// in Initialize.
    /// </summary>
    public delegate bool RedDotAction(object[] objects);
    /// <summary>
    /// 红点条件
    /// </summary>
    private Dictionary<RedDotType, RedDotAction> RedDotConditionDict = new Dictionary<RedDotType, RedDotAction>();
    #endregion

    #region 红点对象列表
    /// <summary>
    /// 红点对象列表
    /// </summary>
    private Dictionary<RedDotType, List<RedDotNode>> RedDotObjDict = new Dictionary<RedDotType, List<RedDotNode>>();
    #endregion

    #region 对外接口

    /// <summary>
    /// 初始化
    /// </summary>
    public void Initialize()
    {
        // Clearing first lets Initialize run again without Dictionary.Add throwing on duplicate
        // keys. A type registered without a condition always reports false.
        RedDotConditionDict.Clear();
        RedDotConditionDict.Add(RedDotType.StealWatering, RedDotCondition.StealWatering);
        RedDotConditionDict.Add(RedDotType.StealDynamic, RedDotCondition.StealDynamic);
        RedDotConditionDict.Add(RedDotType.HaveFruit, RedDotCondition.HaveFruit);
        RedDotConditionDict.Add(RedDotType.CountBox, RedDotCondition.CountBox);
        RedDotConditionDict.Add(RedDotType.DaliyGift, RedDotCondition.DaliyGift);
        RedDotConditionDict.Add(RedDotType.BigTurnTable, RedDotCondition.BigTurnTable);
    }

    /// <summary>
    /// 注册需要显示红点的对象
    /// </summary>
    public void RegisterRedDot(List<RedDotType> redDotTypes, RedDotNode item)
    {
        // The node is added under each listed type. Nothing checks for earlier entries, so
        // registering the same node twice lists it twice.
        for (int i = 0; i < redDotTypes.Count; i++)
        {
            RegisterRedDot(redDotTypes[i], item);
        }
    }
    /// <summary>
    /// 取消监听
    /// </summary>
    /// <param name="item"></param>
    public void UnRegisterRedDot( RedDotNode item)
    {
        // Only the lists inside the dictionary change, not the dictionary itself, so this loop can
        // remove while it iterates. List.Remove deletes only the first match, so a node listed
        // twice under one type stays listed once.
        foreach (var pair in RedDotObjDict)
        {
            var nodes = pair.Value;
            if(nodes.Contains(item))
            {
                nodes.Remove(item);
            }
        }
    }
    /// <summary>
    /// 检测条件
    /// </summary>
    /// <param name="redDotTypes">检测的条件</param>
    /// <param name="objs">默认为null，用于检测执行条件，无参数时内部自动填充null值</param>
    /// <returns></returns>
    public bool Check(List<RedDotType> redDotTypes, object[] objs = null)
    {
        // Any one true condition is enough, and the loop stops at the first one. An empty list
        // returns false.
        for (int i = 0; i < redDotTypes.Count; i++)
        {
            if (Check(redDotTypes[i], objs))
                return true;
        }
        return false;
    }
    /// <summary>
    /// 广播红点类型相关显示
    /// </summary>
    /// <param name="redDotType"></param>
    public void NotifyAll(RedDotType redDotType, object[] objs = null)
    {
        if (RedDotObjDict.ContainsKey(redDotType))
        {
            for (int i = 0; i < RedDotObjDict[redDotType].Count; i++)
            {
                RedDotNode item = RedDotObjDict[redDotType][i];
                // Null entries are skipped but stay in the list.
                if (item != null)
                {
                    var types = item.GetRedDotTypes();
                    // The node's whole type list is checked, not only redDotType. A node on
                    // StealWatering and HaveFruit stays lit by fruit even after the steal count
                    // drops to zero.
                    var result = Check(types, objs);
                    item.SetData(result);
                }
            }
        }
    }
    #endregion
    #region 私有方法
    /// <summary>
    /// 注册需要显示红点的对象
    /// </summary>
    private void RegisterRedDot(RedDotType redDotType, RedDotNode item)
    {
        // The first registration of a type creates its list, and later ones append to it.
        if (RedDotObjDict.ContainsKey(redDotType))
        {
            RedDotObjDict[redDotType].Add(item);
            return;
        }

        List<RedDotNode> list = new List<RedDotNode>();
        list.Add(item);
        RedDotObjDict.Add(redDotType, list);
    }
    /// <summary>
    /// 检查条件
    /// </summary>
    private bool Check(RedDotType redDotType, object[] objs)
    {
        // A type with no entry or a null delegate counts as false. For example, a node registered
        // only for NewChat is never lit.
        if (RedDotConditionDict.ContainsKey(redDotType) && RedDotConditionDict[redDotType] != null)
            return RedDotConditionDict[redDotType](objs);
        else
        {
            return false;
        }

    }
    #endregion
}
