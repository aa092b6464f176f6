/*
 * Singleton base that survives scene loads: the first instance to wake takes the static slot and
 * is kept by DontDestroyOnLoad, and any later duplicate destroys its own GameObject.
 */
using UnityEngine;

public class PersistentSingleton<T> : MonoBehaviour where T : Component
{
    private static T instance;
    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                // Looks one up lazily when the slot is empty; returns null if none exists.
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
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }
}
