/*
 * Keeps the player's saved state and the rules that change it: planting and watering through
 * growth stages, fruit stock and selling, currencies, tree water drops, shields, and the records
 * of water stolen from the player. Stage changes are broadcast through EventCenter as
 * "Event_TreeSwitchState", and drop changes as "Event_RefreshWaterDrop". CheckData must run after
 * creation or loading, before anything else, because the other methods rely on the lists and
 * objects it creates. The dictionary of records by ID is a cache: it is built from the list on
 * first read and cleared whenever the list changes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// 玩家数据，存档为 persistentDataPath/PlayerData.json
/// Saved by JsonUtility's rules: fields and lists only. The lists are filled in by CheckData, not by
/// field initialisers, so a loaded file is not merged with defaults.
/// </summary>
[Serializable]
public class PlayerData
{
    #region 数据类型
    /// <summary>
    /// 道具/果实
    /// </summary>
    [Serializable]
    public class ItemData
    {
        [SerializeField]
        public int Id;
        [SerializeField]
        public int Count;

        public void Reduce(int count)
        {
            // The count stops at zero, so taking 5 from 3 leaves 0, not -2.
            Count = Mathf.Max(0, Count - count);
        }
    }

    public enum ItemType
    {
        // 果实，Id为种子ID
        Fruit,
        // 道具，Id为ItemConfig的ID
        Other,
    }

    /// <summary>
    /// 动态：某个邻居偷走了我的水滴
    /// </summary>
    [Serializable]
    public class TreeDynamic
    {
        [SerializeField]
        public int ID;
        // 邻居ID（AIUserConfig）
        [SerializeField]
        public int TargetID;
        [SerializeField]
        public string TargetName;
        // 偷走的水滴（克）
        [SerializeField]
        public int TargetStealSize;
    }

    /// <summary>
    /// 互动数据：每日次数、护盾、公告板（玩家与AI邻居共用）
    /// </summary>
    [Serializable]
    public class InteractionData
    {
        [SerializeField] private int m_StealCount;
        [SerializeField] private int m_DefenseCount;
        [SerializeField] private int m_TurntableCount;
        [SerializeField] private int m_DailyGiftCount;
        [SerializeField] private int m_WateringADCount;
        [SerializeField] private int m_GoldenAppleADCount;
        /// <summary>
        /// Shared by the player and the AI neighbours; OpenDefense sets it and BreakDefense clears
        /// it.
        /// </summary>
        [SerializeField] private bool m_ShieldActiveState;
        // 0 未卖过果实，1 第一次卖出，2 已引导
        [SerializeField] private int m_FirstSellFruit;
        [SerializeField] private string m_BoardContent;

        public int StealCount => m_StealCount;
        public int DefenseCount => m_DefenseCount;
        public int TurntableCount => m_TurntableCount;
        public int DailyGiftCount => m_DailyGiftCount;
        public int WateringADCount => m_WateringADCount;
        public int GoldenAppleADCount => m_GoldenAppleADCount;
        public bool ShieldActiveState { get { return m_ShieldActiveState; } set { m_ShieldActiveState = value; } }
        public int FirstSellFruit { get { return m_FirstSellFruit; } set { m_FirstSellFruit = value; } }
        public string BoardContent { get { return m_BoardContent; } set { m_BoardContent = value; } }

        public void AddStealCount(int count) { m_StealCount += count; }
        /// <summary>
        /// Takes exactly one and never goes below zero, unlike the other Reduce methods, which take
        /// a count.
        /// </summary>
        public void ReduceStealCount() { m_StealCount = Mathf.Max(0, m_StealCount - 1); }
        public void AddDefenseCount(int count) { m_DefenseCount += count; }
        public void ReduceDefenseCount(int count) { m_DefenseCount = Mathf.Max(0, m_DefenseCount - count); }
        public void AddTurntableCount(int count) { m_TurntableCount += count; }
        public void ReduceTurntableCount(int count) { m_TurntableCount = Mathf.Max(0, m_TurntableCount - count); }
        public void ReduceDailyGiftCount(int count) { m_DailyGiftCount = Mathf.Max(0, m_DailyGiftCount - count); }
        public void ReduceWateringADCount(int count) { m_WateringADCount = Mathf.Max(0, m_WateringADCount - count); }
        public void ReduceGoldenAppleADCount(int count) { m_GoldenAppleADCount = Mathf.Max(0, m_GoldenAppleADCount - count); }

        /// <summary>
        /// 新的一天：每日次数设为当天的额度
        /// </summary>
        public void ResetDaily(MixedTypeConfig config)
        {
            // The counters are set, not added to, so anything left from the day before is lost.
            // The shield count is not touched.
            m_DailyGiftCount = config.DailyGiftCount;
            m_WateringADCount = config.WateringADCount;
            m_GoldenAppleADCount = config.GoldenAppleADCount;
            m_StealCount = config.StealCount;
            m_TurntableCount = config.TurntableCount;
        }
    }
    #endregion

    // 道具ID（ItemConfig）
    private const int ItemWater = 1;
    /// <summary>
    /// These ids are the ItemConfig ids that AddItem's switch recognises.
    /// </summary>
    private const int ItemShield = 2;
    private const int ItemSteal = 3;
    private const int ItemTurntable = 4;
    private const int ItemGoldenApple = 5;
    // 树上的水滴位置数
    public const int WaterDropSlotCount = 4;
    // 开启神秘宝箱需要的浇水次数
    public const int BoxWateringCount = 10;

    private const string TreeSwitchEvent = "Event_TreeSwitchState";
    private const string WaterDropEvent = "Event_RefreshWaterDrop";

    [SerializeField] private int m_CurrentSeedID;
    [SerializeField] private TreeState m_CurrentTreeState;
    // 当前树已浇的水（克）
    [SerializeField] private int m_Growth;
    [SerializeField] private int m_WaterCoin;
    [SerializeField] private int m_RedPacketCoin;
    [SerializeField] private int m_CardStock;
    // 距上次开宝箱的浇水次数
    [SerializeField] private int m_WateringCount;
    // 累计收获的金苹果
    public int m_AllGoldenApple;
    // 金苹果种子
    [SerializeField] private ItemData m_GoldenApple;
    // 果实库存，Id为种子ID
    [SerializeField] private List<ItemData> m_Fruits;
    // 树上的水滴（克），0为没有
    [SerializeField] private List<int> m_WaterDrops;
    [SerializeField] private InteractionData m_InteractionData;
    // 动态，新的在前
    [SerializeField] private List<TreeDynamic> m_TreeDynamics;
    [SerializeField] private int m_LastDynamicID;
    // 上次每日刷新的日期 yyyy-MM-dd
    [SerializeField] private string m_LastRefreshDay;
    // AI邻居
    [SerializeField] private List<AIData> m_AIDataList;

    /// <summary>
    /// Not saved; null means it will be rebuilt from m_TreeDynamics on the next read.
    /// </summary>
    [NonSerialized] private Dictionary<int, TreeDynamic> m_TreeDynamicDic;

    public int CurrentSeedID => m_CurrentSeedID;
    public TreeState CurrentTreeState => m_CurrentTreeState;
    public int WaterCoin => m_WaterCoin;
    public int RedPacketCoin => m_RedPacketCoin;
    public int CardStock => m_CardStock;
    public int WateringCount => m_WateringCount;
    public ItemData GoldenApple => m_GoldenApple;
    public InteractionData GetInteractionData => m_InteractionData;
    public List<int> GetWaterDropData => m_WaterDrops;
    public string LastRefreshDay { get { return m_LastRefreshDay; } set { m_LastRefreshDay = value; } }
    public List<AIData> AIDataList { get { return m_AIDataList; } set { m_AIDataList = value; } }

    /// <summary>
    /// 动态 ID -> 数据，新的在前
    /// </summary>
    public Dictionary<int, TreeDynamic> GetTreeDynamicData
    {
        get
        {
            // Rebuilt on the first read after CheckData or after any change to the list. If two
            // records share an ID, the later one in the list is kept.
            if (m_TreeDynamicDic == null)
            {
                m_TreeDynamicDic = new Dictionary<int, TreeDynamic>();
                foreach (var item in m_TreeDynamics)
                    m_TreeDynamicDic[item.ID] = item;
            }
            return m_TreeDynamicDic;
        }
    }

    /// <summary>
    /// 补全数据（新建或读档后调用）
    /// </summary>
    public void CheckData()
    {
        if (m_GoldenApple == null)
            m_GoldenApple = new ItemData() { Id = ItemGoldenApple };
        if (m_Fruits == null)
            m_Fruits = new List<ItemData>();
        if (m_WaterDrops == null)
            m_WaterDrops = new List<int>();
        // Pads the list to four slots with empty drops; a longer saved list is kept as it is.
        while (m_WaterDrops.Count < WaterDropSlotCount)
            m_WaterDrops.Add(0);
        if (m_InteractionData == null)
            m_InteractionData = new InteractionData();
        // An empty board is given a default greeting.
        if (string.IsNullOrEmpty(m_InteractionData.BoardContent))
            m_InteractionData.BoardContent = "欢迎来到我的果园，记得常来浇水哦！";
        if (m_TreeDynamics == null)
            m_TreeDynamics = new List<TreeDynamic>();
        if (m_AIDataList == null)
            m_AIDataList = new List<AIData>();
        if (m_LastRefreshDay == null)
            m_LastRefreshDay = "";
        // Clearing the cache makes the next read rebuild it from the list that was just loaded.
        m_TreeDynamicDic = null;
    }

    #region 种植
    /// <summary>
    /// Looked up again on each read. It is null for the empty plot (seed 0) unless some config row
    /// has Id 0.
    /// </summary>
    private PlantConfig CurrentConfig => SingletonBase<DataManager>.Instance.GetConfig<PlantConfig>(m_CurrentSeedID);

    /// <summary>
    /// 种下一棵树，从嫩芽开始
    /// </summary>
    public void Plant(int seedID)
    {
        // An unknown seed id is ignored and the plot stays as it was.
        if (SingletonBase<DataManager>.Instance.GetConfig<PlantConfig>(seedID) == null)
            return;
        m_CurrentSeedID = seedID;
        m_Growth = 0;
        m_CurrentTreeState = TreeState.PlantSprout;
        // 种子可能变了，总是广播
        SingletonBase<EventCenter>.Instance.BroadCastEvent<TreeState>(TreeSwitchEvent, m_CurrentTreeState);
    }

    /// <summary>
    /// 有树、未成熟、水够一次
    /// </summary>
    public bool CanWatering()
    {
        // A seed id of 0 means an empty plot.
        if (m_CurrentSeedID == 0 || m_CurrentTreeState == TreeState.PlantHavest)
            return false;
        PlantConfig config = CurrentConfig;
        return config != null && m_WaterCoin >= config.OneNum;
    }

    /// <summary>
    /// 浇水一次：扣OneNum克水，宝箱计数+1，按浇水总量推进生长阶段
    /// </summary>
    public void Watering(UnityAction<bool> callback)
    {
        if (!CanWatering())
        {
            callback?.Invoke(false);
            return;
        }
        PlantConfig config = CurrentConfig;
        // The water is taken before growth, and the check above has already ensured there is
        // enough.
        m_WaterCoin -= config.OneNum;
        m_WateringCount++;
        m_Growth = Mathf.Min(m_Growth + config.OneNum, config.MatureNum);
        // 嫩芽到可收获共5步，浇满MatureNum才可收获
        int step = config.MatureNum <= 0 ? 5 : m_Growth * 5 / config.MatureNum;
        // SetTreeState broadcasts only when the stage changes, so a watering that stays within a
        // stage sends no event.
        SetTreeState(TreeState.PlantSprout + Mathf.Min(step, 5));
        callback?.Invoke(true);
    }

    /// <summary>
    /// 成长进度 0-100
    /// </summary>
    public float CalculateProgress()
    {
        PlantConfig config = CurrentConfig;
        if (m_CurrentSeedID == 0 || config == null)
            return 0;
        // A MatureNum of 0 or less counts as fully grown.
        if (config.MatureNum <= 0 || m_CurrentTreeState == TreeState.PlantHavest)
            return 100;
        // For example, 45 grams of a MatureNum of 60 gives 75.
        return Mathf.Clamp(m_Growth * 100f / config.MatureNum, 0, 100);
    }

    /// <summary>
    /// 收获：果实存入当前种子的库存，地块清空
    /// </summary>
    public void ReceivingFruit(int count)
    {
        if (m_CurrentSeedID == 0)
            return;
        // The count is added without limit to the stock of the current seed.
        GetFruit(m_CurrentSeedID).Count += count;
        // Seed 0 empties the plot, so CanWatering is false until the next Plant.
        m_CurrentSeedID = 0;
        m_Growth = 0;
        SetTreeState(TreeState.PlantEmpty);
    }

    private void SetTreeState(TreeState state)
    {
        // Setting the same stage again broadcasts nothing; Plant calls BroadCastEvent directly so
        // that its event is never skipped.
        if (state == m_CurrentTreeState)
            return;
        m_CurrentTreeState = state;
        SingletonBase<EventCenter>.Instance.BroadCastEvent<TreeState>(TreeSwitchEvent, state);
    }
    #endregion

    #region 果实
    private ItemData GetFruit(int id)
    {
        // A linear search. GetFruit adds an empty entry on first use, while GetFruitCount only
        // reads.
        ItemData fruit = m_Fruits.Find(f => f.Id == id);
        if (fruit == null)
        {
            fruit = new ItemData() { Id = id };
            m_Fruits.Add(fruit);
        }
        return fruit;
    }

    public int GetFruitCount(int id)
    {
        ItemData fruit = m_Fruits.Find(f => f.Id == id);
        return fruit == null ? 0 : fruit.Count;
    }

    /// <summary>
    /// 卖果实：通知SDK，按SDK售价加红包币
    /// </summary>
    public void SellFruit(int id, int count)
    {
        // The SDK is told the requested count before the local stock changes.
        TSingleton<GartaLioCallback>.Instance.sellFruit(id, count);
        GetFruit(id).Reduce(count);
        // The price comes from the SDK fruit shop. For example, a price of 5 for 3 fruits adds 15,
        // and with no shop data the price is 0.
        AddRedPacketCoin(GetSellPrice(id) * count);
        // Moves only from 0 to 1; later values are set through the FirstSellFruit property.
        if (m_InteractionData.FirstSellFruit == 0)
            m_InteractionData.FirstSellFruit = 1;
    }

    private int GetSellPrice(int id)
    {
        FruitsShop shop = TSingleton<GartaLioCallback>.Instance.fruitsShop;
        if (shop == null || shop.flowerShopConfs == null)
            return 0;
        // The shop row's id is matched against the fruit id, which is the seed id.
        Fruits fruits = shop.flowerShopConfs.Find(f => f.id == id);
        return fruits == null ? 0 : fruits.sellPrice;
    }
    #endregion

    #region 道具与货币
    /// <summary>
    /// 获得道具：水滴、护盾、偷水次数、转盘次数、金苹果种子；或果实
    /// </summary>
    public void AddItem(int id, ItemType type, int count)
    {
        // For fruit the id is a seed id; otherwise it is an item id.
        if (type == ItemType.Fruit)
        {
            GetFruit(id).Count += count;
            return;
        }
        switch (id)
        {
            case ItemWater: AddWaterCoin(count); break;
            case ItemShield: m_InteractionData.AddDefenseCount(count); break;
            case ItemSteal: m_InteractionData.AddStealCount(count); break;
            case ItemTurntable: m_InteractionData.AddTurntableCount(count); break;
            case ItemGoldenApple: m_GoldenApple.Count += count; break;
            // An unknown item id is logged and nothing is added.
            default: Debug.LogError("未知道具：" + id); break;
        }
    }

    public void AddWaterCoin(int count)
    {
        // A negative count spends water, and the total stops at zero.
        m_WaterCoin = Mathf.Max(0, m_WaterCoin + count);
    }

    public void AddRedPacketCoin(int count)
    {
        // No floor here, unlike ConsumeRedPacketCoin.
        m_RedPacketCoin += count;
    }

    public void ConsumeRedPacketCoin(int count)
    {
        m_RedPacketCoin = Mathf.Max(0, m_RedPacketCoin - count);
    }

    /// <summary>
    /// 启动时以SDK余额为准
    /// </summary>
    public void SdkInitRedPacketCoin(int amount)
    {
        // Replaces the local balance with the SDK amount instead of adding to it.
        m_RedPacketCoin = amount;
    }

    /// <summary>
    /// SDK余额变化同步
    /// </summary>
    public void SdkMakeRedPacketCoin(int amount)
    {
        // Also a replacement, so any local change since the last sync is overwritten.
        m_RedPacketCoin = amount;
    }

    public void SetCardStock(int count)
    {
        m_CardStock = count;
    }
    #endregion

    #region 水滴
    /// <summary>
    /// 收取树上的水滴
    /// </summary>
    public void GetWaterDrop(int index)
    {
        // An index outside the slots is ignored here, though SetWaterDrop itself does no bounds
        // check.
        if (index < 0 || index >= m_WaterDrops.Count)
            return;
        // The drop's grams go into the water total before the slot is emptied, and SetWaterDrop
        // then broadcasts the change.
        AddWaterCoin(m_WaterDrops[index]);
        SetWaterDrop(index, 0);
    }

    /// <summary>
    /// 设置一个水滴（形成或被偷）
    /// </summary>
    public void SetWaterDrop(int index, int size)
    {
        m_WaterDrops[index] = size;
        // The event carries the number of slots, not the changed index.
        SingletonBase<EventCenter>.Instance.BroadCastEvent<int>(WaterDropEvent, m_WaterDrops.Count);
    }
    #endregion

    #region 宝箱与护盾
    /// <summary>
    /// 开神秘宝箱，浇水计数重新开始
    /// </summary>
    public void GetTreasureBox()
    {
        // Resets only once ten waterings are reached; below that, calling it changes nothing.
        if (m_WateringCount >= BoxWateringCount)
            m_WateringCount = 0;
    }

    /// <summary>
    /// 开启护盾
    /// </summary>
    public void OpenDefense(UnityAction<bool> callback)
    {
        // Fails when there are no shields left or one is already active, so a shield is never
        // spent while another is still up.
        if (m_InteractionData.DefenseCount <= 0 || m_InteractionData.ShieldActiveState)
        {
            callback?.Invoke(false);
            return;
        }
        m_InteractionData.ReduceDefenseCount(1);
        m_InteractionData.ShieldActiveState = true;
        callback?.Invoke(true);
    }

    /// <summary>
    /// 护盾挡住一次偷水后失效
    /// </summary>
    public void BreakDefense()
    {
        m_InteractionData.ShieldActiveState = false;
        // Broadcasts the current stage so listeners redraw; SetTreeState would skip this because
        // the stage has not changed.
        SingletonBase<EventCenter>.Instance.BroadCastEvent<TreeState>(TreeSwitchEvent, m_CurrentTreeState);
    }
    #endregion

    #region 动态
    /// <summary>
    /// 记录一次被偷
    /// </summary>
    public void AddTreeDynamic(int targetID, string targetName, int stealSize)
    {
        TreeDynamic data = new TreeDynamic()
        {
            ID = ++m_LastDynamicID,
            TargetID = targetID,
            TargetName = targetName,
            TargetStealSize = stealSize,
        };
        // Inserting at the front keeps the newest record first.
        m_TreeDynamics.Insert(0, data);
        m_TreeDynamicDic = null;
    }

    public void RemoveTreeDynamic(int id)
    {
        m_TreeDynamics.RemoveAll(d => d.ID == id);
        // The cache is cleared so the next read leaves out the removed records.
        m_TreeDynamicDic = null;
    }
    #endregion
}
