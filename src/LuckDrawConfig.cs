/*
 * One wheel sector: its prize is Number of item ItemId, shown with ResPicture. Weight sets how
 * likely it is drawn compared with the other rows.
 */
using System;
using UnityEngine;

/// <summary>
/// 大转盘配置 Config/LuckDrawConfig，Id 1-6 对应转盘的六个扇区
/// </summary>
[Serializable]
public class LuckDrawConfig
{
    [SerializeField]
    public int Id;
    [SerializeField]
    public string Name;
    // 奖励数量
    [SerializeField]
    public int Number;
    [SerializeField]
    public string ResPicture;
    // 奖励的道具ID（ItemConfig）
    [SerializeField]
    public int ItemId;
    // 抽中权重
    [SerializeField]
    public int Weight;
}
