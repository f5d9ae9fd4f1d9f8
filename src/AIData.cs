/*
 * Holds one neighbour's saved state. The config constructor rolls a seed, a tree stage and four
 * water drops. It also copies the drops into m_StartDrops, so a drop that is later lowered shows
 * it was stolen from. The config itself is not saved, so after loading, SetConfig must link it
 * again, which also copies the config's board text into the interaction data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// AI邻居：每天随机一棵树、四个水滴和护盾，可被玩家偷水
/// </summary>
[Serializable]
public class AIData
{
    // 护盾概率（百分比）
    private const int ShieldPercent = 30;
    // 水滴大小（克）
    private const int DropMin = 20;
    private const int DropMax = 60;

    [SerializeField] private int m_Id;
    [SerializeField] private int m_CurrentSeedID;
    [SerializeField] private TreeState m_CurrentTreeState;
    // 当前水滴（克）
    [SerializeField] private List<int> m_WaterDrops;
    // 当天开始时的水滴，少于它说明被偷过
    [SerializeField] private List<int> m_StartDrops;
    [SerializeField] private PlayerData.InteractionData m_InteractionData;

    [NonSerialized] private AIUserConfig m_Config;

    public int Id => m_Id;
    public AIUserConfig AIUserConfig => m_Config;
    public string PlayerName => m_Config != null ? m_Config.Name : "";
    public int CurrentSeedID => m_CurrentSeedID;
    public TreeState CurrentTreeState => m_CurrentTreeState;
    public List<int> GetWaterDropData => m_WaterDrops;
    public PlayerData.InteractionData GetInteractionData => m_InteractionData;

    public AIData()
    {
    }

    /// <summary>
    /// 按配置随机生成一个邻居
    /// </summary>
    public AIData(AIUserConfig config)
    {
        m_Id = config.Id;
        // Integer Random.Range excludes its maximum, so the seed is 1 or 2.
        m_CurrentSeedID = UnityEngine.Random.Range(1, 3);
        // Adding 1 makes PlantHavest reachable, so every enum value from PlantSprout through
        // PlantHavest can come up.
        m_CurrentTreeState = (TreeState)UnityEngine.Random.Range((int)TreeState.PlantSprout, (int)TreeState.PlantHavest + 1);
        m_WaterDrops = new List<int>();
        // Each slot gets 20 to 60 grams inclusive; DropMax + 1 is needed because the maximum is
        // exclusive.
        for (int i = 0; i < PlayerData.WaterDropSlotCount; i++)
            m_WaterDrops.Add(UnityEngine.Random.Range(DropMin, DropMax + 1));
        // This is a separate list, so lowering a current drop leaves the start value to compare
        // against.
        m_StartDrops = new List<int>(m_WaterDrops);
        m_InteractionData = new PlayerData.InteractionData();
        // Range(0, 100) yields 0 to 99, so the 30 values from 0 to 29 turn the shield on.
        m_InteractionData.ShieldActiveState = UnityEngine.Random.Range(0, 100) < ShieldPercent;
        SetConfig(config);
    }

    /// <summary>
    /// 读档后关联配置
    /// </summary>
    public void SetConfig(AIUserConfig config)
    {
        m_Config = config;
        // m_InteractionData must already exist, either from the constructor above or from loading.
        m_InteractionData.BoardContent = config.BoardContent;
    }

    /// <summary>
    /// 水滴是否已被偷过
    /// </summary>
    public bool IsWaterBeSteal(int index)
    {
        // Both lists use the same slot index, so index must be below the slot count.
        return m_WaterDrops[index] < m_StartDrops[index];
    }
}
