/*
 * Lets callbacks be set, added, run and cloned by EventType, passing each event's ToString name to
 * the CallBackInfo base. Clone copies only the names of EventType values into the new instance.
 */
using System;

namespace VELMENEX.DevKit
{
    /// <summary>
    /// A CallBackInfo keyed by the event's name.
    /// </summary>
    public class CallbackInfo : CallBackInfo
    {
        public void Set(EventType key, Action value)
        {
            Set(key.ToString(), value);
        }

        public void Add(EventType key, Action value)
        {
            Add(key.ToString(), value);
        }

        public void Run(EventType key)
        {
            Run(key.ToString());
        }

        public CallbackInfo Clone()
        {
            CallbackInfo clone = new CallbackInfo();
            foreach (EventType key in Enum.GetValues(typeof(EventType)))
            {
                clone.Set(key, Get(key.ToString()));
            }
            return clone;
        }
    }
}
