// Stand-in for the iTween plug-in: AudioTo fades an AudioSource's volume in scaled time.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    AudioSource source;
    float from, to, time, delay, elapsed;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable();
        for (int i = 0; i < args.Length; i += 2)
        {
            table[args[i]] = args[i + 1];
        }
        return table;
    }

    /// <summary>
    /// Brings the target's AudioSource to args["volume"] over args["time"] after args["delay"],
    /// replacing an AudioTo still running on that object.
    /// </summary>
    public static void AudioTo(GameObject target, Hashtable args)
    {
        iTween tween = target.GetComponent<iTween>();
        if (tween == null)
        {
            tween = target.AddComponent<iTween>();
        }
        tween.source = target.GetComponent<AudioSource>();
        tween.from = tween.source.volume;
        tween.to = Convert.ToSingle(args["volume"]);
        tween.time = Convert.ToSingle(args["time"]);
        tween.delay = args.ContainsKey("delay") ? Convert.ToSingle(args["delay"]) : 0;
        tween.elapsed = 0;
        tween.enabled = true;
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        if (elapsed < delay)
        {
            return;
        }
        float t = time > 0 ? Mathf.Clamp01((elapsed - delay) / time) : 1;
        source.volume = Mathf.Lerp(from, to, t);
        if (t >= 1)
        {
            enabled = false;
        }
    }
}
