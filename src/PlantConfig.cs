/*
 * One seed row. PlayerData.Watering spends OneNum grams per watering and reaches the harvest stage
 * once MatureNum grams have been given.
 */
using System;
using UnityEngine;

/// <summary>
/// 种子配置 Config/PlantConfig
/// </summary>
[Serializable]
public class PlantConfig
{
    [SerializeField]
    public int Id;
    [SerializeField]
    public string Name;
    [SerializeField]
    public string ResPicture;
    // 种植价格（红包币）；水果商店打开时被SDK售价覆盖
    [SerializeField]
    public int PriceMin;
    // 每次收获的果实数量范围
    [SerializeField]
    public int DropMin;
    [SerializeField]
    public int DropMax;
    // 每次浇水消耗的水滴（克）
    [SerializeField]
    public int OneNum;
    // 成熟所需的浇水总量（克）
    [SerializeField]
    public int MatureNum;
}
