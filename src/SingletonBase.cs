/*
 * Creates one T on the first Instance read and returns that same object every time after, without
 * any locking.
 */
using UnityEngine;

public class SingletonBase<T> where T : new()
{
    private static T instance;


    public static T Instance
    {
        get
        {
            if (instance == null)
                instance = new T();
            return instance;
        }
    }

    protected SingletonBase()
    {
    }
}
