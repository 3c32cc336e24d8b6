/*
 * Keeps one component, made on the first getInstance and kept across scene loads, that records the
 * default microphone into a looping one-second clip at 44100 Hz. Volume reads the most recent
 * samples from that clip on each call.
 */
using UnityEngine;

public class MicroPhoneInput : MonoBehaviour
{
    static MicroPhoneInput instance;
    AudioClip clip;
    float[] samples;

    public static MicroPhoneInput getInstance()
    {
        if (instance == null)
        {
            GameObject go = new GameObject("MicroPhoneInput");
            DontDestroyOnLoad(go);
            instance = go.AddComponent<MicroPhoneInput>();
        }
        return instance;
    }

    void Awake()
    {
        clip = Microphone.Start(null, true, 1, 44100);
        // 44100 / 20 = 2205 samples, the last twentieth of a second.
        samples = new float[clip.frequency / 20];
    }

    /// <summary>
    /// Loudest sample of the last 1/20 s, times 100: silence is 0 and full scale 100.
    /// </summary>
    public float Volume
    {
        get
        {
            clip.GetData(samples, Microphone.GetPosition(null) - samples.Length);
            float max = 0;
            foreach (float sample in samples)
            {
                max = Mathf.Max(max, Mathf.Abs(sample));
            }
            return max * 100;
        }
    }
}
