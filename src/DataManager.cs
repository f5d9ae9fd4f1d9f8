/*
 * Init loads six config tables into dictionaries keyed by id, one per type. It then loads the
 * save, or starts a new player who gets the starting water. CheckData runs in either case, and
 * finally the AI neighbours are linked to their configs or generated again. GetConfig hands out
 * the stored dictionaries. SaveData writes the whole PlayerData, neighbour list included, as JSON
 * under persistentDataPath. GetGift adds a gift's items to the player and opens GetGoodsPanel with
 * one "name x count" label and one icon for each item.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// 数据管理器：配置表、玩家存档、AI邻居、礼包
/// Config tables are Resources/Config/<TypeName>.json as {"rows":[...]}.
/// </summary>
public class DataManager : SingletonBase<DataManager>
{
    private const string SaveFileName = "PlayerData.json";

    /// <summary>
    /// JsonUtility can't read a top-level array, so a table's rows are wrapped.
    /// </summary>
    [Serializable]
    private class ConfigTable<T>
    {
        /// <summary>
        /// The field must be named rows to match the key in the JSON files.
        /// </summary>
        public List<T> rows = new List<T>();
    }

    // 配置类型 -> Dictionary<int, 配置>
    private Dictionary<Type, object> m_ConfigDic = new Dictionary<Type, object>();
    private PlayerData m_PlayerData;
    private Dictionary<int, AIData> m_AIDataDic = new Dictionary<int, AIData>();

    public PlayerData PlayerData => m_PlayerData;
    /// <summary>
    /// Returns the stored dictionary itself, so any change to it is seen by every later lookup.
    /// </summary>
    public Dictionary<int, PlantConfig> PlantConfig => GetConfig<PlantConfig>();
    /// <summary>
    /// Reads through m_PlayerData, which is null until Init has run.
    /// </summary>
    public List<AIData> AIDataList => m_PlayerData.AIDataList;
    public Dictionary<int, AIData> AIDataDic => m_AIDataDic;

    private string SavePath => Path.Combine(Application.persistentDataPath, SaveFileName);

    /// <summary>
    /// Configs load first because the new-player branch reads MixedTypeConfig and InitAIData reads
    /// AIUserConfig.
    /// </summary>
    public void Init()
    {
        LoadConfig<PlantConfig>(c => c.Id);
        LoadConfig<LuckDrawConfig>(c => c.Id);
        LoadConfig<ItemConfig>(c => c.Id);
        LoadConfig<MixedTypeConfig>(c => c.Id);
        LoadConfig<AIUserConfig>(c => c.Id);
        LoadConfig<GiftConfig>(c => c.Id);

        m_PlayerData = LoadPlayerData();
        if (m_PlayerData == null)
        {
            // 新玩家
            m_PlayerData = new PlayerData();
            m_PlayerData.CheckData();
            // Needs a MixedTypeConfig row with Id 0. GetConfig returns null without one, and
            // reading InitWater then throws.
            m_PlayerData.AddWaterCoin(GetConfig<MixedTypeConfig>(0).InitWater);
        }
        else
        {
            // CheckData fills in any lists and objects that a loaded file lacks.
            m_PlayerData.CheckData();
        }
        InitAIData();
    }

    #region 配置
    private void LoadConfig<T>(Func<T, int> getId)
    {
        var dic = new Dictionary<int, T>();
        TextAsset text = Resources.Load<TextAsset>("Config/" + typeof(T).Name);
        // A missing file is logged and an empty table is still stored, so single lookups return
        // null.
        if (text == null)
        {
            Debug.LogError("配置表不存在：" + typeof(T).Name);
        }
        else
        {
            var table = JsonUtility.FromJson<ConfigTable<T>>(text.text);
            if (table != null && table.rows != null)
            {
                foreach (var row in table.rows)
                    dic[getId(row)] = row;
            }
        }
        m_ConfigDic[typeof(T)] = dic;
    }

    /// <summary>
    /// 获取整张配置表 ID -> 配置
    /// </summary>
    public Dictionary<int, T> GetConfig<T>()
    {
        object dic;
        if (m_ConfigDic.TryGetValue(typeof(T), out dic))
            return (Dictionary<int, T>)dic;
        // This empty dictionary is not stored, so each call for an unloaded type gets a new one.
        return new Dictionary<int, T>();
    }

    /// <summary>
    /// 获取一条配置，没有时为null
    /// </summary>
    public T GetConfig<T>(int id)
    {
        T config;
        // On a miss, TryGetValue leaves default(T), which is null for these config classes.
        GetConfig<T>().TryGetValue(id, out config);
        return config;
    }
    #endregion

    #region 存档
    private PlayerData LoadPlayerData()
    {
        string json = Utils.ReadFile(SavePath);
        // A missing or empty save makes Init start a new player.
        if (string.IsNullOrEmpty(json))
            return null;
        try
        {
            return JsonUtility.FromJson<PlayerData>(json);
        }
        catch (Exception e)
        {
            // A file that fails to parse is treated like no save, and the next SaveData overwrites
            // it.
            Debug.LogError("存档读取失败：" + e.Message);
            return null;
        }
    }

    public void SaveData()
    {
        // Nothing is written before Init has created the player data.
        if (m_PlayerData == null)
            return;
        Utils.CreateFile(SavePath, System.Text.Encoding.UTF8.GetBytes(JsonUtility.ToJson(m_PlayerData)));
    }
    #endregion

    #region AI邻居
    /// <summary>
    /// 读档的邻居关联配置；与配置对不上时重新生成
    /// </summary>
    private void InitAIData()
    {
        var configs = GetConfig<AIUserConfig>();
        var list = m_PlayerData.AIDataList;
        // A different count, a null entry or an id unknown to the config throws away every saved
        // neighbour. For example, three configs and two saved neighbours regenerate all three with
        // new drops and shields.
        bool valid = list.Count == configs.Count;
        for (int i = 0; valid && i < list.Count; i++)
        {
            valid = list[i] != null && configs.ContainsKey(list[i].Id);
        }
        if (!valid)
        {
            RefreshAIData();
            return;
        }
        m_AIDataDic.Clear();
        foreach (var ai in list)
        {
            // Relinks the config, which also resets the neighbour's board text from it.
            ai.SetConfig(configs[ai.Id]);
            m_AIDataDic[ai.Id] = ai;
        }
    }

    /// <summary>
    /// 重新生成所有邻居（新的一天）
    /// </summary>
    public void RefreshAIData()
    {
        var list = new List<AIData>();
        m_AIDataDic.Clear();
        foreach (var config in GetConfig<AIUserConfig>().Values)
        {
            var ai = new AIData(config);
            list.Add(ai);
            m_AIDataDic[ai.Id] = ai;
        }
        // Replaces the list in PlayerData, so the next SaveData stores the new neighbours.
        m_PlayerData.AIDataList = list;
    }
    #endregion

    /// <summary>
    /// 领取礼包：发放道具并在奖励界面逐个展示
    /// 1 每日礼包 2 每日礼包双倍 3 神秘宝箱 4 神秘宝箱双倍 5 转盘次数 6 浇水广告
    /// </summary>
    public void GetGift(int id)
    {
        GiftConfig gift = GetConfig<GiftConfig>(id);
        if (gift == null || gift.Items == null)
        {
            Debug.LogError("礼包不存在：" + id);
            return;
        }
        List<string> str = new List<string>();
        List<string> spr = new List<string>();
        for (int i = 0; i < gift.Items.Count; i++)
        {
            PlayerData.ItemData item = gift.Items[i];
            // Every gift item is added as ItemType.Other, so its Id goes through AddItem's item-id
            // switch.
            m_PlayerData.AddItem(item.Id, PlayerData.ItemType.Other, item.Count);
            ItemConfig config = GetConfig<ItemConfig>(item.Id);
            // An item with no ItemConfig shows an empty name and icon, for example "x3".
            str.Add(string.Format("{0}x{1}", config != null ? config.Name : "", item.Count));
            spr.Add(config != null ? config.ResIcon : "");
        }
        (SingletonBase<UIManager>.Instance.OpenPanel<GetGoodsPanel>(UILayer.TipLayer) as GetGoodsPanel).InitShowInfo(gift.Items.Count, str, spr);
    }
}
