/*
 * Plain data record with a code, id, amount and message, marked serializable for Unity.
 */
using System;
using UnityEngine;

[Serializable]
public class FruitsSell
{
    [SerializeField]
    public int code;
    [SerializeField]
    public int id;
    [SerializeField]
    public int amount;
    [SerializeField]
    public string msg;

}
