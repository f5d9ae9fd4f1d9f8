/*
 * Generic MonoBehaviour singleton: the first instance to run Awake becomes Instance, and later
 * ones leave it unchanged and are not destroyed. Instance stays null until then.
 */
using UnityEngine;

public class TSingleton<T> : MonoBehaviour where T : TSingleton<T>
{
    private static T s_instance;
    public static T Instance { get; private set; }

    public virtual void Awake()
    {
        if (s_instance == null)
        {
            s_instance = this as T;
            Instance = s_instance;
        }
    }

    public static T getSingleton()
    {
        return s_instance;
    }
}
