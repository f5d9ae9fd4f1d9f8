/*
 * Game-wide numbers read from the row with Id 0: the steal percentage, the new player's starting
 * water, and the daily quotas that InteractionData.ResetDaily copies into the counters.
 */
using System;
using UnityEngine;

/// <summary>
/// 杂项配置 Config/MixedTypeConfig，只用第0行
/// </summary>
[Serializable]
public class MixedTypeConfig
{
    [SerializeField]
    public int Id;
    // 偷水比例（百分比）
    [SerializeField]
    public int UserSneak;
    // 新玩家初始水滴（克）
    [SerializeField]
    public int InitWater;
    // 每日次数
    [SerializeField]
    public int DailyGiftCount;
    [SerializeField]
    public int WateringADCount;
    [SerializeField]
    public int GoldenAppleADCount;
    [SerializeField]
    public int StealCount;
    [SerializeField]
    public int TurntableCount;
}
