/*
 * Serializable holder for a single message string, msg.
 */
using System;
using UnityEngine;
[Serializable]
public class Toast
{
    [SerializeField]
    public string msg;

}
