/*
 * One item row. AddItem handles ids 1 to 5, and GetGift shows Name and ResIcon for each gift item.
 */
using System;
using UnityEngine;

/// <summary>
/// 道具配置 Config/ItemConfig
/// </summary>
[Serializable]
public class ItemConfig
{
    [SerializeField]
    public int Id;
    [SerializeField]
    public string Name;
    [SerializeField]
    public string ResIcon;
}
