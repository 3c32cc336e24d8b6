/*
 * Lazily creates one GameObject named TJDK, kept across scene loads, to hold SDK components.
 * GetComponentsWithInit returns the T components on it and its active children.
 */
using UnityEngine;

namespace VELMENEX.DevKit
{
    public static class TJDK
    {
        static GameObject go;

        /// <summary>
        /// The kept-alive object that holds the SDK's components.
        /// </summary>
        public static GameObject GO
        {
            get
            {
                if (go == null)
                {
                    go = new GameObject("TJDK");
                    Object.DontDestroyOnLoad(go);
                }
                return go;
            }
        }

        public static T[] GetComponentsWithInit<T>() where T : Component
        {
            return GO.GetComponentsInChildren<T>();
        }
    }
}
