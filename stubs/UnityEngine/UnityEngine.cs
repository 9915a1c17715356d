// Stand-in for the Unity engine (UnityEngine): only the members that src/, the example and the tests call, and the host's frame step.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public static class Engine
    {
        internal const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        internal static List<GameObject> objects = new();
        internal static List<MonoBehaviour> fresh = new();
        internal static List<(float at, MonoBehaviour target, string name)> invokes = new();
        internal static float time;

        // Start on new behaviours, Update on all, then due Invoke calls and a scene load.
        public static void Step(float deltaTime)
        {
            var started = fresh.ToList();
            fresh.Clear();
            started.ForEach(b => Send(b, "Start"));
            objects.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList().ForEach(b => Send(b, "Update"));
            time += deltaTime;
            foreach (var i in invokes.Where(i => i.at <= time).ToList())
            {
                invokes.Remove(i);
                Send(i.target, i.name);
            }
            SceneManagement.SceneManager.Finish();
        }

        public static void Reset()
        {
            Drop(true);
            invokes.Clear();
            PlayerPrefs.DeleteAll();
        }

        internal static void Drop(bool all)
        {
            foreach (var o in objects.Where(o => o.transform.parent == null && (all || !o.keep)).ToList()) Object.Destroy(o);
        }

        internal static void Send(object target, string name)
        {
            for (var t = target.GetType(); t != null; t = t.BaseType)
            {
                if (t.GetMethod(name, Declared, null, Type.EmptyTypes, null) is MethodInfo m)
                {
                    m.Invoke(target, null);
                    return;
                }
            }
        }
    }

    public class Object
    {
        public string name { get; set; }

        /// <summary>
        /// Component fields are copied shallowly and Awake is not sent to the copies, whereas Unity
        /// remaps references inside the copied hierarchy and runs Awake on an active copy.
        /// </summary>
        public static GameObject Instantiate(GameObject original) => original.Copy(original.name + "(Clone)");

        /// <summary>
        /// This acts at once, sending OnDestroy now, and casts to GameObject, so passing a
        /// component throws here. Unity waits for the end of the frame and removes just that
        /// component.
        /// </summary>
        public static void Destroy(Object obj)
        {
            var g = (GameObject)obj;
            g.transform.children.ToList().ForEach(c => Destroy(c.gameObject));
            g.transform.SetParent(null);
            Engine.objects.Remove(g);
            foreach (var c in g.components)
            {
                Engine.fresh.Remove(c as MonoBehaviour);
                Engine.Send(c, "OnDestroy");
            }
        }

        public static void DontDestroyOnLoad(Object target) => ((target as Component)?.gameObject ?? (GameObject)target).keep = true;

        /// <summary>
        /// This also returns components on inactive objects, which Unity's FindObjectOfType skips.
        /// </summary>
        public static T FindObjectOfType<T>() where T : Object => Engine.objects.SelectMany(o => o.components).OfType<T>().FirstOrDefault();
    }

    public class GameObject : Object
    {
        internal List<Component> components = new();
        internal bool keep;

        public GameObject(string name)
        {
            this.name = name;
            Engine.objects.Add(this);
            AddComponent<Transform>();
        }

        public GameObject gameObject => this;
        public Transform transform => (Transform)components[0];
        public bool activeSelf { get; private set; } = true;

        /// <summary>
        /// Only the flag changes: no OnEnable or OnDisable runs, and Engine.Step still updates the
        /// object's behaviours, unlike Unity.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        // Adds required components, fills null serialized fields as the serializer does, runs Awake.
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (!components.Any(r.type.IsInstanceOfType)) AddComponent(r.type);
            var c = (Component)Activator.CreateInstance(type);
            for (var t = type; t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(Engine.Declared))
                {
                    var ft = f.FieldType;
                    if (f.GetValue(c) == null && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && (ft.IsArray || ft.IsDefined(typeof(SerializableAttribute), false)))
                        f.SetValue(c, ft.IsArray ? Array.CreateInstance(ft.GetElementType(), 0) : ft == typeof(string) ? "" : Activator.CreateInstance(ft));
                }
            Add(c);
            Engine.Send(c, "Awake");
            return c;
        }

        void Add(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour b) Engine.fresh.Add(b);
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public void SendMessage(string methodName) => components.ToList().ForEach(c => Engine.Send(c, methodName));

        internal GameObject Copy(string copyName)
        {
            var copy = new GameObject(copyName) { activeSelf = activeSelf };
            copy.transform.localPosition = transform.localPosition;
            foreach (var c in components.Skip(1)) copy.Add(c.Clone());
            foreach (var child in transform.children) child.gameObject.Copy(child.gameObject.name).transform.SetParent(copy.transform);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T[] GetComponentsInChildren<T>(bool includeInactive) => transform.Tree(includeInactive).SelectMany(g => g.components.OfType<T>()).ToArray();

        internal Component Clone() => (Component)MemberwiseClone();
    }

    public class Transform : Component
    {
        internal List<Transform> children = new();
        public Transform parent { get; private set; }
        public Vector3 localPosition;
        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform p) => SetParent(p, true);

        // There is no world space here, so worldPositionStays changes nothing.
        public void SetParent(Transform p, bool worldPositionStays)
        {
            parent?.children.Remove(this);
            parent = p;
            p?.children.Add(this);
        }

        internal IEnumerable<GameObject> Tree(bool includeInactive) => !includeInactive && !gameObject.activeSelf ? new GameObject[0]
            : children.SelectMany(c => c.Tree(includeInactive)).Prepend(gameObject);
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time) => Engine.invokes.Add((Engine.time + time, this, methodName));

        // Runs the routine straight through, nested routines included.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            while (routine.MoveNext())
                if (routine.Current is IEnumerator nested) StartCoroutine(nested);
            return new Coroutine();
        }
    }

    public class Coroutine { }

    public class Renderer : Component { public Material sharedMaterial; }

    public class Material : Object { public Shader shader; }

    public class Shader : Object
    {
        /// <summary>
        /// Any name gives a new shader, even an unknown one, where Unity returns null when no
        /// shader has that name.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip) => Console.WriteLine("AudioSource.PlayOneShot: " + clip.name);
    }

    public class Collider : Component { }

    public struct Vector3
    {
        public float x, y, z;
        public static Vector3 zero => new Vector3();
    }

    public struct Color
    {
        public static Color black => new Color();
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in memory for this process, while Unity saves them to disk.
        /// </summary>
        static Dictionary<string, object> prefs = new();
        public static int GetInt(string key, int defaultValue) => prefs.TryGetValue(key, out var v) ? (int)v : defaultValue;
        public static void SetInt(string key, int value) => prefs[key] = value;
        public static string GetString(string key, string defaultValue) => prefs.TryGetValue(key, out var v) ? (string)v : defaultValue;
        public static void SetString(string key, string value) => prefs[key] = value;
        public static void DeleteAll() => prefs.Clear();
    }

    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static void Quit() => Console.WriteLine("Application.Quit");
    }

    public static class JsonUtility
    {
        public static T FromJson<T>(string json) => string.IsNullOrEmpty(json) ? default(T) : JsonSerializer.Deserialize<T>(json, new JsonSerializerOptions { IncludeFields = true });
    }

    public static class Debug
    {
        public static void LogWarning(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine(message);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public readonly Type type;
        public RequireComponent(Type type) { this.type = type; }
    }

    public class AndroidJavaClass
    {
        readonly string className;
        public AndroidJavaClass(string className) { this.className = className; }
        /// <summary>
        /// The call is only printed, where Unity invokes the static Java method through JNI.
        /// </summary>
        public void CallStatic(string methodName, params object[] args) => Console.WriteLine(className + "." + methodName + "(" + string.Join(", ", args) + ")");
    }
}

namespace UnityEngine.Events
{
    [Serializable]
    public class UnityEvent
    {
        Action calls;
        public void AddListener(Action call) => calls += call;
        public void Invoke() => calls?.Invoke();
    }

    [Serializable]
    public class UnityEvent<T0>
    {
        Action<T0> calls;
        public void AddListener(Action<T0> call) => calls += call;
        public void Invoke(T0 arg0) => calls?.Invoke(arg0);
    }

    [Serializable]
    public class UnityEvent<T0, T1, T2>
    {
        Action<T0, T1, T2> calls;
        public void AddListener(Action<T0, T1, T2> call) => calls += call;
        public void Invoke(T0 arg0, T1 arg1, T2 arg2) => calls?.Invoke(arg0, arg1, arg2);
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour { public string text; }

    public class InputField : Behaviour
    {
        string value = "";
        public Events.UnityEvent<string> onValueChanged = new();

        // A new text raises onValueChanged, as typing does.
        public string text
        {
            get => value;
            set { if (this.value != value) onValueChanged.Invoke(this.value = value); }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    // As in the engine, a scene loads at the end of the frame.
    public static class SceneManager
    {
        static string loading;

        /// <summary>
        /// Any name is accepted, while Unity logs an error and loads nothing for a scene that is
        /// not in the build.
        /// </summary>
        public static void LoadScene(string sceneName) => loading = sceneName;

        internal static void Finish()
        {
            if (loading == null) return;
            Engine.Drop(false);
            Console.WriteLine("Scene loaded: " + loading);
            loading = null;
        }
    }
}
