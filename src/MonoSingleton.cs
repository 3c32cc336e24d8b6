/*
 * Generic component singleton. Instance finds an existing T in the scene or creates a persistent
 * GameObject for it. Awake lets the newest object replace an older one, and OnDestroy clears the
 * slot only when the owning object goes away.
 */
using UnityEngine;

public class MonoSingleton<T> : MonoBehaviour where T : Component
{
    private static T instance;

    protected void Awake()
    {
        // A second object destroys the first one's whole GameObject and takes over the slot.
        if (MonoSingleton<T>.instance != null && instance.gameObject != gameObject)
        {
            Destroy(instance.gameObject);
            MonoSingleton<T>.instance = GetComponent<T>();
        }
        else if (MonoSingleton<T>.instance == null)
        {
            MonoSingleton<T>.instance = GetComponent<T>();
        }
    }

    /// <summary>
    /// 销毁单例
    /// </summary>
    public static void DestroyInstance()
    {
        if (MonoSingleton<T>.instance != null)
        {
            Destroy(MonoSingleton<T>.instance.gameObject);
        }
        MonoSingleton<T>.instance = null;
    }

    public static T Instance
    {
        get
        {
            if (MonoSingleton<T>.instance == null)
            {
                MonoSingleton<T>.instance = (T)Object.FindObjectOfType(typeof(T));

                if (MonoSingleton<T>.instance == null)
                {
                    GameObject obj = new GameObject(typeof(T).Name);
                    // AddComponent runs the new component's Awake at once; for a T deriving from
                    // MonoSingleton<T>, that Awake stores the instance returned below.
                    obj.AddComponent<T>();
                    Object.DontDestroyOnLoad(obj);
                }
            }
            return MonoSingleton<T>.instance;
        }
    }

    public void Setup() { }
    public static bool IsValidate
    {
        get
        {
            return instance != null;
        }
    }

    public void OnDestroy()
    {
        if (instance != null && instance.gameObject == gameObject)
        {
            instance = null;
        }
    }
}
