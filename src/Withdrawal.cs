/*
 * Serializable reply carrying a code, a message and a refresh flag.
 */
using System;
using UnityEngine;

[Serializable]
public class Withdrawal
{
    [SerializeField]
    public int code;
    [SerializeField]
    public string msg;
    [SerializeField]
    public bool refresh;
}
