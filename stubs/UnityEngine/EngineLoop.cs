// Stand-in for Unity's engine player loop (Unity itself can't be had here): EngineLoop.Step runs one
// frame at a fixed 1/30 s (Start, Update, coroutines and Invoke timers, LateUpdate, destroys, scene
// load, input reset); Life calls the scripts' messages by name as Unity does; Time, Input and
// SceneManager are fed by it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineLoop
    {
        public const float FrameStep = 1f / 30f;
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static double now;
        private static readonly List<MonoBehaviour> frameList = new List<MonoBehaviour>();
        private static readonly List<Invocation> invokes = new List<Invocation>();
        private static readonly List<Object> doomed = new List<Object>();
        private static bool anyDead;
        private static string pendingScene;
        private static AsyncOperation pendingOp;

        private sealed class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public double due;
            public float rate;
            public bool gone;
        }

        public static bool QuitRequested { get; set; }
        public static IReadOnlyList<GameObject> Roots => roots;

        public static void Step()
        {
            now += FrameStep;
            if (anyDead)
            {
                frameList.RemoveAll(b => b.dead);
                Camera.all.RemoveAll(c => c.dead);
                anyDead = false;
            }
            MonoBehaviour[] list = frameList.ToArray();
            foreach (MonoBehaviour b in list)
            {
                if (b.live && !b.started)
                {
                    b.started = true;
                    Life.Call(b, Life.Of(b).Start, null);
                }
            }
            foreach (MonoBehaviour b in list)
            {
                if (b.live && b.started)
                {
                    Life.Call(b, Life.Of(b).Update, null);
                }
            }
            RunCoroutines();
            RunInvokes();
            foreach (MonoBehaviour b in list)
            {
                if (b.live && b.started)
                {
                    Life.Call(b, Life.Of(b).LateUpdate, null);
                }
            }
            FlushDestroys();
            LoadPendingScene();
            Input.EndFrame();
        }

        // Destroys every scene object and zeroes time (tests call it between tests).
        public static void Reset()
        {
            foreach (GameObject g in roots.ToArray())
            {
                DestroyNow(g);
            }
            roots.Clear();
            frameList.Clear();
            coroutines.Clear();
            invokes.Clear();
            doomed.Clear();
            Camera.all.Clear();
            Resources.cache.Clear();
            pendingScene = null;
            now = 0;
            QuitRequested = false;
            Input.EndFrame();
            Input.SetMousePosition(Vector3.zero);
        }

        internal static void Register(Component c)
        {
            if (c is MonoBehaviour mb && Life.Of(mb).perFrame)
            {
                frameList.Add(mb);
            }
            else if (c is Camera cam)
            {
                Camera.all.Add(cam);
            }
        }

        internal static void AddInvoke(MonoBehaviour b, string method, float time, float rate)
        {
            invokes.Add(new Invocation { owner = b, method = method, due = now + time, rate = rate });
        }

        internal static void CancelInvokes(MonoBehaviour b, string method)
        {
            foreach (Invocation inv in invokes)
            {
                if (ReferenceEquals(inv.owner, b) && (method == null || inv.method == method))
                {
                    inv.gone = true;
                }
            }
            invokes.RemoveAll(i => i.gone);
        }

        private static void RunInvokes()
        {
            foreach (Invocation inv in invokes.ToArray())
            {
                if (inv.gone || inv.owner.dead)
                {
                    inv.gone = true;
                    continue;
                }
                if (now + 1e-6 < inv.due)
                {
                    continue;
                }
                if (inv.rate > 0)
                {
                    inv.due += inv.rate;
                }
                else
                {
                    inv.gone = true;
                }
                MethodInfo m = Life.Find(inv.owner.GetType(), inv.method, false);
                if (m == null)
                {
                    Debug.LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.method + " couldn't be called.");
                }
                Life.Call(inv.owner, m, null);
            }
            invokes.RemoveAll(i => i.gone);
        }

        internal static void Advance(Coroutine co)
        {
            try
            {
                if (co.routine.MoveNext())
                {
                    co.wait = co.routine.Current;
                }
                else
                {
                    co.done = true;
                }
            }
            catch (Exception e)
            {
                co.done = true;
                Debug.LogException(e);
            }
        }

        private static void RunCoroutines()
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done || co.owner.dead)
                {
                    co.done = true;
                    continue;
                }
                // Only an AsyncOperation that is not done holds a coroutine back here. Any other
                // yielded value lets it run again on the next Step, so a yielded WaitForSeconds
                // does not wait its time in this stub, unlike Unity, which waits out the given
                // seconds.
                if (co.wait is AsyncOperation op && !op.isDone)
                {
                    continue;
                }
                Advance(co);
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal static void StopCoroutines(MonoBehaviour b)
        {
            foreach (Coroutine co in coroutines)
            {
                if (ReferenceEquals(co.owner, b))
                {
                    co.done = true;
                }
            }
        }

        internal static void QueueDestroy(Object o)
        {
            if (!(o is null) && !o.dead && !doomed.Contains(o))
            {
                doomed.Add(o);
            }
        }

        private static void FlushDestroys()
        {
            while (doomed.Count > 0)
            {
                Object o = doomed[0];
                doomed.RemoveAt(0);
                DestroyNow(o);
            }
        }

        // OnDisable then OnDestroy for the object and its children, then it is gone (== null).
        internal static void DestroyNow(Object o)
        {
            if (o.dead)
            {
                return;
            }
            anyDead = true;
            if (o is GameObject g)
            {
                var all = new List<GameObject>();
                Subtree(g, all);
                foreach (GameObject x in all)
                {
                    x.activeH = false;
                }
                foreach (GameObject x in all)
                {
                    foreach (Component c in x.components.ToArray())
                    {
                        DestroyComponent(c);
                    }
                    x.dead = true;
                }
                Transform p = g.transform.parentT;
                if (p is null)
                {
                    roots.Remove(g);
                }
                else
                {
                    p.children.Remove(g.transform);
                }
            }
            else if (o is Transform)
            {
                Debug.LogError("Destroying the transform component is not allowed.");
            }
            else if (o is Component c)
            {
                DestroyComponent(c);
                c.gameObject.components.Remove(c);
            }
            else
            {
                o.dead = true;
            }
        }

        private static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                Life.Deactivate(mb, true);
                if (mb.awoken)
                {
                    Life.Call(mb, Life.Of(mb).OnDestroy, null);
                }
            }
            c.dead = true;
        }

        private static void Subtree(GameObject g, List<GameObject> all)
        {
            all.Add(g);
            foreach (Transform t in g.transform.children)
            {
                Subtree(t.gameObject, all);
            }
        }

        internal static AsyncOperation RequestScene(string name)
        {
            if (!scenes.ContainsKey(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been registered");
                return null;
            }
            pendingScene = name;
            pendingOp = new AsyncOperation();
            return pendingOp;
        }

        private static void LoadPendingScene()
        {
            if (pendingScene == null)
            {
                return;
            }
            string name = pendingScene;
            AsyncOperation op = pendingOp;
            pendingScene = null;
            foreach (GameObject g in roots.ToArray())
            {
                DestroyNow(g);
            }
            FlushDestroys();
            scenes[name]();
            op.isDone = true;
        }
    }

    // The scripts' messages, found by name (public or private, most derived type first).
    internal sealed class Messages
    {
        public MethodInfo Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy;
        public bool perFrame;
    }

    internal static class Life
    {
        private const BindingFlags Flags = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        private static readonly Dictionary<Type, Messages> infos = new Dictionary<Type, Messages>();
        private static readonly Dictionary<(Type, string, bool), MethodInfo> found = new Dictionary<(Type, string, bool), MethodInfo>();

        internal static Messages Of(MonoBehaviour b)
        {
            Type t = b.GetType();
            if (!infos.TryGetValue(t, out Messages m))
            {
                m = new Messages
                {
                    Awake = Find(t, "Awake", false),
                    OnEnable = Find(t, "OnEnable", false),
                    Start = Find(t, "Start", false),
                    Update = Find(t, "Update", false),
                    LateUpdate = Find(t, "LateUpdate", false),
                    OnDisable = Find(t, "OnDisable", false),
                    OnDestroy = Find(t, "OnDestroy", false),
                };
                m.perFrame = m.Start != null || m.Update != null || m.LateUpdate != null;
                infos[t] = m;
            }
            return m;
        }

        // A method with no parameters, or (oneArg) with one parameter or else none.
        internal static MethodInfo Find(Type type, string name, bool oneArg)
        {
            if (found.TryGetValue((type, name, oneArg), out MethodInfo result))
            {
                return result;
            }
            for (Type t = type; t != null && result == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(Flags))
                {
                    int n = m.Name == name ? m.GetParameters().Length : -1;
                    if (n == 0 && result == null || n == 1 && oneArg)
                    {
                        result = m;
                    }
                }
            }
            found[(type, name, oneArg)] = result;
            return result;
        }

        internal static void Call(MonoBehaviour b, MethodInfo m, object[] args)
        {
            if (m == null)
            {
                return;
            }
            try
            {
                if (m.Invoke(b, args) is IEnumerator e)
                {
                    b.StartCoroutine(e);
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e is TargetInvocationException t ? t.InnerException : e);
            }
        }

        internal static void Send(MonoBehaviour b, string name, object value)
        {
            MethodInfo m = Find(b.GetType(), name, true);
            if (m == null)
            {
                return;
            }
            object[] args = null;
            ParameterInfo[] ps = m.GetParameters();
            if (ps.Length == 1)
            {
                Type pt = ps[0].ParameterType;
                object v = value;
                if (value == null)
                {
                    v = pt.IsValueType ? Activator.CreateInstance(pt) : null;
                }
                else if (!pt.IsInstanceOfType(value))
                {
                    try
                    {
                        v = pt.IsEnum ? Enum.ToObject(pt, value) : Convert.ChangeType(value, pt, CultureInfo.InvariantCulture);
                    }
                    catch (Exception)
                    {
                        return;
                    }
                }
                args = new[] { v };
            }
            Call(b, m, args);
        }

        internal static void Activate(MonoBehaviour b)
        {
            if (b.dead || !b.gameObject.activeH)
            {
                return;
            }
            if (!b.awoken)
            {
                b.awoken = true;
                Call(b, Of(b).Awake, null);
            }
            if (!b.live && b.enabled && !b.dead && b.gameObject.activeH)
            {
                b.live = true;
                Call(b, Of(b).OnEnable, null);
            }
        }

        internal static void Deactivate(MonoBehaviour b, bool objectOff)
        {
            if (b.live)
            {
                b.live = false;
                Call(b, Of(b).OnDisable, null);
            }
            if (objectOff)
            {
                EngineLoop.StopCoroutines(b);
            }
        }

        // Recomputes activeInHierarchy below g and runs Awake/OnEnable or OnDisable where it changed.
        internal static void Refresh(GameObject g)
        {
            var changed = new List<GameObject>();
            Collect(g, changed);
            foreach (GameObject x in changed)
            {
                foreach (Component c in x.components.ToArray())
                {
                    if (c is MonoBehaviour mb)
                    {
                        if (x.activeH)
                        {
                            Activate(mb);
                        }
                        else
                        {
                            Deactivate(mb, true);
                        }
                    }
                }
            }
        }

        private static void Collect(GameObject g, List<GameObject> changed)
        {
            Transform p = g.transform.parentT;
            bool h = !g.isAsset && !g.dead && g.activeSelfF && (p is null || p.gameObject.activeH);
            if (h != g.activeH)
            {
                g.activeH = h;
                changed.Add(g);
                foreach (Transform c in g.transform.children)
                {
                    Collect(c.gameObject, changed);
                }
            }
        }
    }

    public static class Time
    {
        /// <summary>
        /// deltaTime is always the fixed FrameStep of 1/30 s in this stub, unlike Unity, where it
        /// is the measured length of the last frame.
        /// </summary>
        public static float deltaTime => EngineLoop.FrameStep;
        public static float time => (float)EngineLoop.now;
        /// <summary>
        /// realtimeSinceStartup is the same simulated clock as time in this stub, and it advances
        /// only when Step runs. Unity instead reports real elapsed time, which keeps running while
        /// the game is paused or the frame is slow.
        /// </summary>
        public static float realtimeSinceStartup => (float)EngineLoop.now;
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        private static Vector3 mouse;

        /// <summary>
        /// The mouse position changes only through SetMousePosition in this stub, unlike Unity,
        /// which reads the pointer every frame.
        /// </summary>
        public static Vector3 mousePosition => mouse;
        /// <summary>
        /// No touch ever occurs in this stub: touchCount is always 0 and touches is always empty,
        /// unlike Unity, which reports the touches currently on the screen.
        /// </summary>
        public static int touchCount => 0;
        public static Touch[] touches => Array.Empty<Touch>();

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);

        // GetKeyDown(key) is true during the next frame.
        public static void PressKey(KeyCode key) => down.Add(key);
        public static void SetMousePosition(Vector3 position) => mouse = position;
        internal static void EndFrame() => down.Clear();
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single
    }

    // Scenes are built by code: the player registers a builder per scene name.
    public static class SceneManager
    {
        public static void Register(string sceneName, Action build) => EngineLoop.scenes[sceneName] = build;
        public static void LoadScene(string sceneName) => EngineLoop.RequestScene(sceneName);
        /// <summary>
        /// The mode argument is ignored, so every load replaces the whole scene. LoadSceneMode in
        /// this stub has only Single, whereas Unity also offers Additive.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode) => EngineLoop.RequestScene(sceneName);
        public static AsyncOperation LoadSceneAsync(string sceneName) => EngineLoop.RequestScene(sceneName);
    }
}
