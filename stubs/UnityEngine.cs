// A plain stand-in of the game engine's object model, not the engine itself: only the types and
// members that the scripts in src/ call, and a frame loop (Engine) that example/ drives in simulated time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Component
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        internal Transform parent;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform Find(string name) => children.Find(child => child.gameObject.name == name);
    }

    public class GameObject
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        private readonly List<Component> components = new List<Component>();
        public string name;
        public bool activeSelf { get; private set; }
        public Transform transform { get; }

        public GameObject(string name, GameObject parent = null, bool active = true)
        {
            this.name = name;
            activeSelf = active;
            transform = AddComponent<Transform>();
            if (parent != null)
            {
                transform.parent = parent.transform;
                parent.transform.children.Add(transform);
            }
            all.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            if (component is MonoBehaviour behaviour)
            {
                Engine.behaviours.Add(behaviour);
            }
            return component;
        }

        public T GetComponent<T>() => (T)(object)components.Find(component => component is T);

        public void SetActive(bool value)
        {
            activeSelf = value;
            Engine.Sync(this);
        }

        public static GameObject Find(string name) => all.Find(found => found.name == name && found.activeInHierarchy);
    }

    public class MonoBehaviour : Component
    {
        internal bool enabledInLoop;
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = this, routine = routine };
            Engine.Step(coroutine);
            return coroutine;
        }

        public void StopCoroutine(IEnumerator routine) => Engine.coroutines.RemoveAll(running => running.routine == routine);

        /// <summary>
        /// This stub writes to standard error, whereas Unity's print logs to the Unity console like
        /// Debug.Log.
        /// </summary>
        public static void print(object message) => Console.Error.WriteLine(message);

        internal void Call(string method)
        {
            GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)?.Invoke(this, null);
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal int frame;
        internal float resumeAt;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    // The frame loop: OnEnable when an object becomes active in the hierarchy, Start once before the first
    // Update, Update each frame, then the coroutines that are due; time moves a fixed step a frame. A frame
    // begins with its Update phase: what yields before it (in Start, or in a command) resumes in that frame.
    public static class Engine
    {
        public const float FrameTime = 0.02f;
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static int frame;

        public static void Reset()
        {
            GameObject.all.Clear();
            behaviours.Clear();
            coroutines.Clear();
            PlayerPrefs.DeleteAll();
            frame = 0;
            Time.time = 0;
        }

        internal static void Sync(GameObject changed)
        {
            foreach (var behaviour in behaviours.ToArray())
            {
                bool active = behaviour.gameObject.activeInHierarchy;
                if ((changed != null && !IsWithin(behaviour.transform, changed.transform)) || active == behaviour.enabledInLoop)
                {
                    continue;
                }
                behaviour.enabledInLoop = active;
                if (active)
                {
                    behaviour.Call("OnEnable");
                }
                else
                {
                    // Deactivation here only drops the behaviour's coroutines. This stub never
                    // calls OnDisable, which Unity calls when a behaviour's object leaves the
                    // active hierarchy.
                    coroutines.RemoveAll(running => running.owner == behaviour);
                }
            }
        }

        private static bool IsWithin(Transform transform, Transform root)
        {
            for (; transform != null; transform = transform.parent)
            {
                if (transform == root)
                {
                    return true;
                }
            }
            return false;
        }

        internal static void Step(Coroutine coroutine)
        {
            coroutines.Remove(coroutine);
            if (coroutine.routine.MoveNext())
            {
                coroutine.frame = frame;
                coroutine.resumeAt = Time.time + (coroutine.routine.Current is WaitForSeconds wait ? wait.seconds : 0);
                coroutines.Add(coroutine);
            }
        }

        public static void Frame()
        {
            Sync(null);
            foreach (var behaviour in behaviours.ToArray())
            {
                if (behaviour.enabledInLoop && !behaviour.started)
                {
                    behaviour.started = true;
                    // Awake is never called in this stub. Unity calls it before OnEnable and
                    // Start.
                    behaviour.Call("Start");
                }
            }
            frame += 1;
            foreach (var behaviour in behaviours.ToArray())
            {
                if (behaviour.enabledInLoop)
                {
                    behaviour.Call("Update");
                }
            }
            foreach (var coroutine in coroutines.ToArray())
            {
                if (coroutines.Contains(coroutine) && coroutine.frame < frame && Time.time >= coroutine.resumeAt)
                {
                    Step(coroutine);
                }
            }
            // The clock moves a fixed 0.02 s per frame, whereas Unity's Time.time follows real
            // elapsed time.
            Time.time += FrameTime;
        }

        public static void Run(float seconds)
        {
            for (float end = Time.time + seconds; Time.time < end;)
            {
                Frame();
            }
        }

        public static void Quit()
        {
            foreach (var behaviour in behaviours.ToArray())
            {
                behaviour.Call("OnApplicationQuit");
            }
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
    }

    public static class Screen
    {
        /// <summary>
        /// Settable here. In Unity, Screen.width and Screen.height are read-only.
        /// </summary>
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in memory, so nothing survives the process, unlike Unity, which saves
        /// PlayerPrefs between runs.
        /// </summary>
        private static readonly Dictionary<string, int> values = new Dictionary<string, int>();
        public static void SetInt(string key, int value) => values[key] = value;
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void DeleteKey(string key) => values.Remove(key);
        public static void DeleteAll() => values.Clear();
    }

    public static class Mathf
    {
        public static float Sin(float f) => (float)Math.Sin(f);
        public static int Abs(int value) => Math.Abs(value);
        public static int RoundToInt(float f) => (int)Math.Round(f);
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y);
    }

    public struct Vector2Int
    {
        public int x, y;
        public Vector2Int(int x, int y) { this.x = x; this.y = y; }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color grey => new Color(0.5f, 0.5f, 0.5f, 1);
    }

    public class Sprite
    {
        public string name;
    }

    public class AudioSource : Component
    {
        public float volume = 1;
        public float pitch = 1;
        /// <summary>
        /// Starts out as playing without any Play call or clip. In Unity, isPlaying is true only
        /// while a clip actually plays.
        /// </summary>
        public bool isPlaying { get; private set; } = true;
        public void Pause() => isPlaying = false;
        public void UnPause() => isPlaying = true;
    }
}

namespace UnityEngine.SceneManagement
{
}
