/*
 * Scene-bound singleton base: the first instance to wake keeps the static slot, and later
 * duplicates destroy their whole GameObject. Unlike PersistentSingleton, it is not kept across
 * scene loads.
 */
using UnityEngine;

public class ExpiringSingleton<T> : MonoBehaviour where T : Component
{
    private static T instance;
    public static T Instance
    {
        get
        {
            // Looks up a live object lazily, so Instance works before Awake; it returns null when
            // none exists.
            if (instance == null)
            {
                instance = FindObjectOfType<T>();
                if (instance == null)
                {
                    return null;
                }
            }
            return instance;
        }
    }
    public virtual void Awake()
    {
        if (instance == null || instance == this)
        {
            instance = this as T;
        }
        else
        {
            Destroy(gameObject);
        }
    }
}
