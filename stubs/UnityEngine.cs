// Stand-in for the Unity engine, which does not run here: only the members the scripts call, and a
// small frame loop (Engine) that the example drives. Scenes are built in code; art and sound are blank.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.UI { }

namespace UnityEngine
{
    /// <summary>The frame loop, the scene's objects, and the scene builders the example registers.</summary>
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        static List<GameObject> pendingDestroy = new List<GameObject>();
        static List<(MonoBehaviour target, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();
        static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static string pendingScene;
        internal static bool building;
        static float time;
        public static bool quit;

        /// <summary>Forgets every object, prefab, preference, timer and scene: a clean engine.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.Concat(Resources.assets.Values.OfType<GameObject>()).ToList())
                Forget(go);
            objects.Clear(); pendingDestroy.Clear(); invokes.Clear(); scenes.Clear(); keysDown.Clear();
            Resources.assets.Clear(); PlayerPrefs.values.Clear();
            pendingScene = null; quit = false; time = 0; Time.timeScale = 1;
        }

        static void Forget(GameObject go)
        {
            go.destroyed = go.transform.destroyed = true;
            foreach (Component c in go.components) c.destroyed = true;
            foreach (Transform child in go.transform) Forget(child.gameObject);
        }

        public static void AddScene(string name, Action builder) { scenes[name] = builder; }

        public static void PressKey(KeyCode key) { keysDown.Add(key); }

        /// <summary>Creates objects without waking them, then wakes the active ones still in the scene.</summary>
        public static void Build(Action builder)
        {
            int first = objects.Count;
            building = true;
            builder();
            building = false;
            foreach (GameObject go in objects.Skip(first).Where(o => o.transform.parent is null).ToList())
                if (go.activeSelf) Activate(go);
        }

        internal static void Activate(GameObject go)
        {
            foreach (Component c in go.components.ToList()) Wake(c);
            foreach (Transform child in go.transform.children.ToList())
                if (child.gameObject.activeSelf) Activate(child.gameObject);
        }

        /// <summary>Awake on the first activation, OnEnable on each.</summary>
        internal static void Wake(Component c)
        {
            if (!c.awoken) { c.awoken = true; Send(c, "Awake"); }
            if (!(c is Behaviour b) || b.enabled) Send(c, "OnEnable");
        }

        internal static void Send(Component c, string message)
        {
            for (Type t = c.GetType(); t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (m == null) continue;
                try { m.Invoke(c, null); }
                catch (TargetInvocationException e) { Console.Error.WriteLine(e.InnerException); }
                return;
            }
        }

        static IEnumerable<MonoBehaviour> Running()
        {
            return objects.ToList().SelectMany(o => o.components.ToList()).OfType<MonoBehaviour>()
                .Where(b => !b.destroyed && b.enabled && b.awoken && b.gameObject.activeInHierarchy);
        }

        internal static void Invoke(MonoBehaviour target, string method, float delay) { invokes.Add((target, method, time + delay)); }

        /// <summary>Runs frames of 0.02 s for that many seconds, or until Application.Quit.</summary>
        public static void Run(float seconds)
        {
            for (int frame = 0; frame < Math.Round(seconds / 0.02f) && !quit; frame++) Frame(0.02f);
        }

        /// <summary>Start, Update, due Invokes, LateUpdate; then the scene load and the destroys asked for.</summary>
        static void Frame(float seconds)
        {
            Time.deltaTime = seconds * Time.timeScale;
            time += Time.deltaTime;
            foreach (MonoBehaviour b in Running())
                if (!b.started) { b.started = true; Send(b, "Start"); }
            foreach (MonoBehaviour b in Running().Where(b => b.started)) Send(b, "Update");
            var due = invokes.Where(i => i.due <= time).ToList();
            invokes.RemoveAll(i => i.due <= time);
            foreach (var i in due.Where(i => !i.target.destroyed)) Send(i.target, i.method);
            foreach (MonoBehaviour b in Running().Where(b => b.started)) Send(b, "LateUpdate");
            keysDown.Clear();
            while (pendingScene != null || pendingDestroy.Count > 0)
            {
                foreach (GameObject go in pendingDestroy.ToList()) DestroyNow(go);
                pendingDestroy.Clear();
                if (pendingScene == null) continue;
                string scene = pendingScene;
                pendingScene = null;
                foreach (GameObject go in objects.Where(o => o.transform.parent is null && !o.keep).ToList()) DestroyNow(go);
                Build(scenes[scene]);
            }
        }

        internal static void Destroy(GameObject go) { pendingDestroy.Add(go); }

        static void DestroyNow(GameObject go)
        {
            if (go.destroyed) return;
            foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
            foreach (Component c in go.components.Where(c => c.awoken)) Send(c, "OnDestroy");
            Forget(go);
            objects.Remove(go);
            go.transform.parent = null;
        }
    }

    public class Object
    {
        internal bool destroyed;
        private string objectName;
        public virtual string name { get { return objectName; } set { objectName = value; } }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return o != null; }
        public override bool Equals(object o) { return ReferenceEquals(this, o); }
        public override int GetHashCode() { return base.GetHashCode(); }
        /// <summary>
        /// Returns only the name, unlike Unity, whose Object.ToString adds the type in parentheses.
        /// </summary>
        public override string ToString() { return name; }

        /// <summary>
        /// A component passed here destroys its whole GameObject in this stub, unlike Unity, which
        /// removes only that component.
        /// </summary>
        public static void Destroy(Object obj) { Engine.Destroy(obj as GameObject ?? ((Component)obj).gameObject); }

        public static void DontDestroyOnLoad(Object obj) { (obj as GameObject ?? ((Component)obj).gameObject).keep = true; }

        /// <summary>Copies a GameObject with its components' fields and children into the scene.</summary>
        public static Object Instantiate(Object original)
        {
            GameObject copy = Copy((GameObject)original);
            copy.name = original.name + "(Clone)";
            if (copy.Wakes) Engine.Activate(copy);
            return copy;
        }

        static GameObject Copy(GameObject source)
        {
            GameObject go = new GameObject(source.name) { tag = source.tag, layer = source.layer, activeSelf = source.activeSelf };
            go.transform.localPosition = source.transform.localPosition;
            go.transform.rotation = source.transform.rotation;
            go.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components)
            {
                // The shallow copy leaves lists and references shared with the prefab in this
                // stub. Unity gives the clone its own copies and points references within the
                // copied hierarchy at the clone's objects.
                Component clone = (Component)c.MemberwiseClone();
                clone.gameObject = go;
                clone.awoken = false;
                if (clone is MonoBehaviour b) b.started = false;
                go.components.Add(clone);
            }
            foreach (Transform child in source.transform) Copy(child.gameObject).transform.parent = go.transform;
            return go;
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            IEnumerable<GameObject> active = Engine.objects.Where(o => o.activeInHierarchy);
            return type == typeof(GameObject) ? active.ToArray<Object>()
                : active.SelectMany(o => o.components).Where(type.IsInstanceOfType).ToArray<Object>();
        }

        public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool keep;
        public Transform transform;
        public string tag = "Untagged";
        public int layer;
        public bool activeSelf { get; internal set; } = true;

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy { get { return activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); } }

        /// <summary>Active, in the scene (not a prefab) and not in a scene still being built: its components wake now.</summary>
        internal bool Wakes { get { return activeInHierarchy && !Engine.building && Engine.objects.Contains(this); } }

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            // Deactivating sends no OnDisable in this stub, unlike Unity, which calls OnDisable on
            // the object's enabled behaviours.
            activeSelf = value;
            if (value && Wakes) Engine.Activate(this);
        }

        public T AddComponent<T>() where T : Component
        {
            T c = (T)Activator.CreateInstance(typeof(T));
            c.gameObject = this;
            components.Add(c);
            if (Wakes) Engine.Wake(c);
            return c;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

        /// <summary>This object's and its active descendants' components; nothing under an inactive object.</summary>
        public T[] GetComponentsInChildren<T>()
        {
            if (!activeSelf) return new T[0];
            return components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();
        }

        public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }

        public static GameObject FindGameObjectWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return FindObjectsOfType(typeof(GameObject)).Cast<GameObject>().Where(o => o.tag == tag).ToArray();
        }
    }

    public class Component : Object
    {
        internal bool awoken;
        public GameObject gameObject;
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// Changing enabled sends neither OnEnable nor OnDisable in this stub, unlike Unity, which
        /// sends them when the object is active.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        public void Invoke(string methodName, float time) { Engine.Invoke(this, methodName, time); }
    }

    /// <summary>World positions add the parents' positions and ignore their rotation and scale.</summary>
    public class Transform : Component, IEnumerable
    {
        internal List<Transform> children = new List<Transform>();
        private Transform parentTransform;
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Quaternion rotation;

        public Transform parent
        {
            get { return parentTransform; }
            set { parentTransform?.children.Remove(this); parentTransform = value; value?.children.Add(this); }
        }

        public Vector3 position
        {
            get { return parentTransform is null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform is null ? value : value - parentTransform.position; }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } }

        public Transform GetChild(int index) { return children[index]; }

        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

        public void LookAt(Transform target)
        {
            Vector3 d = target.position - position;
            float rad = 180 / MathF.PI;
            rotation = Quaternion.Euler(-MathF.Atan2(d.y, MathF.Sqrt(d.x * d.x + d.z * d.z)) * rad, MathF.Atan2(d.x, d.z) * rad, 0);
        }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float f) { return new Vector3(a.x * f, a.y * f, a.z * f); }
        public override string ToString() { return string.Format("({0:0.00}, {1:0.00}, {2:0.00})", x, y, z); }
    }

    /// <summary>A rotation kept as Euler angles in degrees, applied z, then x, then y, as Unity does.</summary>
    public struct Quaternion
    {
        private Vector3 angles;

        public static Quaternion Euler(float x, float y, float z) { return new Quaternion { angles = new Vector3(x, y, z) }; }

        public Vector3 eulerAngles { get { return new Vector3(Mathf.Repeat(angles.x, 360), Mathf.Repeat(angles.y, 360), Mathf.Repeat(angles.z, 360)); } }

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            float rad = MathF.PI / 180, z = q.angles.z * rad, x = q.angles.x * rad, y = q.angles.y * rad;
            v = new Vector3(v.x * MathF.Cos(z) - v.y * MathF.Sin(z), v.x * MathF.Sin(z) + v.y * MathF.Cos(z), v.z);
            v = new Vector3(v.x, v.y * MathF.Cos(x) - v.z * MathF.Sin(x), v.y * MathF.Sin(x) + v.z * MathF.Cos(x));
            return new Vector3(v.x * MathF.Cos(y) + v.z * MathF.Sin(y), v.y, -v.x * MathF.Sin(y) + v.z * MathF.Cos(y));
        }
    }

    public static class Mathf
    {
        public static float Repeat(float t, float length) { return t - MathF.Floor(t / length) * length; }
        public static float Lerp(float a, float b, float t) { return a + (b - a) * Math.Clamp(t, 0, 1); }
        public static float LerpAngle(float a, float b, float t)
        {
            float delta = Repeat(b - a, 360);
            return Lerp(a, a + (delta > 180 ? delta - 360 : delta), t);
        }
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime;
    }

    public static class Random
    {
        static System.Random random = new System.Random();
        /// <summary>min inclusive, max exclusive; min when they are equal.</summary>
        public static int Range(int min, int max) { return random.Next(min, max); }
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) { return Engine.keysDown.Contains(key); }
    }

    public static class Application
    {
        public static void LoadLevel(string name) { Engine.pendingScene = name; }
        public static void Quit() { Engine.quit = true; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in memory for this process, unlike Unity, which stores PlayerPrefs
        /// between runs.
        /// </summary>
        internal static Dictionary<string, int> values = new Dictionary<string, int>();
        public static void SetInt(string key, int value) { values[key] = value; }
        public static int GetInt(string key) { return values.GetValueOrDefault(key); }
        public static bool HasKey(string key) { return values.ContainsKey(key); }
    }

    /// <summary>Serves the prefabs the example registers; a registered prefab is an asset, out of the scene.</summary>
    public static class Resources
    {
        internal static OrderedDictionary<string, Object> assets = new OrderedDictionary<string, Object>();

        public static void Register(string path, GameObject prefab)
        {
            assets[path] = prefab;
            RemoveFromScene(prefab);
        }

        static void RemoveFromScene(GameObject go)
        {
            Engine.objects.Remove(go);
            foreach (Transform child in go.transform) RemoveFromScene(child.gameObject);
        }

        public static Object Load(string path) { return assets.GetValueOrDefault(path); }

        public static Object[] LoadAll(string path) { return assets.Where(a => a.Key.StartsWith(path + "/")).Select(a => a.Value).ToArray(); }
    }

    public static class LayerMask
    {
        public static int NameToLayer(string layerName) { return Array.IndexOf(new[] { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" }, layerName); }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Nothing is heard and isPlaying stays true until Stop in this stub, unlike Unity, where
        /// it turns false once a non-looping clip ends.
        /// </summary>
        public void Play() { isPlaying = true; Console.WriteLine("AudioSource plays " + clip.name); }
        public void Stop() { isPlaying = false; }
    }

    public class Projector : Behaviour { }

    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }
}
