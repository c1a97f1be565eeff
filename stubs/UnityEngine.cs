// Stand-in for the Unity engine (namespace UnityEngine): the members that the scripts call, run by
// a host (example/ or tests) through Engine instead of the Unity player. Nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// The host's side: scenes registered in build order, and frames run over game time with a
    /// fixed step, no real clock.
    /// </summary>
    public static class Engine
    {
        /// <summary>
        /// Each frame adds a fixed 0.1 s of game time, unlike the Unity player, whose frame time
        /// follows the real clock. Run rounds its seconds to whole frames, so 1 gives 10 frames and
        /// 0.04 gives none.
        /// </summary>
        const float step = 0.1f;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static object pendingScene;
        internal static string activeScene;
        static List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        static List<Routine> routines = new List<Routine>();
        static Vector2? tap;
        static double time;
        static int frame;

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public string invoked;
            public double due;
            public int frame;
        }

        public static void AddScene(string name, Action build)
        {
            scenes.Add(new KeyValuePair<string, Action>(name, build));
        }

        /// <summary>
        /// A touch at (x, y), top-left origin, taken by the first GUI.Button of the next OnGUI pass
        /// whose rect holds it.
        /// </summary>
        public static void Tap(float x, float y)
        {
            tap = new Vector2(x, y);
        }

        public static void Run(float seconds, Action afterFrame = null)
        {
            for (int i = (int)Math.Round(seconds / step); i > 0; i--)
            {
                frame++;
                time += step;
                LoadPendingScene();
                foreach (Behaviour b in Live().Where(b => !b.started))
                {
                    b.started = true;
                    Send(b, "Start");
                }
                // Coroutines resume here before Update, unlike Unity, which resumes those waiting
                // on null or WaitForSeconds after Update in the same frame.
                foreach (Routine r in routines.ToList())
                {
                    if (!routines.Contains(r))
                        continue;
                    if (r.owner.destroyed || (frame > r.frame && time >= r.due - 1e-6 && !Advance(r)))
                        routines.Remove(r);
                }
                foreach (Behaviour b in Live().Where(b => b.started))
                    Send(b, "Update");
                // OnGUI runs once per frame in this stub, unlike Unity, which can call it several
                // times a frame, once per GUI event.
                foreach (Behaviour b in Live().Where(b => b.started))
                    Send(b, "OnGUI");
                tap = null;
                if (afterFrame != null)
                    afterFrame();
                LoadPendingScene();
            }
        }

        static List<Behaviour> Live()
        {
            return objects.Where(o => o.active).SelectMany(o => o.components.OfType<Behaviour>()).Where(b => b.enabled).ToList();
        }

        /// <summary>
        /// Calls an engine message or an invoked method by name, whatever its access. An exception
        /// is logged and the frame goes on, as in Unity.
        /// </summary>
        internal static void Send(Behaviour b, string message)
        {
            for (Type t = b.GetType(); t != null && !b.destroyed; t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, Type.EmptyTypes);
                if (m == null)
                    continue;
                try
                {
                    m.Invoke(b, null);
                }
                catch (TargetInvocationException e)
                {
                    Debug.LogError(e.InnerException);
                }
                return;
            }
        }

        /// <summary>
        /// Runs the coroutine at once up to its first yield.
        /// </summary>
        internal static void StartRoutine(MonoBehaviour owner, IEnumerator body, string invoked = null)
        {
            Routine r = new Routine { owner = owner, body = body, invoked = invoked };
            if (Advance(r))
                routines.Add(r);
        }

        internal static void CancelInvoke(MonoBehaviour owner, string methodName)
        {
            routines.RemoveAll(r => r.owner == owner && r.invoked == methodName);
        }

        /// <summary>
        /// WaitForSeconds resumes after its seconds; anything else (null, WaitForEndOfFrame, a WWW
        /// that is done) on the next frame.
        /// </summary>
        static bool Advance(Routine r)
        {
            try
            {
                if (!r.body.MoveNext())
                    return false;
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                return false;
            }
            r.frame = frame;
            r.due = time + (r.body.Current is WaitForSeconds wait ? wait.seconds : 0);
            return true;
        }

        /// <summary>
        /// Objects not kept by DontDestroyOnLoad are disabled and destroyed, then the scene's
        /// builder makes the new ones.
        /// </summary>
        static void LoadPendingScene()
        {
            if (pendingScene == null)
                return;
            // A name never passed to AddScene gives index -1, and scenes[-1] then throws, unlike
            // Unity, which logs an error and loads nothing.
            int index = pendingScene is int i ? i : scenes.FindIndex(s => s.Key == (string)pendingScene);
            pendingScene = null;
            // Destroyed behaviours get OnDisable but no OnDestroy in this stub, unlike Unity,
            // which sends OnDestroy when a scene unloads them.
            foreach (GameObject o in objects.Where(o => !o.root.kept).ToList())
            {
                foreach (Behaviour b in o.components.OfType<Behaviour>())
                {
                    if (o.active && b.enabled && b.awoken)
                        Send(b, "OnDisable");
                    b.destroyed = true;
                }
                o.destroyed = true;
                objects.Remove(o);
            }
            activeScene = scenes[index].Key;
            scenes[index].Value();
        }

        internal static bool Click(Rect r)
        {
            if (tap is Vector2 p && p.x >= r.x && p.x < r.x + r.width && p.y >= r.y && p.y < r.y + r.height)
            {
                tap = null;
                return true;
            }
            return false;
        }
    }

    public class Object
    {
        public string name;
        internal bool destroyed;

        public static implicit operator bool(Object o)
        {
            return o is not null && !o.destroyed;
        }

        /// <summary>
        /// A component passed here throws an InvalidCastException in this stub, unlike Unity, which
        /// keeps the component's GameObject.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            ((GameObject)target).kept = true;
        }

        public static T[] FindObjectsOfType<T>(bool includeInactive = false) where T : Object
        {
            List<T> found = new List<T>();
            foreach (GameObject o in Engine.objects.Where(o => includeInactive || o.active))
            {
                if (o is T t)
                    found.Add(t);
                found.AddRange(o.components.OfType<T>());
            }
            return found.ToArray();
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool kept;
        public Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Engine.objects.Add(this);
        }

        internal GameObject root
        {
            get { return transform.parent == null ? this : transform.parent.gameObject.root; }
        }

        public static GameObject Find(string name)
        {
            return FindObjectsOfType<GameObject>().FirstOrDefault(o => o.name == name);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            if (active && component is Behaviour b)
                b.Wake();
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// This object first, then its active children.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            T found = GetComponent<T>();
            foreach (GameObject child in Engine.objects.Where(o => o.active && o.transform.parent == transform))
            {
                if (found == null)
                    found = child.GetComponentInChildren<T>();
            }
            return found;
        }

        /// <summary>
        /// Children stay active and keep running in this stub, unlike Unity, where deactivating an
        /// object also deactivates everything below it.
        /// </summary>
        public void SetActive(bool value)
        {
            if (value == active)
                return;
            active = value;
            foreach (Behaviour b in components.OfType<Behaviour>().ToList())
            {
                if (value)
                    b.Wake();
                else if (b.awoken && b.enabled)
                    Engine.Send(b, "OnDisable");
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Transform : Component
    {
        public Transform parent;
    }

    public class RectTransform : Transform { }

    public class CanvasRenderer : Component { }

    public class Behaviour : Component
    {
        bool on = true;
        internal bool awoken;
        internal bool started;

        public bool enabled
        {
            get { return on; }
            set
            {
                if (on == value)
                    return;
                on = value;
                if (awoken && gameObject.active)
                    Engine.Send(this, value ? "OnEnable" : "OnDisable");
            }
        }

        /// <summary>
        /// Awake the first time the object is active, then OnEnable.
        /// </summary>
        internal void Wake()
        {
            if (!awoken)
            {
                awoken = true;
                Engine.Send(this, "Awake");
            }
            if (on)
                Engine.Send(this, "OnEnable");
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time)
        {
            Engine.StartRoutine(this, Delay(methodName, time), methodName);
        }

        public void CancelInvoke(string methodName)
        {
            Engine.CancelInvoke(this, methodName);
        }

        IEnumerator Delay(string methodName, float time)
        {
            yield return new WaitForSeconds(time);
            Engine.Send(this, methodName);
        }

        public void StartCoroutine(IEnumerator routine)
        {
            Engine.StartRoutine(this, routine);
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class WaitForEndOfFrame { }

    /// <summary>
    /// Downloads in the constructor: http(s) for real, file:// from disk.
    /// </summary>
    public class WWW
    {
        static readonly HttpClient http = new HttpClient();
        public byte[] bytes = new byte[0];

        /// <summary>
        /// The constructor blocks until the download ends in this stub, unlike Unity, whose WWW
        /// downloads in the background; a failure is only logged and leaves bytes empty.
        /// </summary>
        public WWW(string url)
        {
            try
            {
                Uri uri = new Uri(url);
                bytes = uri.IsFile ? File.ReadAllBytes(uri.LocalPath) : http.GetByteArrayAsync(uri).Result;
            }
            catch (Exception e)
            {
                Debug.LogError("WWW " + url + ": " + e.Message);
            }
        }

        public string text
        {
            get { return Encoding.UTF8.GetString(bytes); }
        }

        public void Dispose()
        {
            bytes = new byte[0];
        }
    }

    public class Texture : Object
    {
        public int width;
        public int height;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>
        /// True for PNG or JPEG data, known by its first bytes; no pixels are kept.
        /// </summary>
        public bool LoadImage(byte[] data)
        {
            // Width and height stay as constructed in this stub, unlike Unity, which resizes the
            // texture to the loaded image.
            return data.Take(8).SequenceEqual(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }) || data.Take(3).SequenceEqual(new byte[] { 0xFF, 0xD8, 0xFF });
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture;

        /// <summary>
        /// Rect and pivot are ignored here, whereas Unity cuts the sprite from rect and places its
        /// pivot there.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture };
        }
    }

    public class Material : Object
    {
        public Texture mainTexture;
    }

    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    public enum TextAnchor { LowerCenter }

    public class GUIStyle { }

    /// <summary>
    /// IMGUI: nothing is drawn; a button is pressed by the host's tap.
    /// </summary>
    public static class GUI
    {
        public static void DrawTexture(Rect position, Texture image) { }

        public static bool Button(Rect position, Texture image, GUIStyle style)
        {
            return Engine.Click(position);
        }

        public static bool Button(Rect position, string text, GUIStyle style)
        {
            return Engine.Click(position);
        }
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed portrait size in this stub, unlike Unity, which reports the current screen's
        /// resolution.
        /// </summary>
        public static int width = 1080;
        public static int height = 1920;
    }

    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

    /// <summary>
    /// persistentDataPath and internetReachability are the host's settings; OpenURL stands in for
    /// the browser.
    /// </summary>
    public static class Application
    {
        /// <summary>
        /// A folder named persistent under the working directory, unlike Unity, which gives a
        /// per-platform folder for the app.
        /// </summary>
        public static string persistentDataPath = Path.GetFullPath("persistent");
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL: " + url);
        }
    }

    /// <summary>
    /// Kept in PlayerPrefs.json under Application.persistentDataPath, written on every set.
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> prefs;

        static string path
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
        }

        static string Get(string key)
        {
            if (prefs == null)
                prefs = File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>();
            return prefs.TryGetValue(key, out string value) ? value : null;
        }

        static void Set(string key, IConvertible value)
        {
            Get(key);
            prefs[key] = value.ToString(CultureInfo.InvariantCulture);
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(path, JsonSerializer.Serialize(prefs));
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            string value = Get(key);
            return value == null ? defaultValue : int.Parse(value, CultureInfo.InvariantCulture);
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            string value = Get(key);
            return value == null ? defaultValue : float.Parse(value, CultureInfo.InvariantCulture);
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Get(key) ?? defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Set(key, value);
        }

        public static void SetFloat(string key, float value)
        {
            Set(key, value);
        }

        public static void SetString(string key, string value)
        {
            Set(key, value);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public RequireComponent(Type requiredComponent) { }
    }
}
