// Stand-in for the Unity engine: the player loop that a host drives frame by frame, and the engine's static services.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class World
    {
        public static float step = 1f / 60f;
        public static bool quit;
        public static List<GameObject> objects = new List<GameObject>();

        internal static int building, prefabDepth;
        internal static double time, unscaledTime;
        internal static int frameCount;
        internal static string sceneToLoad;
        internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static Dictionary<string, Func<GameObject>> prefabBuilders = new Dictionary<string, Func<GameObject>>();
        static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static List<MonoBehaviour> pending = new List<MonoBehaviour>();
        static List<Object> doomed = new List<Object>();
        static List<Coroutine> coroutines = new List<Coroutine>();
        static HashSet<KeyCode> keysPressed = new HashSet<KeyCode>();

        public static void RegisterScene(string name, Action build)
        {
            scenes[name] = build;
        }

        public static void RegisterPrefab(string path, Func<GameObject> build)
        {
            prefabBuilders[path] = build;
        }

        public static void PressKey(KeyCode key)
        {
            keysPressed.Add(key);
        }

        public static void LoadScene(string name)
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (go.transform.parent == null && !go.keep)
                {
                    Kill(go);
                }
            }
            Application.loadedLevelName = name;
            building++;
            scenes[name]();
            building--;
            Awaken();
        }

        public static void Awaken()
        {
            MonoBehaviour[] wake = pending.ToArray();
            pending.Clear();
            int depth = building;
            building = 0;
            foreach (MonoBehaviour mb in wake)
            {
                if (!mb.awoken && !mb.destroyed && mb.gameObject.activeInHierarchy)
                {
                    Wake(mb);
                }
            }
            building = depth;
        }

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / step); i > 0 && !quit; i--)
            {
                Frame();
            }
        }

        public static void Frame()
        {
            frameCount++;
            // Unlike Unity, which measures real time between frames, both deltas come from the
            // fixed step: each frame adds step × timeScale, e.g. 1/60 s at scale 1 and nothing at
            // scale 0.
            Time.unscaledDeltaTime = step;
            Time.deltaTime = step * Time.timeScale;
            time += Time.deltaTime;
            unscaledTime += step;
            keysDown = keysPressed;
            keysPressed = new HashSet<KeyCode>();
            Microphone.Tick();
            foreach (MonoBehaviour mb in Behaviours())
            {
                if (Live(mb) && !mb.started)
                {
                    mb.started = true;
                    Send(mb, "Start");
                }
            }
            foreach (MonoBehaviour mb in Behaviours())
            {
                if (Live(mb) && mb.started)
                {
                    Send(mb, "Update");
                }
            }
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (!co.done && co.frame < frameCount && (co.realtime ? unscaledTime : time) >= co.until - 1e-6)
                {
                    Step(co);
                }
            }
            coroutines.RemoveAll(co => co.done);
            Physics.Simulate();
            keysDown.Clear();
            foreach (Object o in doomed.ToArray())
            {
                Kill(o);
            }
            doomed.Clear();
            if (sceneToLoad != null)
            {
                string name = sceneToLoad;
                sceneToLoad = null;
                LoadScene(name);
            }
        }

        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray())
            {
                MarkDestroyed(go);
            }
            objects.Clear();
            prefabs.Clear();
            pending.Clear();
            doomed.Clear();
            coroutines.Clear();
            keysPressed.Clear();
            keysDown.Clear();
            Physics.contacts.Clear();
            Physics.gravity = new Vector3(0, -9.81f, 0);
            time = unscaledTime = 0;
            frameCount = 0;
            Time.timeScale = 1;
            Time.deltaTime = Time.unscaledDeltaTime = 0;
            quit = false;
            sceneToLoad = null;
            Application.loadedLevelName = null;
            PlayerPrefs.prefs = null;
            Microphone.Listen(null);
            Microphone.End(null);
        }

        internal static IEnumerable<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> all = new List<MonoBehaviour>();
            foreach (GameObject go in objects.ToArray())
            {
                foreach (Component c in go.components.ToArray())
                {
                    if (c is MonoBehaviour)
                    {
                        all.Add((MonoBehaviour)c);
                    }
                }
            }
            return all;
        }

        static bool Live(MonoBehaviour mb)
        {
            return !mb.destroyed && mb.awoken && mb.enabled && mb.gameObject.activeInHierarchy;
        }

        internal static GameObject Prefab(string path)
        {
            if (!prefabs.ContainsKey(path) && prefabBuilders.ContainsKey(path))
            {
                prefabDepth++;
                prefabs[path] = prefabBuilders[path]();
                prefabDepth--;
            }
            return prefabs.ContainsKey(path) ? prefabs[path] : null;
        }

        internal static MethodInfo Method(Type type, string name)
        {
            string key = type.FullName + "." + name;
            if (!methods.ContainsKey(key))
            {
                MethodInfo found = null;
                for (Type t = type; found == null && t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
                {
                    found = Array.Find(t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic), m => m.Name == name);
                }
                methods[key] = found;
            }
            return methods[key];
        }

        internal static void Send(MonoBehaviour mb, string message, params object[] args)
        {
            MethodInfo m = Method(mb.GetType(), message);
            if (m != null)
            {
                try
                {
                    IEnumerator routine = m.Invoke(mb, m.GetParameters().Length == 0 ? null : args) as IEnumerator;
                    if (routine != null)
                    {
                        mb.StartCoroutine(routine);
                    }
                }
                catch (TargetInvocationException e)
                {
                    Debug.LogException(e.InnerException);
                }
            }
        }

        internal static void Added(Component c)
        {
            if (c is MonoBehaviour && !c.gameObject.prefab)
            {
                pending.Add((MonoBehaviour)c);
                if (building == 0)
                {
                    Awaken();
                }
            }
        }

        static void Wake(MonoBehaviour mb)
        {
            mb.awoken = true;
            Send(mb, "Awake");
            if (mb.enabled && mb.gameObject.activeInHierarchy)
            {
                Send(mb, "OnEnable");
            }
        }

        internal static void Activate(GameObject go, bool on)
        {
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.destroyed)
                {
                    continue;
                }
                if (on && !mb.awoken)
                {
                    if (building == 0)
                    {
                        Wake(mb);
                    }
                }
                else if (mb.awoken && mb.enabled)
                {
                    Send(mb, on ? "OnEnable" : "OnDisable");
                }
                if (!on)
                {
                    StopCoroutines(mb, null);
                }
            }
            foreach (Transform child in go.transform)
            {
                if (child.gameObject.active)
                {
                    Activate(child.gameObject, on);
                }
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body, string name)
        {
            Coroutine co = new Coroutine { owner = owner, body = body, name = name };
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine '" + name + "' couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return co;
            }
            coroutines.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            co.frame = frameCount;
            bool more = false;
            try
            {
                more = co.body.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            co.done = co.done || !more;
            // Only WaitForSeconds and WaitForSecondsRealtime delay a coroutine here. Any other
            // yielded value, including a nested IEnumerator or Coroutine that Unity would wait on
            // until it finishes, resumes on the next frame.
            object wait = more ? co.body.Current : null;
            co.realtime = wait is WaitForSecondsRealtime;
            co.until = wait is WaitForSeconds ? time + ((WaitForSeconds)wait).seconds
                : co.realtime ? unscaledTime + ((WaitForSecondsRealtime)wait).seconds : 0;
        }

        internal static void StopCoroutines(MonoBehaviour owner, string name)
        {
            foreach (Coroutine co in coroutines)
            {
                if (co.owner == owner && (name == null || co.name == name))
                {
                    co.done = true;
                }
            }
        }

        internal static void Destroy(Object obj)
        {
            if (obj != null && !doomed.Contains(obj))
            {
                doomed.Add(obj);
            }
        }

        static void Kill(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            GameObject go = obj as GameObject;
            if (go == null)
            {
                Component c = (Component)obj;
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && mb.awoken)
                {
                    if (mb.enabled && c.gameObject.activeInHierarchy)
                    {
                        Send(mb, "OnDisable");
                    }
                    Send(mb, "OnDestroy");
                    StopCoroutines(mb, null);
                }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                return;
            }
            if (go.activeInHierarchy)
            {
                Activate(go, false);
            }
            foreach (MonoBehaviour mb in go.GetComponentsInChildren<MonoBehaviour>(true))
            {
                if (mb.awoken)
                {
                    Send(mb, "OnDestroy");
                }
            }
            if (go.transform.parent != null)
            {
                go.transform.parent.children.Remove(go.transform);
            }
            MarkDestroyed(go);
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            objects.Remove(go);
            foreach (Component c in go.components)
            {
                c.destroyed = true;
            }
            foreach (Transform child in go.transform)
            {
                MarkDestroyed(child.gameObject);
            }
        }

        internal static Object Clone(Object original)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            building++;
            GameObject copy = CopyTree(source, null, map);
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component)
                {
                    CopyFields(pair.Key, pair.Value, map);
                }
            }
            building--;
            Awaken();
            return original is GameObject ? copy : map[original];
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.name);
            go.tag = source.tag;
            go.layer = source.layer;
            go.active = source.active;
            go.transform.parentTransform = parent;
            if (parent != null)
            {
                parent.children.Add(go.transform);
            }
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (Component c in source.components)
            {
                if (!(c is Transform))
                {
                    Component added = (Component)Activator.CreateInstance(c.GetType(), true);
                    added.gameObject = go;
                    go.components.Add(added);
                    map[c] = added;
                    Added(added);
                }
            }
            foreach (Transform child in source.transform)
            {
                CopyTree(child.gameObject, go.transform, map);
            }
            return go;
        }

        static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    // Unlike Unity's Instantiate, which copies only serialized fields, this copies
                    // every field, private ones too, except [NonSerialized] and delegate fields.
                    // References into the copied tree are remapped and arrays are cloned, but
                    // other reference values, such as a List, stay shared with the original, where
                    // Unity would duplicate them.
                    if (!f.IsDefined(typeof(NonSerializedAttribute), false) && !typeof(Delegate).IsAssignableFrom(f.FieldType))
                    {
                        f.SetValue(to, Remap(f.GetValue(from), map));
                    }
                }
            }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            Array array = value as Array;
            if (array != null)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                {
                    copy.SetValue(Remap(copy.GetValue(i), map), i);
                }
                return copy;
            }
            Object o = value as Object;
            return o != null && map.ContainsKey(o) ? map[o] : value;
        }
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime, unscaledDeltaTime;

        public static float time
        {
            get { return (float)World.time; }
        }

        public static float unscaledTime
        {
            get { return (float)World.unscaledTime; }
        }

        public static int frameCount
        {
            get { return World.frameCount; }
        }
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key)
        {
            return World.keysDown.Contains(key);
        }
    }

    public static class Resources
    {
        public static Object Load(string path)
        {
            return World.Prefab(path);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogException(Exception exception)
        {
            Console.WriteLine(exception);
        }
    }

    public static class Application
    {
        public static bool runInBackground;
        public static string loadedLevelName;

        public static RuntimePlatform platform
        {
            // Fixed to Android whatever the host runs on, while Unity reports the real platform.
            get { return RuntimePlatform.Android; }
        }

        public static string identifier
        {
            // A fixed value, not the bundle identifier Unity reads from the player settings.
            get { return "com.company.game"; }
        }

        public static string persistentDataPath
        {
            get
            {
                // Unity uses a platform folder. This stub takes the PERSISTENT_DATA_PATH variable
                // or a folder under the user's home, and creates it on every read.
                string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH")
                    ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".game-data");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static SystemLanguage systemLanguage
        {
            get
            {
                // Unity asks the operating system. Here only a LANG starting with zh gives
                // ChineseSimplified; any other value, unset included, gives English.
                string lang = Environment.GetEnvironmentVariable("LANG") ?? "";
                return lang.StartsWith("zh") ? SystemLanguage.ChineseSimplified : SystemLanguage.English;
            }
        }

        public static void LoadLevel(string name)
        {
            World.sceneToLoad = name;
        }

        public static void OpenURL(string url)
        {
            // Only logs the address, where Unity opens it.
            Debug.Log("OpenURL: " + url);
        }

        public static void Quit()
        {
            // Unity ends the player. Here it only logs and sets World.quit, which stops World.Run
            // before its next frame.
            Debug.Log("Application.Quit");
            World.quit = true;
        }
    }

    public static class Screen
    {
        public static int sleepTimeout;
        /// <summary>
        /// A fixed size, where Unity reports the real screen.
        /// </summary>
        public static int width = 1280, height = 720;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class PlayerPrefs
    {
        internal static Dictionary<string, string> prefs;

        static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); }
        }

        static Dictionary<string, string> Prefs
        {
            get
            {
                if (prefs == null)
                {
                    prefs = new Dictionary<string, string>();
                    if (File.Exists(FilePath))
                    {
                        foreach (string line in File.ReadAllLines(FilePath))
                        {
                            int at = line.IndexOf('=');
                            prefs[line.Substring(0, at)] = line.Substring(at + 1);
                        }
                    }
                }
                return prefs;
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Prefs.ContainsKey(key) ? int.Parse(Prefs[key], CultureInfo.InvariantCulture) : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0)
        {
            return Prefs.ContainsKey(key) ? float.Parse(Prefs[key], CultureInfo.InvariantCulture) : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Set(key, value.ToString(CultureInfo.InvariantCulture));
        }

        public static void SetFloat(string key, float value)
        {
            Set(key, value.ToString("R", CultureInfo.InvariantCulture));
        }

        static void Set(string key, string value)
        {
            // Each set rewrites the whole file at once, while Unity keeps changes in memory until
            // Save or quit.
            Prefs[key] = value;
            Save();
        }

        public static void Save()
        {
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, string> pair in Prefs)
            {
                lines.Add(pair.Key + "=" + pair.Value);
            }
            File.WriteAllLines(FilePath, lines);
        }
    }
}
