/*
 * Hands out and takes back List<T> instances through one shared ObjectPool per element type, built
 * with a callback that empties a list with Clear.
 */
using System.Collections.Generic;
using UnityEngine.Events;
/// <summary>
/// List池
/// </summary>
public static class ListPool<T>
{
    private static readonly ObjectPool<List<T>> s_ListPool = new ObjectPool<List<T>>(null, l => l.Clear());

    public static List<T> Get()
    {
        return s_ListPool.Get();
    }

    public static void Release(List<T> toRelease)
    {
        s_ListPool.Release(toRelease);
    }
}
