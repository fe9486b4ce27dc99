// Stand-in for the Unity engine: only the members that the game's scripts call, with a player loop
// (Engine) that a host drives frame by frame. No rendering, no physics solver, no driving.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static List<(string name, Action build)> scenes = new List<(string, Action)>();
        public static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> scripts = new List<MonoBehaviour>();
        internal static readonly List<(MonoBehaviour script, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static readonly List<GameObject> destroyed = new List<GameObject>();
        internal static int levelToLoad = -1;
        public static bool quit;

        public static void Reset()
        {
            foreach (var g in objects.ToList()) Remove(g);
            PlayerPrefs.values.Clear();
            levelToLoad = Application.loadedLevel = -1;
            Time.timeScale = 1f;
            quit = UnityEngine.Advertisements.Advertisement.initialized = false;
            ChartboostSDK.Chartboost.cached.Clear();
        }

        public static void Frame(float seconds)
        {
            Time.deltaTime = seconds * Time.timeScale;
            foreach (var s in Live(true)) Call(s, "Update");
            foreach (var s in Live(true)) Call(s, "LateUpdate");
            for (int i = 0; i < invokes.Count; i++)
            {
                var (script, method, time) = invokes[i];
                time -= Time.deltaTime;
                if (time > 0) { invokes[i] = (script, method, time); continue; }
                invokes.RemoveAt(i--);
                Call(script, method);
            }
            foreach (var g in destroyed) Remove(g);
            destroyed.Clear();
            if (levelToLoad >= 0)
            {
                foreach (var g in objects.ToList()) Remove(g);
                Application.loadedLevel = levelToLoad;
                levelToLoad = -1;
                scenes[Application.loadedLevel].build();
            }
            // Awake and Start of what is shown or loaded now, before its first Update in the next frame.
            foreach (var s in scripts.ToList()) if (!s.awake && s.gameObject.activeInHierarchy) { s.awake = true; Call(s, "Awake"); }
            foreach (var s in Live(false)) { s.started = true; Call(s, "Start"); }
        }

        static IEnumerable<MonoBehaviour> Live(bool started) =>
            scripts.ToList().Where(s => s.started == started && s.enabled && s.gameObject.activeInHierarchy);

        internal static bool Call(MonoBehaviour s, string method, params object[] args)
        {
            var m = s.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            if (m == null) return false;
            try { m.Invoke(s, m.GetParameters().Length == 0 ? null : args); }
            catch (TargetInvocationException e) { Console.Error.WriteLine(e.InnerException.GetType().Name + ": " + e.InnerException.Message); }
            return true;
        }

        static void Remove(GameObject g)
        {
            g.destroyed = true;
            objects.Remove(g);
            scripts.RemoveAll(s => s.gameObject == g);
            invokes.RemoveAll(i => i.script.gameObject == g);
            foreach (var child in g.transform.children.ToList()) Remove(child.gameObject);
        }
    }

    public class Object
    {
        public string name;
        internal bool destroyed;
        internal virtual bool alive => !destroyed;

        public static implicit operator bool(Object o) => o is not null && o.alive;
        /// <summary>
        /// Gives a new empty GameObject named after the original plus "(Clone)", copying no
        /// components or children. Unity's Instantiate copies the whole original and returns an
        /// object of the same type.
        /// </summary>
        public static Object Instantiate(Object original) => new GameObject(original.name + "(Clone)");
        /// <summary>
        /// Given a component, this stub destroys its whole GameObject, whereas Unity's Destroy
        /// removes only that component.
        /// </summary>
        public static void Destroy(Object obj) => Engine.destroyed.Add(((obj as Component)?.gameObject) ?? (GameObject)obj);

        public static T FindObjectOfType<T>() where T : Component =>
            Engine.objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<T>()).FirstOrDefault(c => c);
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        /// <summary>
        /// Only flips the flag. Unlike Unity, no OnEnable or OnDisable runs, and a first
        /// activation's Awake and Start wait for the end of an Engine.Frame.
        /// </summary>
        public void SetActive(bool value) => active = value;

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            // Unity would call Awake here on an active object; this stub leaves it to the end of
            // an Engine.Frame.
            if (c is MonoBehaviour s) Engine.scripts.Add(s);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        public void SendMessage(string methodName, object value = null)
        {
            bool received = false;
            foreach (var s in components.OfType<MonoBehaviour>().ToList()) received |= Engine.Call(s, methodName, value);
            if (!received) Console.Error.WriteLine("SendMessage " + methodName + " has no receiver!");
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        internal override bool alive => gameObject;
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awake, started;

        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, time));
        public static void print(object message) => Console.WriteLine(message);
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent { get; private set; }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public Transform FindChild(string name) => children.FirstOrDefault(c => c.gameObject.name == name);
        public void LookAt(Transform target) => rotation = Quaternion.LookRotation(target.position - position);

        public void SetParent(Transform p)
        {
            parent?.children.Remove(this);
            parent = p;
            p?.children.Add(this);
        }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        // A turn about y (yaw) after a turn about x (pitch) carries (0,0,1) onto the forward direction, y staying up.
        public static Quaternion LookRotation(Vector3 forward)
        {
            float yaw = MathF.Atan2(forward.x, forward.z) / 2;
            float pitch = MathF.Atan2(-forward.y, MathF.Sqrt(forward.x * forward.x + forward.z * forward.z)) / 2;
            return new Quaternion(MathF.Cos(yaw) * MathF.Sin(pitch), MathF.Sin(yaw) * MathF.Cos(pitch),
                -MathF.Sin(yaw) * MathF.Sin(pitch), MathF.Cos(yaw) * MathF.Cos(pitch));
        }

        public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
        {
            t = Math.Clamp(t, 0f, 1f);
            float dot = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w, sign = dot < 0 ? -1 : 1;
            float angle = MathF.Acos(Math.Min(dot * sign, 1f)), sin = MathF.Sin(angle);
            float u = sin < 1e-5f ? 1 - t : MathF.Sin((1 - t) * angle) / sin;
            float v = sign * (sin < 1e-5f ? t : MathF.Sin(t * angle) / sin);
            return new Quaternion(u * a.x + v * b.x, u * a.y + v * b.y, u * a.z + v * b.z, u * a.w + v * b.w);
        }
    }

    public class Rigidbody : Component { public bool isKinematic, freezeRotation; }
    public class Collider : Component { }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.GetValueOrDefault(name);
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime { get; internal set; }
    }

    public static class Application
    {
        public static int loadedLevel { get; internal set; } = -1;
        public static void Quit() => Engine.quit = true;
        public static void LoadLevel(int index) => Engine.levelToLoad = index;

        public static void LoadLevel(string name)
        {
            int index = Engine.scenes.FindIndex(s => s.name.Equals(name, StringComparison.OrdinalIgnoreCase));
            if (index < 0) Console.Error.WriteLine("Level '" + name + "' couldn't be loaded: it is not in the build's list of scenes");
            else LoadLevel(index);
        }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in this dictionary and hold only ints, so nothing outlasts the process.
        /// Unity saves PlayerPrefs to disk.
        /// </summary>
        internal static readonly Dictionary<string, int> values = new Dictionary<string, int>();
        public static int GetInt(string key, int defaultValue = 0) => values.GetValueOrDefault(key, defaultValue);
        public static void SetInt(string key, int value) => values[key] = value;
        public static bool HasKey(string key) => values.ContainsKey(key);
    }

    public static class Resources
    {
        // An asset is not in the scene until it is instantiated.
        public static Object Load(string path)
        {
            // Unity loads the asset itself from the build. This only checks that a file of that
            // name exists under Assets/Resources beside the program, then returns an empty
            // GameObject named after it.
            if (!Directory.EnumerateFiles(Path.Combine(AppContext.BaseDirectory, "Assets", "Resources"), path + ".*").Any()) return null;
            var asset = new GameObject(Path.GetFileName(path));
            Engine.objects.Remove(asset);
            return asset;
        }
    }

    public static class Mathf
    {
        public static int Max(int a, int b) => Math.Max(a, b);
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour { public string text; }
    public class Image : Behaviour { public float fillAmount; }
}
