using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 礼包配置 Config/GiftConfig
/// 1 每日礼包 2 每日礼包双倍 3 神秘宝箱 4 神秘宝箱双倍 5 转盘次数 6 浇水广告
/// </summary>
[Serializable]
public class GiftConfig
{
    [SerializeField]
    public int Id;
    [SerializeField]
    public string Name;
    [SerializeField]
    public List<PlayerData.ItemData> Items;
}
