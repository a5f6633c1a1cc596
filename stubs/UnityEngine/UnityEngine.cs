// Stand-in for the Unity engine (namespace UnityEngine), not the engine itself: only the members
// that the game's scripts and the player call. Engine keeps the loaded scene's objects and runs the
// frames; what a person would see or hear is printed as one console line.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The host's side: the scenes, the frame loop, coroutines and invokes.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> waking = new List<MonoBehaviour>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly List<Invocation> invocations = new List<Invocation>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static (string name, Action build)[] scenes;
        static int frame;
        internal static int? pendingScene;

        public static bool quit;

        public static IEnumerable<GameObject> Objects => objects;

        class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public float due, repeat;
        }

        /// <summary>
        /// Drops whatever ran before and loads the first of the scenes, which the other loads name
        /// by index or name.
        /// </summary>
        public static void Start(params (string name, Action build)[] sceneList)
        {
            scenes = sceneList;
            objects.ForEach(o => o.kept = false);
            quit = false;
            Time.timeScale = 1f;
            AudioListener.pause = false;
            Load(0);
        }

        public static void Frame(float step)
        {
            frame++;
            Time.deltaTime = step * Time.timeScale;
            Time.time += Time.deltaTime;

            List<MonoBehaviour> running = behaviours.Where(b => b.enabled && b.gameObject.activeInHierarchy).ToList();
            foreach (MonoBehaviour b in running.Where(b => !b.started))
            {
                b.started = true;
                Call(b, "Start");
            }
            running.ForEach(b => { if (b.enabled) Call(b, "Update"); });

            foreach (Invocation i in invocations.ToList())
            {
                if (i.due <= Time.time)
                {
                    if (i.repeat < 0f) invocations.Remove(i); else i.due += i.repeat;
                    Call(i.owner, i.method);
                }
            }

            foreach (Coroutine c in routines.ToList())
            {
                if (!c.endOfFrame && c.frame < frame && (c.resumeAt < 0f || c.resumeAt <= Time.time)) Step(c);
            }
            foreach (Coroutine c in routines.Where(c => c.endOfFrame).ToList())
            {
                Step(c);
            }

            if (pendingScene.HasValue)
            {
                Load(pendingScene.Value);
            }
        }

        internal static int SceneIndex(string name) => Array.FindIndex(scenes, s => s.name == name);

        static void Load(int index)
        {
            pendingScene = null;
            objects.Where(o => !o.kept).SelectMany(o => o.components.Prepend<Object>(o)).ToList().ForEach(o => o.destroyed = true);
            objects.RemoveAll(o => o.destroyed);
            behaviours.RemoveAll(b => !b);
            routines.RemoveAll(c => !c.owner);
            invocations.RemoveAll(i => !i.owner);
            Debug.Log("Scene: " + scenes[index].name);
            scenes[index].build();
            // Every field of the scene is set before the first Awake, as when the engine loads a
            // scene file.
            foreach (MonoBehaviour b in waking.ToList())
            {
                // Unlike Unity, which calls Awake only for components on active objects, this loop
                // wakes every behaviour added during the build, including those on objects the
                // build hid.
                Call(b, "Awake");
            }
            waking.Clear();
        }

        internal static void Added(Component component)
        {
            if (component is MonoBehaviour b)
            {
                behaviours.Add(b);
                // A behaviour added after a scene load waits in this list until the next load for
                // its Awake. Unity calls Awake during AddComponent when the object is active.
                waking.Add(b);
            }
        }

        /// <summary>
        /// Runs a handler the way the engine does: an exception is printed and the game goes on.
        /// </summary>
        public static void Safe(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Console.WriteLine((e is TargetInvocationException t ? t.InnerException : e).ToString());
            }
        }

        internal static void Call(MonoBehaviour b, string name)
        {
            if (!methods.TryGetValue((b.GetType(), name), out MethodInfo m))
            {
                for (Type t = b.GetType(); m == null && t != null; t = t.BaseType)
                {
                    m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                methods[(b.GetType(), name)] = m;
            }
            if (m != null)
            {
                Safe(() => m.Invoke(b, null));
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = owner, routine = routine };
            routines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            bool more = false;
            Safe(() => more = c.routine.MoveNext());
            if (!more)
            {
                routines.Remove(c);
                return;
            }
            c.frame = frame;
            c.resumeAt = c.routine.Current is WaitForSeconds w ? Time.time + w.seconds : -1f;
            c.endOfFrame = c.routine.Current is WaitForEndOfFrame;
        }

        internal static void Invoke(MonoBehaviour owner, string method, float time, float repeat)
        {
            invocations.Add(new Invocation { owner = owner, method = method, due = Time.time + time, repeat = repeat });
        }
    }

    public class Object
    {
        public string name;
        internal bool destroyed;

        public static implicit operator bool(Object o) => o != null && !o.destroyed;

        /// <summary>
        /// Unlike Unity, which also accepts a component and keeps its object, this cast throws for
        /// anything but a GameObject.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            ((GameObject)target).kept = true;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;

        public GameObject parent { get; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (parent == null || parent.activeInHierarchy);

        public GameObject(string name, GameObject parent = null)
        {
            this.name = name;
            this.parent = parent;
            Engine.objects.Add(this);
        }

        public void SetActive(bool value)
        {
            // Unlike Unity, deactivating here calls no OnDisable or OnEnable and does not stop the
            // object's coroutines; only the flag changes.
            activeSelf = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { name = name, gameObject = this };
            components.Add(component);
            Engine.Added(component);
            return component;
        }

        public T GetComponent<T>() => GetComponents<T>().FirstOrDefault();

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);

        public void Invoke(string methodName, float time) => Engine.Invoke(this, methodName, time, -1f);

        public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.Invoke(this, methodName, time, repeatRate);
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal int frame;
        internal float resumeAt;
        internal bool endOfFrame;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class WaitForEndOfFrame
    {
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeScale { get; set; } = 1f;
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        public static void InitState(int seed) => random = new System.Random(seed);

        public static int Range(int min, int max) => min < max ? random.Next(min, max) : min;

        public static float Range(float min, float max) => min + (max - min) * (float)(random.Next() / (double)(int.MaxValue - 1));
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);

        public static float Round(float f) => (float)Math.Round(f);
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Color
    {
        public float r, g, b;

        public Color(float r, float g, float b)
        {
            this.r = r;
            this.g = g;
            this.b = b;
        }

        public override string ToString() => "(" + r + ", " + g + ", " + b + ")";
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    /// <summary>
    /// Kept in a small file beside the program, so the values survive a restart.
    /// </summary>
    public static class PlayerPrefs
    {
        static readonly string file = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");

        static Dictionary<string, int> Read() => File.Exists(file)
            ? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue) => Read().TryGetValue(key, out int value) ? value : defaultValue;

        public static void SetInt(string key, int value)
        {
            Dictionary<string, int> values = Read();
            values[key] = value;
            File.WriteAllLines(file, values.Select(p => p.Key + "=" + p.Value));
        }
    }

    public static class Application
    {
        public static void Quit()
        {
            Debug.Log("Application quits");
            // Only a flag is set here; in a built player, Unity closes the application.
            Engine.quit = true;
        }

        public static void OpenURL(string url)
        {
            Debug.Log("Open URL: " + url);
        }
    }

    public class Sprite : Object
    {
        public Sprite(string name)
        {
            this.name = name;
        }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name)
        {
            this.name = name;
        }
    }

    public static class AudioListener
    {
        static bool paused;

        /// <summary>
        /// Pauses every sound of the game at once.
        /// </summary>
        public static bool pause
        {
            get => paused;
            set
            {
                if (paused != value) Debug.Log(value ? "Sound: all paused" : "Sound: all resumed");
                paused = value;
            }
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        internal bool playing;

        public void Play()
        {
            playing = true;
            Debug.Log("Sound: " + name + " plays " + clip?.name + " at volume " + volume + (AudioListener.pause ? " (paused)" : ""));
        }

        public void Stop()
        {
            if (playing) Debug.Log("Sound: " + name + " stops");
            playing = false;
        }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value)
        {
            if (!bools.TryGetValue(name, out bool old) || old != value) Debug.Log("Animator: " + name + " = " + value);
            bools[name] = value;
        }
    }
}
