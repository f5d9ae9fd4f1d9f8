using UnityEngine;

/// <summary>
/// 大转盘数据
/// Play picks a sector by weight before the wheel turns; the wheel stops on GetPlayID and the
/// reward panel gives the award.
/// </summary>
public class TurnTableDataManager : SingletonBase<TurnTableDataManager>
{
    // 本次抽中的扇区ID（1-6），0为没有待发的奖励
    private int m_PlayID;

    /// <summary>
    /// 还有转盘次数
    /// </summary>
    public bool CanPlay()
    {
        return SingletonBase<DataManager>.Instance.PlayerData.GetInteractionData.TurntableCount > 0;
    }

    /// <summary>
    /// 按权重抽一个扇区（次数在转盘停下后扣）
    /// </summary>
    public void Play()
    {
        var configs = SingletonBase<DataManager>.Instance.GetConfig<LuckDrawConfig>();
        int total = 0;
        foreach (var config in configs.Values)
            total += Mathf.Max(0, config.Weight);
        m_PlayID = 0;
        if (total <= 0)
            return;
        int random = Random.Range(0, total);
        foreach (var config in configs.Values)
        {
            random -= Mathf.Max(0, config.Weight);
            if (random < 0)
            {
                m_PlayID = config.Id;
                break;
            }
        }
    }

    /// <summary>
    /// 抽中的扇区ID 1-6
    /// </summary>
    public int GetPlayID()
    {
        return m_PlayID;
    }

    public LuckDrawConfig GetPlayConfig()
    {
        return SingletonBase<DataManager>.Instance.GetConfig<LuckDrawConfig>(m_PlayID);
    }

    /// <summary>
    /// 发放奖励，每次抽中只发一次
    /// </summary>
    public void GiveAward()
    {
        LuckDrawConfig config = GetPlayConfig();
        if (config == null)
            return;
        m_PlayID = 0;
        SingletonBase<DataManager>.Instance.PlayerData.AddItem(config.ItemId, PlayerData.ItemType.Other, config.Number);
        // 主界面的水滴、红点随之刷新
        ViewUpdate.AllUpdate();
    }
}
