/*
 * Runs the timed game events. Init checks the calendar day at once and, on its first call only,
 * starts three repeating countdowns: the day check, drop forming and neighbour stealing. A new day
 * is found by comparing the date string from the SDK clock with the saved LastRefreshDay. In the
 * water-drop slots, 0 marks an empty slot: CreateWaterDrop fills empty slots and AISteal shrinks
 * drops of at least StealDropMin.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 定时刷新：每日次数与邻居（跨天时）、树上形成水滴、邻居来偷水
/// The day comes from the SDK's clock; the other timers run on TimeCenter in game time.
/// </summary>
public class TimeToRefreshManager : SingletonBase<TimeToRefreshManager>
{
    // 检查是否跨天的间隔（秒）
    public const float DayCheckInterval = 10f;
    // 形成一个水滴的间隔（秒）
    public const float WaterDropInterval = 30f;
    // 邻居偷水的间隔（秒）
    public const float AIStealInterval = 60f;
    // 形成的水滴大小（克）
    public const int WaterDropMin = 10;
    public const int WaterDropMax = 30;
    // 少于这么多克的水滴不会被偷
    public const int StealDropMin = 5;

    /// <summary>
    /// Set on the first Init so that later Init calls don't start a second set of countdowns.
    /// </summary>
    private bool m_Started;

    public void Init()
    {
        CheckNewDay();
        // The day check still runs on every Init call; only the countdown start is guarded.
        if (m_Started)
            return;
        m_Started = true;
        this.CountDown(DayCheckInterval, CheckNewDay, int.MaxValue);
        this.CountDown(WaterDropInterval, CreateWaterDrop, int.MaxValue);
        this.CountDown(AIStealInterval, AISteal, int.MaxValue);
    }

    /// <summary>
    /// 新的一天：补满每日次数，重新生成邻居
    /// </summary>
    private void CheckNewDay()
    {
        DataManager dataManager = SingletonBase<DataManager>.Instance;
        long now = TSingleton<GartaLioCallback>.Instance.currentTime();
        // Compared by string equality, so any different date, earlier or later, counts as a new
        // day.
        string today = Utils.UnixTimestampToDateTime(now).ToString("yyyy-MM-dd");
        if (today == dataManager.PlayerData.LastRefreshDay)
            return;
        // The day is recorded before the resets, and SaveData then persists the day together with
        // the reset counts and the new neighbour data.
        dataManager.PlayerData.LastRefreshDay = today;
        dataManager.PlayerData.GetInteractionData.ResetDaily(dataManager.GetConfig<MixedTypeConfig>(0));
        dataManager.RefreshAIData();
        dataManager.SaveData();
        // 启动时主界面还没打开，打开后再刷新
        if (SingletonBase<UIManager>.Instance.HasPanel<MainGamePanel>())
            ViewUpdate.AllUpdate();
    }

    /// <summary>
    /// 种着树时，在一个空位上形成水滴
    /// </summary>
    private void CreateWaterDrop()
    {
        PlayerData playerData = SingletonBase<DataManager>.Instance.PlayerData;
        // With no seed planted (ID 0), no drops form.
        if (playerData.CurrentSeedID == 0)
            return;
        List<int> empty = new List<int>();
        for (int i = 0; i < playerData.GetWaterDropData.Count; i++)
        {
            if (playerData.GetWaterDropData[i] == 0)
                empty.Add(i);
        }
        // When every slot already holds a drop, nothing forms until one is emptied.
        if (empty.Count == 0)
            return;
        int index = empty[Random.Range(0, empty.Count)];
        // Random.Range with ints excludes its upper bound, so the + 1 makes 30 g possible; sizes
        // run from 10 to 30 g.
        playerData.SetWaterDrop(index, Random.Range(WaterDropMin, WaterDropMax + 1));
    }

    /// <summary>
    /// 随机一个邻居来偷一个水滴：护盾挡住并失效，否则记入动态
    /// </summary>
    private void AISteal()
    {
        DataManager dataManager = SingletonBase<DataManager>.Instance;
        PlayerData playerData = dataManager.PlayerData;
        if (dataManager.AIDataList.Count == 0)
            return;
        List<int> drops = new List<int>();
        for (int i = 0; i < playerData.GetWaterDropData.Count; i++)
        {
            // Empty slots (0) and drops under 5 g are never stolen.
            if (playerData.GetWaterDropData[i] >= StealDropMin)
                drops.Add(i);
        }
        if (drops.Count == 0)
            return;
        AIData thief = dataManager.AIDataList[Random.Range(0, dataManager.AIDataList.Count)];
        // The shield is used up only when a stealable drop exists, because the empty cases
        // returned above.
        if (playerData.GetInteractionData.ShieldActiveState)
        {
            playerData.BreakDefense();
            UIManager.UITip.PopTip(string.Format("防护罩挡住了{0}的偷水！", thief.PlayerName));
            return;
        }
        int index = drops[Random.Range(0, drops.Count)];
        int size = playerData.GetWaterDropData[index];
        // 与玩家偷邻居相同的比例
        float rate = dataManager.GetConfig<MixedTypeConfig>(0).UserSneak / 100f;
        // Truncation favours the thief. With UserSneak 25 and a 20 g drop, 15 g is left and 5 g is
        // stolen. With UserSneak 50 and a 7 g drop, 3.5 becomes 3 left and 4 stolen.
        int left = (int)((1 - rate) * size);
        // A remainder of 0 frees the slot for CreateWaterDrop. A remainder under 5 g can't be
        // stolen again.
        playerData.SetWaterDrop(index, left);
        playerData.AddTreeDynamic(thief.Id, thief.PlayerName, size - left);
        UIManager.UITip.PopTip(string.Format("{0}偷走了你{1}g水滴！", thief.PlayerName, size - left));
        SingletonBase<RedDotManager>.Instance.NotifyAll(RedDotType.StealDynamic);
    }
}
