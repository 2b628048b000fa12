// Stand-in for the game engine's player loop, scenes and input (UnityEngine,
// UnityEngine.SceneManagement): life-cycle messages, frames, coroutines, scene loading, Time,
// Input, Application, Debug. Written from what the game's scripts call; not the engine's code.
// Members marked "host side" are for the example host and tests, which play the engine's part.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> toDestroy = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<SceneManagement.AsyncOperationLoad> loads = new List<SceneManagement.AsyncOperationLoad>();
        static readonly List<Action> builders = new List<Action>();
        static bool building;
        internal static int frameCount;

        /// <summary>Host side: the live objects, in creation order.</summary>
        public static IEnumerable<GameObject> Objects => objects.Where(o => o.Alive);

        /// <summary>Host side: the builder that creates build index i's objects.</summary>
        public static void RegisterScene(Action build) => builders.Add(build);
        internal static int SceneCount => builders.Count;

        /// <summary>Host side: forgets every object, scene and input, for a fresh start.</summary>
        public static void Reset()
        {
            foreach (var o in objects) o.destroyed = true;
            objects.Clear(); toDestroy.Clear(); coroutines.Clear(); loads.Clear(); builders.Clear();
            Input.touches = new Touch[0]; Input.mouseScrollDelta = Vector2.zero; Input.mouseUp = false;
            Time.time = 0; Application.loadedLevel = 0;
        }

        /// <summary>Host side: loads a scene at once, as the built game does with scene 0.</summary>
        public static void LoadScene(int index)
        {
            foreach (var go in objects.Where(o => !o.transform.root.gameObject.keep).ToList()) Remove(go);
            Application.loadedLevel = index;
            int first = objects.Count;
            building = true;
            try { builders[index](); }
            finally { building = false; }
            // References are wired by now; Awake and OnEnable run in creation order.
            foreach (var go in objects.Skip(first).ToList())
                if (go.Alive && go.activeInHierarchy)
                    foreach (var c in go.components.ToList()) Wake(c);
        }

        internal static void Activate(GameObject go)
        {
            foreach (var o in go.Tree().ToList())
                if (o.activeInHierarchy)
                    foreach (var c in o.components.ToList()) Wake(c);
        }

        internal static void Wake(Component c)
        {
            if (building || !(c is MonoBehaviour mb) || !c.Alive) return;
            if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
            Call(mb, "OnEnable");
        }

        static MethodInfo Find(Type t, string name, int args)
        {
            for (; t != null; t = t.BaseType)
            {
                var m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args);
                if (m != null) return m;
            }
            return null;
        }

        /// <summary>Runs an engine message found by name, public or private; an IEnumerator result runs as a coroutine.</summary>
        internal static bool Call(MonoBehaviour mb, string name, params object[] args)
        {
            var m = Find(mb.GetType(), name, args.Length);
            if (m == null) return false;
            try
            {
                if (m.Invoke(mb, args) is IEnumerator routine) mb.StartCoroutine(routine);
            }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
            return true;
        }

        /// <summary>Host side: sends a message (OnApplicationPause, OnApplicationQuit …) to every active object.</summary>
        public static void SendMessageToAll(string name, params object[] args)
        {
            foreach (var go in objects.ToList())
                if (go.Alive && go.activeInHierarchy)
                    foreach (var mb in go.components.OfType<MonoBehaviour>().ToList()) Call(mb, name, args);
        }

        /// <summary>Host side: runs one frame of deltaTime seconds.</summary>
        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            foreach (var load in loads.ToList())
            {
                if (load.progress < 0.9f) load.progress = Math.Min(0.9f, load.progress + 3 * deltaTime);
                else if (load.allowSceneActivation)
                {
                    loads.Remove(load);
                    LoadScene(load.sceneIndex);
                    load.progress = 1;
                }
            }
            var live = objects.Where(o => o.Alive && o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
            foreach (var mb in live.Where(m => m.awoken && !m.started).ToList())
                if (mb.Alive && mb.gameObject.activeInHierarchy) { mb.started = true; Call(mb, "Start"); }
            foreach (var mb in live)
                if (mb.started && mb.enabled && mb.Alive && mb.gameObject.activeInHierarchy) Call(mb, "Update");
            foreach (var co in coroutines.ToList())
                if (co.owner.Alive && !co.done && co.startFrame != frameCount && co.owner.gameObject.activeInHierarchy) co.Resume();
            foreach (var o in toDestroy.ToList())
            {
                if (o is GameObject go) Remove(go);
                else if (o is Component c) { c.removed = true; c.gameObject?.components.Remove(c); }
                else o.destroyed = true;
            }
            toDestroy.Clear();
            coroutines.RemoveAll(c => !c.owner.Alive || c.done);
            Input.EndFrame();
            frameCount++;
        }

        static void Remove(GameObject go)
        {
            foreach (var o in go.Tree().ToList()) { o.destroyed = true; objects.Remove(o); }
            go.transform.SetParent(null);
        }
    }

    public class Coroutine
    {
        internal readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal int startFrame;
        internal bool done;
        float waitUntil = -1;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
            startFrame = Engine.frameCount;
        }

        internal void Resume()
        {
            if (waitUntil >= 0 && Time.time < waitUntil - 1e-4f) return;
            waitUntil = -1;
            Step();
        }

        internal void Step()
        {
            while (stack.Count > 0)
            {
                var top = stack.Peek();
                if (!top.MoveNext()) { stack.Pop(); continue; }
                if (top.Current is WaitForSeconds w) waitUntil = Time.time + w.seconds;
                else if (top.Current is IEnumerator nested) { stack.Push(nested); continue; }
                return;
            }
            done = true;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Time
    {
        public static float deltaTime = 1 / 30f;
        public static float time;
    }

    public enum RuntimePlatform { Android, IPhonePlayer, WindowsPlayer, WindowsEditor }

    public static class Application
    {
        public static int loadedLevel;
        public static bool isEditor => false;
        public static RuntimePlatform platform = RuntimePlatform.Android;
        public static string persistentDataPath = Path.Combine(Path.GetTempPath(), "game-data");
    }

    public struct Touch
    {
        public Vector2 position;
    }

    public static class Input
    {
        internal static bool mouseUp;
        public static Vector2 mouseScrollDelta;
        public static Vector3 mousePosition;

        public static Touch[] touches { get; internal set; } = new Touch[0];
        public static int touchCount => touches.Length;
        public static bool GetMouseButtonUp(int button) => button == 0 && mouseUp;

        /// <summary>Host side: fingers down (or moved) at these positions; the first moves the mouse.</summary>
        public static void SetTouches(params Vector2[] positions)
        {
            touches = positions.Select(p => new Touch { position = p }).ToArray();
            if (positions.Length > 0) mousePosition = positions[0];
        }

        /// <summary>Host side: lifts the fingers; the next frame still counts them and reports the button up.</summary>
        public static void Release() { if (touches.Length > 0) mouseUp = true; }

        internal static void EndFrame()
        {
            if (mouseUp) { mouseUp = false; touches = new Touch[0]; }
            mouseScrollDelta = Vector2.zero;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier => Environment.MachineName;
    }

    public static class PlayerPrefs
    {
        // The game keeps nothing in PlayerPrefs; its saves are in ES3.
        public static void DeleteAll() => Debug.Log("PlayerPrefs deleted");
    }

    public class AsyncOperation
    {
        public float progress { get; internal set; }
        public bool allowSceneActivation = true;
        public bool isDone => progress >= 1;
    }
}

namespace UnityEngine.SceneManagement
{
    internal class AsyncOperationLoad : AsyncOperation
    {
        internal int sceneIndex;
    }

    public static class SceneManager
    {
        public static int sceneCountInBuildSettings => Engine.SceneCount;

        /// <summary>Progress grows over a few frames (0.3 s) to 0.9 and waits there until activation is allowed.</summary>
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            var op = new AsyncOperationLoad { sceneIndex = sceneBuildIndex };
            Engine.loads.Add(op);
            return op;
        }
    }
}
