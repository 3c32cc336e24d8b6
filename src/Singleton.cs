/*
 * Lazily creates one shared T on first Instance access; DestroyInstance drops it so the next
 * access builds a fresh one, and IsValidate checks for it without creating it.
 */
using UnityEngine;
using System;
public class Singleton<T> where T : class, new()
{
    protected Singleton()
    {

    }

    private static T instance = null;
    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = Activator.CreateInstance<T>();
            }
            return instance;
        }
    }

    public static void DestroyInstance()
    {
        instance = null;
    }

    public static bool IsValidate()
    {
        return instance != null;
    }
}
