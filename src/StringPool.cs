/*
 * Reuses StringBuilder objects from one ObjectPool for concatenation and formatting. Concat and
 * Format take a builder, write into it, copy the text out with ToString and release the builder
 * before returning. The returned string is therefore unaffected when the builder is reused later.
 * MaxCount only triggers an error log once the pool's countAll reaches it; it never stops a
 * builder from being handed out or returned.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.Events;
/// <summary>
/// 字符池
/// </summary>
public static class StringPool
{
    /// <summary>
    /// 缓冲池最大数量
    /// </summary>
    private static int MaxCount = 100;
    private static readonly ObjectPool<StringBuilder> Pool = new ObjectPool<StringBuilder>(Clear, null);
    /// <summary>
    /// 清空字符串
    /// </summary>
    private static void Clear(StringBuilder s)
    {
        // Reaching MaxCount (100) only logs; the builder is still cleared and used.
        if (Pool.countAll >= MaxCount)
        {
            Debug.LogError("Pool count reach to MaxCount.");
        }
        // Remove(0, Length) empties the builder while keeping its allocated capacity for the next
        // user.
        s.Remove(0, s.Length);
    }
    /// <summary>
    /// 获取字符串
    /// </summary>
    public static StringBuilder GetStringBuilder()
    {
        return Pool.Get();
    }
    /// <summary>
    /// 释放字符串
    /// </summary>
    public static void Release(StringBuilder toRelease)
    {
        if (Pool.countAll >= MaxCount)
        {
            Debug.LogError("Pool count reach to MaxCount.");
        }
        Pool.Release(toRelease);
    }
    /// <summary>
    /// 拼接字符串
    /// </summary>
    public static string Concat(string s1, string s2)
    {
        // Example: Concat("Lv", "5") appends both parts to a pooled builder and returns "Lv5".
        StringBuilder sb = Pool.Get();
        sb.Append(s1);
        sb.Append(s2);
        string ret = sb.ToString();
        Release(sb);
        return ret;
    }
    /// <summary>
    /// 拼接字符串
    /// </summary>
    public static string Concat(string s1, string s2, string s3)
    {
        StringBuilder sb = Pool.Get();
        sb.Append(s1);
        sb.Append(s2);
        sb.Append(s3);
        string ret = sb.ToString();
        Release(sb);
        return ret;
    }
    /// <summary>
    /// 格式化字符串
    /// </summary>
    /// <param name="src">原始字符串</param>
    public static string Format(string src, params object[] args)
    {
        StringBuilder sb = Pool.Get();
        // Empties the builder before AppendFormat so that no text left by an earlier user ends up
        // in the result.
        sb.Remove(0, sb.Length);
        sb.AppendFormat(src, args);
        string ret = sb.ToString();
        Release(sb);
        return ret;
    }
}
