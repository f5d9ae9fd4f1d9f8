using System;
using UnityEngine;

/// <summary>
/// Field names must match the JSON keys for JsonUtility to parse them.
/// </summary>
[Serializable]
public class QuotaEnvelopesCallBack
{
    [SerializeField]
    public int addAmount;
    [SerializeField]
    public int userAmount;

}
