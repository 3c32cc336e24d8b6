using UnityEngine;

namespace VELMENEX.DevKit
{
    public class KBI<T> : MonoBehaviour where T : KBI<T>
    {
        /// <summary>
        /// The T component on TJDK.GO, added there on first use.
        /// </summary>
        public static T instance
        {
            get
            {
                T component = TJDK.GO.GetComponent<T>();
                if (component == null)
                {
                    component = TJDK.GO.AddComponent<T>();
                }
                return component;
            }
        }
    }
}
