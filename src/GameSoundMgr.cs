/*
 * Plays the game's sounds from a single manager that persists across scenes. It is created on
 * first access from the "SoundMgr" prefab in Resources. Background music fades in and out through
 * iTween, and short effects play as one-shots on a second AudioSource at the shared volume.
 */
using UnityEngine;
using System.Collections;

public class GameSoundMgr : MonoBehaviour
{
    [Range(0f, 1f)]
    public float volume = 1f;

    public AudioClip music;
    public AudioSource bgMusic;
    public AudioSource audioSrc;
    public AudioClip btnClip;
    public AudioClip dieClip;
    public AudioClip endClip;
    public AudioClip jumpClip;

    public static GameSoundMgr instance;

    public static GameSoundMgr Instance
    {
        get {
            // The lazy path runs only while no instance is set; the loaded prefab must carry a
            // GameSoundMgr component.
            if (instance == null) {
				GameObject go = Instantiate (Resources.Load ("SoundMgr")) as GameObject;
                instance = go.GetComponent<GameSoundMgr> ();
				DontDestroyOnLoad (instance.gameObject);
			}
            return instance;
        }
    }

    public void PlayBGSound()
    {
        if (!bgMusic.isPlaying)
        {
            bgMusic.clip = music;
            // Playback starts silent, then fades up to volume over 0.5 s after a 0.2 s delay. The
            // isPlaying check stops a restart while music is already playing.
            bgMusic.volume = 0f;
            bgMusic.Play();
            iTween.AudioTo(bgMusic.gameObject, iTween.Hash("volume", volume, "time", 0.5f, "delay", 0.2f));
        }
    }

    public void StopBGSound()
    {
        iTween.AudioTo(bgMusic.gameObject, iTween.Hash("volume", 0, "time", 0.5f));
        StartCoroutine(stopBGSound());
    }

    IEnumerator stopBGSound()
    {
        // Stops just before the 0.5 s fade-out ends. The wait uses scaled time, so it does not
        // elapse while Time.timeScale is 0.
        yield return new WaitForSeconds(0.45f);
            bgMusic.Stop();
            bgMusic.clip = null;
    }
    void PlaySound(AudioClip clip)
    {
        audioSrc.PlayOneShot(clip, volume);
    }

    public void PlayBtnSound()
    {
        PlaySound(btnClip);
    }

    public void PlayDieSound()
    {
        PlaySound(dieClip);
    }

    public void PlayFinishSound()
    {
        PlaySound(endClip);
    }

    public void PlayJumpSound()
    {
        PlaySound(jumpClip);
    }
}
