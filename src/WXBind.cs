/*
 * Serializable reply with a numeric code and a message string.
 */
using System;
using UnityEngine;

[Serializable]
public class WXBind
{
    [SerializeField]
    public int code;
    [SerializeField]
    public string msg;

}
