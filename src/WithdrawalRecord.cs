/*
 * Serializable withdrawal record with id, date and amount as text, a numeric status, a message and
 * extra info.
 */
using System;
using UnityEngine;

[Serializable]
public class WithdrawalRecord
{
    [SerializeField]
    public int id;
    [SerializeField]
    public string date;
    [SerializeField]
    public string amount;
    [SerializeField]
    public int status;
    [SerializeField]
    public string msg;
    [SerializeField]
    public string info;

}
