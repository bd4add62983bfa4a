/*
 * Stand-in for the Unity engine (namespaces UnityEngine, UnityEngine.SceneManagement and
 * UnityEngine.EventSystems), which cannot run here. It holds only the members that the game's
 * scripts call, plus Engine: the frame loop that host/ drives in the Unity player's place.
 * Nothing is drawn and no sound is heard: an AudioSource counts its plays, a Sprite is a name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.UI;

namespace UnityEngine
{
    public class Object
    {
        string objectName = "";
        public virtual string name { get { return objectName; } set { objectName = value; } }

        // Clones a GameObject with its components (their public fields copied); it is awake at once.
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            // Unlike Unity, which copies all serialized fields (private ones included), gives
            // arrays their own copies, remaps references inside the hierarchy to the clone and
            // clones the children, this stub copies only public fields, shares their references,
            // leaves out children and ignores rotation.
            var source = original as GameObject;
            var clone = new GameObject(source.name + "(Clone)") { tag = source.tag };
            clone.components.Clear();
            foreach (Component c in source.components)
            {
                var copy = (Component)Activator.CreateInstance(c.GetType());
                foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                    f.SetValue(copy, f.GetValue(c));
                copy.gameObject = clone;
                clone.components.Add(copy);
            }
            clone.transform.localPosition = position;
            Engine.Awake(clone);
            return clone as T;
        }

        // Removes the object at the end of the frame, after its scripts' OnDestroy.
        public static void Destroy(Object obj)
        {
            // A component passed here is ignored, unlike Unity, where destroying a component
            // removes just that component.
            if (obj is GameObject go) Engine.destroyed.Add(go);
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        public string tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            // A new GameObject gets a RectTransform here; in Unity it gets a plain Transform.
            components.Add(new RectTransform { gameObject = this });
            Engine.loaded.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public T AddComponent<T>() where T : Component, new()
        {
            // No Awake is sent here, unlike Unity, which calls Awake at once on a script added to
            // an active object. Scripts added while a scene is built still get Awake from Engine's
            // Load.
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public static GameObject Find(string name) => Engine.loaded.FirstOrDefault(g => g.name == name);
        /// <summary>
        /// An undefined tag gives an empty array in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.loaded.Where(g => g.tag == tag).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
    }

    public enum Space { World, Self }

    // Positions ignore the parents' scale and rotation: a position is the parent's plus the local one.
    public class Transform : Component, IEnumerable
    {
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Vector3 localEulerAngles;
        Transform parentTransform;
        readonly List<Transform> children = new List<Transform>();

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }
        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 world = position;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays) position = world;
        }
        public void Translate(Vector3 translation) => localPosition += translation;
        /// <summary>
        /// The angle is simply added to the Euler angles here, while Unity composes it as a
        /// rotation in the given space.
        /// </summary>
        public void Rotate(Vector3 axis, float angle) => localEulerAngles += axis * angle;
        public void Rotate(Vector3 eulers, Space relativeTo) => localEulerAngles += eulers;
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
        /// <summary>
        /// Here the rect is always sizeDelta centred on the object. In Unity it also depends on the
        /// anchors and the pivot.
        /// </summary>
        public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 down => new Vector3(0, -1, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp01(t);
        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            Vector3 d = target - current;
            float length = Mathf.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
            return length <= maxDistanceDelta ? target : current + d * (maxDistanceDelta / length);
        }
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
    }

    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1, 1, 1);
        public static Color black => new Color(0, 0, 0);
        public static Color red => new Color(1, 0, 0);
        public static Color Lerp(Color a, Color b, float t)
        {
            t = Mathf.Clamp01(t);
            return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
        }
        public static Color operator *(Color a, Color b) => new Color(a.r * b.r, a.g * b.g, a.b * b.b, a.a * b.a);
        public static implicit operator Color32(Color c) => new Color32(Byte(c.r), Byte(c.g), Byte(c.b), Byte(c.a));
        public static implicit operator Color(Color32 c) => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
        static byte Byte(float f) => (byte)Math.Round(Mathf.Clamp01(f) * 255);
    }

    public struct Color32
    {
        public byte r, g, b, a;
        public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public override string ToString() => "(" + r + "," + g + "," + b + "," + a + ")";
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public struct UIVertex
    {
        public Vector3 position;
        public Color32 color;
    }

    public static class Mathf
    {
        public const float Deg2Rad = (float)(Math.PI / 180);
        public static float Cos(float f) => (float)Math.Cos(f);
        public static float Sin(float f) => (float)Math.Sin(f);
        public static float Sqrt(float f) => (float)Math.Sqrt(f);
        public static float Abs(float f) => Math.Abs(f);
        public static float Clamp01(float f) => f < 0 ? 0 : f > 1 ? 1 : f;
    }

    public static class Random
    {
        static readonly System.Random generator = new System.Random();
        public static int Range(int min, int max) => max > min ? generator.Next(min, max) : min;
        /// <summary>
        /// Unity's float Range can return max itself; this one never does.
        /// </summary>
        public static float Range(float min, float max) => min + (float)generator.NextDouble() * (max - min);
    }

    // Frames advance the clocks: deltaTime is the frame's time scaled by timeScale.
    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        internal static HashSet<KeyCode> down = new HashSet<KeyCode>(), next = new HashSet<KeyCode>();
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
    }

    public struct Resolution
    {
        public int width, height;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed portrait size, where Unity reports the device's screen.
        /// </summary>
        public static int width => 720;
        public static int height => 1280;
        public static Resolution currentResolution => new Resolution { width = width, height = height };
        public static int sleepTimeout;
    }

    public static class Application
    {
        public static int targetFrameRate;
        public static event Action quitting;
        /// <summary>
        /// Only the event is raised here; Unity's player also closes.
        /// </summary>
        public static void Quit() => quitting?.Invoke();
        public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    // Kept in memory for the run of the program.
    public static class PlayerPrefs
    {
        internal static readonly SortedDictionary<string, object> values = new SortedDictionary<string, object>();
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void SetInt(string key, int value) => values[key] = value;
        public static int GetInt(string key) => values.TryGetValue(key, out object v) && v is int i ? i : 0;
        public static void SetString(string key, string value) => values[key] = value;
        public static string GetString(string key) => values.TryGetValue(key, out object v) && v is string s ? s : "";
        public static void DeleteAll() => values.Clear();
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    // Reads Resources/<path>.txt beside the program.
    public static class Resources
    {
        public static Object Load(string path)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
            return File.Exists(file) ? new TextAsset { name = path, text = File.ReadAllText(file) } : null;
        }
    }

    public class AudioSource : Behaviour
    {
        public int timesPlayed { get; private set; }
        public void Play() => timesPlayed++;
    }

    public class Sprite : Object { }

    public class Canvas : Behaviour { }

    public class Collider2D : Behaviour { }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size;
    }

    // For the scripts' snapshot code, which nothing runs: there is no renderer, so no pixels.
    public enum TextureFormat { RGB24 }

    public class Texture2D : Object
    {
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) { }
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }
        public byte[] EncodeToPNG() => new byte[0];
    }

    public class WaitForEndOfFrame { }

    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    // Not part of Unity: the player loop and the scene loading that host/ drives.
    public static class Engine
    {
        internal static readonly List<GameObject> loaded = new List<GameObject>();
        internal static readonly HashSet<GameObject> destroyed = new HashSet<GameObject>();
        internal static string sceneToLoad;
        static readonly List<(float due, Action action)> later = new List<(float, Action)>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        static readonly Dictionary<Type, object> services = new Dictionary<Type, object>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static IEnumerable<GameObject> Objects => loaded;
        public static IEnumerable<KeyValuePair<string, object>> Prefs => PlayerPrefs.values;

        // A fresh start of the app: empty PlayerPrefs, clocks at 0, new ad and games services.
        public static void Start(string firstScene)
        {
            PlayerPrefs.DeleteAll();
            services.Clear();
            later.Clear();
            Input.next.Clear();
            Time.timeScale = 1;
            Time.time = Time.realtimeSinceStartup = 0;
            Load(firstScene);
        }

        public static void Prefab(GameObject go) => loaded.Remove(go);
        public static void PressKey(KeyCode key) => Input.next.Add(key);

        public static void Step(float seconds)
        {
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.realtimeSinceStartup += seconds;
            Input.down = Input.next;
            Input.next = new HashSet<KeyCode>();
            var due = later.FindAll(l => l.due <= Time.realtimeSinceStartup);
            later.RemoveAll(l => l.due <= Time.realtimeSinceStartup);
            foreach (var l in due) Guard(l.action);

            var scripts = loaded.SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
            foreach (MonoBehaviour m in scripts)
                if (m.enabled && !m.started)
                {
                    m.started = true;
                    Send(m, "Start");
                }
            foreach (MonoBehaviour m in scripts)
                if (m.enabled) Send(m, "Update");
            Triggers();
            foreach (Graphic g in loaded.SelectMany(g => g.components).OfType<Graphic>().ToList())
                if (g.dirty) g.Rebuild();
            foreach (GameObject go in destroyed)
            {
                Destroyed(go);
                loaded.Remove(go);
                go.transform.SetParent(null, false);
            }
            destroyed.Clear();
            if (sceneToLoad != null) Load(sceneToLoad);
        }

        // Runs a script's code as Unity does: an exception is printed and the program goes on.
        public static void Guard(Action action)
        {
            try { action(); }
            catch (Exception e)
            {
                if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                Console.WriteLine(e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n')[0].Trim());
            }
        }

        internal static void Later(float seconds, Action action) => later.Add((Time.realtimeSinceStartup + seconds, action));
        internal static T Service<T>() where T : new()
        {
            if (!services.ContainsKey(typeof(T))) services[typeof(T)] = new T();
            return (T)services[typeof(T)];
        }

        internal static void Awake(GameObject go)
        {
            foreach (MonoBehaviour m in go.GetComponents<MonoBehaviour>()) Send(m, "Awake");
        }

        static void Load(string name)
        {
            sceneToLoad = null;
            loaded.ToList().ForEach(Destroyed);
            loaded.Clear();
            destroyed.Clear();
            touching.Clear();
            scenes[name]();
            foreach (GameObject go in loaded.ToList()) Awake(go);
        }

        static void Destroyed(GameObject go)
        {
            foreach (MonoBehaviour m in go.GetComponents<MonoBehaviour>()) Send(m, "OnDestroy");
        }

        static void Send(MonoBehaviour m, string message, params object[] args)
        {
            var key = (m.GetType(), message);
            if (!messages.TryGetValue(key, out MethodInfo method))
                messages[key] = method = m.GetType().GetMethod(message, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            if (method != null) Guard(() => method.Invoke(m, args));
        }

        // OnTriggerEnter2D(other) goes to both objects when two colliders' rectangles begin to overlap.
        static void Triggers()
        {
            // Unlike Unity's 2D physics, no Rigidbody2D or isTrigger is needed, scale and rotation
            // are ignored, and neither OnTriggerStay2D nor OnTriggerExit2D is ever sent.
            var colliders = loaded.SelectMany(g => g.components).OfType<BoxCollider2D>().Where(c => c.enabled).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    BoxCollider2D a = colliders[i], b = colliders[j];
                    Vector3 d = a.transform.position - b.transform.position;
                    if (Math.Abs(d.x) * 2 >= a.size.x + b.size.x || Math.Abs(d.y) * 2 >= a.size.y + b.size.y) continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b))) continue;
                    foreach (MonoBehaviour m in a.GetComponents<MonoBehaviour>()) Send(m, "OnTriggerEnter2D", b);
                    foreach (MonoBehaviour m in b.GetComponents<MonoBehaviour>()) Send(m, "OnTriggerEnter2D", a);
                }
            touching = now;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The scene replaces the loaded objects at the end of the frame.
        public static void LoadScene(string sceneName) => Engine.sceneToLoad = sceneName;
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
        /// <summary>
        /// One EventSystem always exists here. In Unity, current is the scene's active one (null
        /// without one), and selecting an object sends it select and deselect events.
        /// </summary>
        public static EventSystem current { get; } = new EventSystem();
        public GameObject currentSelectedGameObject { get; private set; }
        public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;
    }
}
