/*
 * Serializable reply with a code, a message and a list of WithdrawalRecord entries in data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class WithdrawalCallBack
{
    [SerializeField]
    public int code;
    [SerializeField]
    public List<WithdrawalRecord> data;
    [SerializeField]
    public string msg;

}
