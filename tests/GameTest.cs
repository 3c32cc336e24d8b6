/*
 * Every test class derives from GameTest, whose constructor rebuilds a clean world before each
 * test. It resets World, puts every static field of the game's assembly back to the values
 * captured once by Snapshot, drops the GameEvent singleton and turns paying off. It also sends
 * console output into a private log and registers the assets. The helpers then drive that world:
 * they find objects, tap them, advance time with Wait, read sprites, texts and alphas, and feed
 * the microphone a synthetic tone. Parallel test runs are disabled for the assembly because all
 * tests share these statics, the console and environment variables.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using NAudio.Wave;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from a fresh world: the engine, the game's static state, and PlayerPrefs in a new folder.
public abstract class GameTest
{
    /// <summary>
    /// Filled once, by the static initializer, before any constructor runs, so every test restores
    /// from the same baseline.
    /// </summary>
    static readonly List<KeyValuePair<FieldInfo, object>> statics = Snapshot();
    /// <summary>
    /// Collects everything written to Console after the constructor redirects it; Log and Count
    /// read it.
    /// </summary>
    readonly StringWriter log = new StringWriter();

    protected GameTest()
    {
        NewDataFolder();
        World.Reset();
        // Restoring runs after World.Reset, so it overwrites any static that the reset touched.
        foreach (KeyValuePair<FieldInfo, object> saved in statics)
        {
            Restore(saved.Key, saved.Value);
        }
        Singleton<GameEvent>.DestroyInstance();
        TJSDKBase.Instance.pays = false;
        Console.SetOut(log);
        GameAssets.Register();
    }

    static void NewDataFolder()
    {
        // Each call makes a new, empty temporary directory, so files such as saved prefs or the
        // share icon never carry over between tests.
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Directory.CreateTempSubdirectory().FullName);
    }

    static List<KeyValuePair<FieldInfo, object>> Snapshot()
    {
        // A data folder is set here too, so one exists while static values are first read below.
        NewDataFolder();
        List<KeyValuePair<FieldInfo, object>> saved = new List<KeyValuePair<FieldInfo, object>>();
        foreach (Type type in typeof(HeroCtrl).Assembly.GetTypes())
        {
            // Static fields of open generic types can't be read without type arguments, so those
            // types are skipped, along with the UnityEngine namespace.
            if (type.ContainsGenericParameters || type.Namespace == "UnityEngine")
            {
                continue;
            }
            foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                // Constants are stored as null; Restore never writes them back.
                object value = f.IsLiteral ? null : f.GetValue(null);
                // Dictionaries and non-array lists are copied into a Hashtable or ArrayList, so
                // later changes to the live collection don't alter the snapshot. Arrays and all
                // other values are kept as the reference itself.
                saved.Add(new KeyValuePair<FieldInfo, object>(f, value is IDictionary ? new Hashtable((IDictionary)value)
                    : value is IList && !(value is Array) ? new ArrayList((IList)value) : value));
            }
        }
        return saved;
    }

    static void Restore(FieldInfo f, object saved)
    {
        // The branch is picked by the field's current value. Collections are refilled in place, so
        // objects already holding that collection see the restored contents; this also covers
        // readonly collection fields.
        object now = f.IsLiteral ? null : f.GetValue(null);
        if (now is IDictionary)
        {
            ((IDictionary)now).Clear();
            foreach (DictionaryEntry entry in (Hashtable)saved)
            {
                ((IDictionary)now)[entry.Key] = entry.Value;
            }
        }
        else if (now is IList && !(now is Array))
        {
            ((IList)now).Clear();
            foreach (object item in (ArrayList)saved)
            {
                ((IList)now).Add(item);
            }
        }
        else if (!f.IsLiteral && !f.IsInitOnly)
        {
            // Only writable, non-constant fields are reassigned.
            f.SetValue(null, saved);
        }
    }

    protected string Log
    {
        get { return log.ToString(); }
    }

    protected int Count(string text)
    {
        // Splitting gives one more piece than there are non-overlapping matches: "a|x|a" split on
        // "a" gives 3 pieces, so 2 matches.
        return Log.Split(text).Length - 1;
    }

    protected static GameObject Find(string name)
    {
        return GameObject.Find(name);
    }

    protected static void Tap(string name)
    {
        Find(name).GetComponent<tk2dUIItem>().Touch();
    }

    protected static void Wait(float seconds)
    {
        World.Run(seconds);
    }

    protected static string SpriteOf(string name)
    {
        return Find(name).GetComponent<tk2dBaseSprite>().spriteName;
    }

    protected static string TextOf(string name)
    {
        return Find(name).GetComponent<TextMesh>().text;
    }

    // The alpha of a sprite or text, active or not.
    protected static float Alpha(string name)
    {
        GameObject go = World.objects.Find(o => o.name == name);
        // The sprite is checked first; an object with neither a sprite nor a TextMesh throws.
        return go.GetComponent<tk2dBaseSprite>() ? go.GetComponent<tk2dBaseSprite>().color.a : go.GetComponent<TextMesh>().color.a;
    }

    // The microphone hears a tone at this loudness, on HeroCtrl's 0 to 100 scale, from now on.
    protected static void Speak(float loudness)
    {
        // The loudness is part of the file name, so each level of loudness gets its own file.
        string path = Path.Combine(Application.persistentDataPath, "voice" + loudness + ".wav");
        using (WaveFileWriter writer = new WaveFileWriter(path, new WaveFormat(8000, 16, 1)))
        {
            // 8000 samples per second for 120 seconds gives 960000 samples. The peak is
            // loudness/100, so Speak(30) peaks at 0.3, and 0.3 rad per sample at 8000 Hz is a tone
            // of about 382 Hz.
            for (int i = 0; i < 8000 * 120; i++)
            {
                writer.WriteSample(loudness / 100 * (float)Math.Sin(i * 0.3));
            }
        }
        Microphone.Listen(path);
    }

    protected static void OpenMenu(int unlocked = 1)
    {
        // UnLockNum is written before the scene loads, so the menu reads it when it starts.
        PlayerPrefs.SetInt("UnLockNum", unlocked);
        World.LoadScene("UIScene");
        Wait(1);
    }

    protected static void StartLevel(int level, int unlocked = 3)
    {
        OpenMenu(unlocked);
        // Level buttons are named "Level" + n + "Btn". The 1.1 s wait is long enough for the
        // menu's fade-out to load GameScene, as Job02 shows.
        Tap("Level" + level + "Btn");
        Wait(1.1f);
    }

    protected static HeroCtrl Hero
    {
        get { return HeroCtrl.instance; }
    }
}
