/*
 * Serializable withdrawal options: NewWithdraw holds an account string and a list of
 * WithdrawConfigs, each with an id, a type, integer counts and a balance kept as text.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
[Serializable]
public class NewWithdraw
{
    [SerializeField]
    public string fjAccount;
    [SerializeField]
    public List<WithdrawConfigs> withdrawConfigs;

}
[Serializable]
public class WithdrawConfigs
{
    [SerializeField]
    public string balance;
    [SerializeField]
    public int fjBeans;
    [SerializeField]
    public int id;
    [SerializeField]
    public int redBeans;
    [SerializeField]
    public int residue;
    [SerializeField]
    public int type;

}
