// Stand-in for the Unity engine, not the engine itself: the types and members that the game's
// scripts call, a scene of GameObjects kept in memory, and a frame loop that the host drives
// with Engine.RunFrame. Nothing is rendered.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class SerializeField : Attribute { }
    public class HideInInspector : Attribute { }

    /// <summary>Stand-in only: the host's side of the engine.</summary>
    public static class Engine
    {
        /// <summary>Runs one frame (Start, Update, then due Invokes and coroutines) and advances Time.time.</summary>
        public static void RunFrame()
        {
            foreach (var b in behaviours())
                if (b.gameObject.activeInHierarchy && !b.started) { b.started = true; b.call("Start"); }
            foreach (var b in behaviours())
                if (b.started && b.gameObject.activeInHierarchy) b.call("Update");
            Time.now += Time.deltaTime;
            foreach (var b in behaviours()) b.runTimers();
        }

        /// <summary>Empties the scene and sets the clock back to 0.</summary>
        public static void Reset()
        {
            GameObject.all.Clear();
            Time.now = 0;
        }

        static List<MonoBehaviour> behaviours() => GameObject.all.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
    }

    public static class Time
    {
        internal static double now;
        public static float time => (float)now;
        /// <summary>
        /// Fixed at 1/32 s in this stub, so every frame advances the clock equally; Unity measures
        /// each frame's real duration.
        /// </summary>
        public static float deltaTime => 1f / 32;
    }

    public class Object
    {
        /// <summary>
        /// Clones the object with its children and components. Public and [SerializeField] fields are
        /// copied, references inside the hierarchy point at the clones, and [Serializable] plain
        /// objects (a Brush, a Material) are copied too.
        /// </summary>
        public static GameObject Instantiate(GameObject original)
        {
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var clone = copyTree(original, null, map);
            foreach (var pair in map.ToList())
            {
                if (!(pair.Key is Component) || pair.Key is Transform) continue;
                foreach (var f in pair.Key.GetType().GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
                    if (f.IsPublic || f.IsDefined(typeof(SerializeField), false))
                        f.SetValue(pair.Value, copyValue(f.GetValue(pair.Key), map));
            }
            clone.wake();
            return clone;
        }

        static GameObject copyTree(GameObject original, Transform parent, Dictionary<object, object> map)
        {
            var clone = new GameObject(original.name) { activeSelf = original.activeSelf };
            map[original] = clone;
            map[original.transform] = clone.transform;
            clone.transform.parent = parent;
            clone.transform.localPosition = original.transform.localPosition;
            clone.transform.localScale = original.transform.localScale;
            foreach (var c in original.components)
                if (!(c is Transform)) map[c] = clone.attach((Component)Activator.CreateInstance(c.GetType()));
            foreach (var child in original.transform.children) copyTree(child.gameObject, clone.transform, map);
            return clone;
        }

        static object copyValue(object value, Dictionary<object, object> map)
        {
            if (value == null) return null;
            if (map.TryGetValue(value, out var clone)) return clone;
            var type = value.GetType();
            if (type.IsClass && type.IsDefined(typeof(SerializableAttribute), false) && !(value is Delegate) && !(value is IEnumerable))
                return typeof(object).GetMethod("MemberwiseClone", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(value, null);
            return value;
        }

        /// <summary>
        /// Removes the object and its children at once in this stub; Unity delays destruction until
        /// after the current frame's updates.
        /// </summary>
        public static void Destroy(GameObject obj)
        {
            obj.activeSelf = false;
            GameObject.all.Remove(obj);
            foreach (var child in obj.transform.children) Destroy(child.gameObject);
        }
    }

    public class GameObject : Object
    {
        internal static List<GameObject> all = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        public string name;
        public bool activeSelf { get; internal set; } = true;
        public Transform transform { get; private set; }

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = attach(new Transform());
            all.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Only Awake is called here; Unity also sends OnEnable and OnDisable, which this stub
        /// never calls.
        /// </summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
            wake();
        }

        /// <summary>Awake for each behaviour in the active part of this hierarchy that has not had it.</summary>
        internal void wake()
        {
            if (!activeInHierarchy) return;
            foreach (var b in components.OfType<MonoBehaviour>().ToList()) b.awake();
            foreach (var child in transform.children.ToList()) child.gameObject.wake();
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var c = attach(new T());
            if (activeInHierarchy && c is MonoBehaviour b) b.awake();
            return c;
        }

        internal T attach<T>(T c) where T : Component
        {
            c.gameObject = this;
            components.Add(c);
            return c;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        internal List<Transform> children = new List<Transform>();
        Transform parentTransform;

        /// <summary>Setting it keeps the local position.</summary>
        public Transform parent
        {
            get { return parentTransform; }
            // Unity's parent setter keeps the world position instead, so a child moved under a new
            // parent here changes where it stands.
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        /// <summary>The parent's position plus the local position times the parent's scale.</summary>
        public Vector3 position
        {
            // No rotation is modelled, unlike Unity, so offsets never turn with the parent.
            get { return parent == null ? localPosition : parent.position + Vector3.Scale(localPosition, parent.localScale); }
            set { localPosition = parent == null ? value : Vector3.Scale(value - parent.position, parent.localScale.inverse); }
        }
    }

    public class MonoBehaviour : Component
    {
        class Timer { public string name; public IEnumerator routine; public double at; }
        List<Timer> timers = new List<Timer>();
        bool awoken;
        internal bool started;

        internal void awake()
        {
            if (awoken) return;
            awoken = true;
            call("Awake");
        }

        /// <summary>Calls a method of the script by name, private ones too.</summary>
        internal object call(string name, object arg = null)
        {
            var m = GetType().GetMethod(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            if (m == null) return null;
            var args = m.GetParameters().Length == 0 ? null : new[] { arg };
            return m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        public void StartCoroutine(string methodName, object value = null)
        {
            var timer = new Timer { name = methodName, routine = (IEnumerator)call(methodName, value) };
            timers.Add(timer);
            step(timer);
        }

        public void StopCoroutine(string methodName)
        {
            timers.RemoveAll(t => t.name == methodName && t.routine != null);
        }

        public void Invoke(string methodName, float time)
        {
            timers.Add(new Timer { name = methodName, at = Time.now + time });
        }

        public void CancelInvoke(string methodName)
        {
            timers.RemoveAll(t => t.name == methodName && t.routine == null);
        }

        internal void runTimers()
        {
            foreach (var t in timers.ToList())
                if (timers.Contains(t) && Time.now + 1e-6 >= t.at) step(t);
        }

        /// <summary>Runs a due Invoke, or a coroutine up to its next yield.</summary>
        void step(Timer t)
        {
            if (t.routine != null && t.routine.MoveNext())
            {
                t.at = Time.now + ((t.routine.Current as WaitForSeconds)?.seconds ?? 0);
                return;
            }
            timers.Remove(t);
            if (t.routine == null) call(t.name);
        }
    }

    public class WaitForSeconds
    {
        public float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 down => new Vector3(0, -1, 0);
        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
        public Vector3 normalized => magnitude > 1e-5f ? this * (1 / magnitude) : new Vector3();
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float k) => new Vector3(a.x * k, a.y * k, a.z * k);
        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
        public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        internal Vector3 inverse => new Vector3(1 / x, 1 / y, 1 / z);
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color red => new Color(1, 0, 0);
        public static Color green => new Color(0, 1, 0);
        public static Color blue => new Color(0, 0, 1);
        public static Color yellow => new Color(1, 0.92f, 0.016f);
        public static Color cyan => new Color(0, 1, 1);
        public static Color magenta => new Color(1, 0, 1);
    }

    public static class Random
    {
        static System.Random random = new System.Random();
        /// <summary>
        /// NextDouble never reaches 1, so max is never returned here; Unity's float Range includes
        /// both ends.
        /// </summary>
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    /// <summary>Each key is a plain file under the user's local data folder, so values survive a restart.</summary>
    public static class PlayerPrefs
    {
        static string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity-stand-in", "playerprefs");

        public static int GetInt(string key) => File.Exists(Path.Combine(folder, key)) ? int.Parse(File.ReadAllText(Path.Combine(folder, key))) : 0;

        public static void SetInt(string key, int value)
        {
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, key), value.ToString());
        }
    }

    public static class Input
    {
        static Dictionary<string, float> axes = new Dictionary<string, float>();
        /// <summary>
        /// An axis that was never set reads 0 here; Unity throws for an axis name that is not set
        /// up.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0;
        /// <summary>Stand-in only: the host sets what the player holds.</summary>
        public static void SetAxis(string axisName, float value) { axes[axisName] = value; }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Transform transform;
    }

    /// <summary>A flat box: its top face lies at the object's height and spans size.x by size.z.</summary>
    public class Collider : Component
    {
        public Vector3 size;
    }

    public static class Physics
    {
        /// <summary>Hits the nearest active Collider that the ray crosses.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = default;
            float nearest = float.MaxValue;
            foreach (var o in GameObject.all)
            {
                var c = o.GetComponent<Collider>();
                if (c == null || !o.activeInHierarchy || ray.direction.y == 0) continue;
                var p = o.transform.position;
                float t = (p.y - ray.origin.y) / ray.direction.y;
                var point = ray.origin + ray.direction * t;
                if (t >= 0 && t < nearest && Math.Abs(point.x - p.x) <= c.size.x / 2 && Math.Abs(point.z - p.z) <= c.size.z / 2)
                {
                    nearest = t;
                    hitInfo = new RaycastHit { point = point, transform = o.transform };
                }
            }
            return nearest < float.MaxValue;
        }
    }

    [Serializable]
    public class Material
    {
        public Color color;
    }

    public class Renderer : Component
    {
        /// <summary>
        /// A plain field here; Unity's Renderer.material getter makes a per-renderer copy of the
        /// shared material on first access.
        /// </summary>
        public Material material = new Material();
    }

    public class Camera : Component
    {
        /// <summary>The first active camera in the scene.</summary>
        public static Camera main => GameObject.all.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Color color;
    }

    public class Text : Component
    {
        public string text;
    }
}
