/*
 * One fruit shop row: PlayerData.GetSellPrice matches id against the fruit's seed id and
 * multiplies sellPrice by the number of fruits sold.
 */
using System;
using UnityEngine;

/// <summary>
/// 水果商店配置（SDK下发）
/// </summary>
[Serializable]
public class Fruits
{
    [SerializeField]
    public int id;
    [SerializeField]
    public int sellPrice;

}
