// Stand-in for Unity's player loop: the frame (Start, Update, coroutines, LateUpdate, OnGUI, end of
// frame, destruction), the lifecycle calls (Awake, OnEnable, OnDisable, OnDestroy) and coroutines.
// The player (player/) calls Frame() once a frame after it has set the input for that frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal static bool buildingAssets;
        static int suspended;
        internal static readonly List<GameObject> allObjects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(Object obj, float at)> destroyQueue = new List<(Object, float)>();
        static readonly Dictionary<(Type, string), MethodInfo> methodCache = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Called each frame before Update (physics: mouse and trigger messages).</summary>
        public static event Action BeforeUpdate;
        public static bool QuitRequested { get; internal set; }

        /// <summary>Objects created inside the scope are assets (prefabs): no lifecycle, not in a scene.</summary>
        public static IDisposable AssetScope() { buildingAssets = true; return new Scope(() => buildingAssets = false); }
        internal static IDisposable Suspend() { suspended++; return new Scope(() => suspended--); }
        sealed class Scope : IDisposable { readonly Action end; public Scope(Action e) { end = e; } public void Dispose() => end(); }

        internal static void Register(GameObject go) => allObjects.Add(go);

        /// <summary>The loaded scenes' objects in hierarchy order (roots in creation order).</summary>
        public static IEnumerable<GameObject> SceneObjects(bool includeInactive)
        {
            var roots = allObjects.Where(g => !g.destroyed && g.transform.parentT == null && g.InScene).ToList();
            foreach (var r in roots)
                foreach (var g in Walk(r, includeInactive)) yield return g;
        }
        static IEnumerable<GameObject> Walk(GameObject g, bool includeInactive)
        {
            if (g.destroyed || (!includeInactive && !g.activeSelfRaw)) yield break;
            yield return g;
            foreach (var c in g.transform.children.ToArray())
                foreach (var x in Walk(c.gameObject, includeInactive)) yield return x;
        }
        static List<MonoBehaviour> ActiveBehaviours() =>
            SceneObjects(false).SelectMany(g => g.components.ToArray()).OfType<MonoBehaviour>().Where(m => !m.destroyed && m.enabled).ToList();

        // ---- lifecycle ----
        internal static void ActivateTree(GameObject root)
        {
            if (suspended > 0 || !root.InScene || !root.activeInHierarchy) return;
            foreach (var g in Walk(root, false).ToList())
                foreach (var mb in g.components.OfType<MonoBehaviour>().ToList())
                {
                    if (mb.destroyed || !g.activeInHierarchy) continue;
                    if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
                    if (mb.enabled && !mb.onEnableCalled && g.activeInHierarchy && !mb.destroyed) { mb.onEnableCalled = true; Call(mb, "OnEnable"); }
                }
        }
        internal static void DeactivateTree(GameObject root)
        {
            foreach (var g in Walk(root, true).ToList())
                foreach (var mb in g.components.OfType<MonoBehaviour>().ToList())
                {
                    StopCoroutines(mb, c => true);
                    if (mb.onEnableCalled) { mb.onEnableCalled = false; Call(mb, "OnDisable"); }
                }
        }
        internal static void ComponentAdded(Component c)
        {
            if (c is MonoBehaviour mb && suspended == 0 && c.go.InScene && c.go.activeInHierarchy)
            {
                mb.awoken = true; Call(mb, "Awake");
                if (mb.enabled && !mb.destroyed) { mb.onEnableCalled = true; Call(mb, "OnEnable"); }
            }
        }
        internal static void EnableBehaviour(MonoBehaviour mb)
        {
            if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
            if (!mb.onEnableCalled) { mb.onEnableCalled = true; Call(mb, "OnEnable"); }
        }
        internal static void DisableBehaviour(MonoBehaviour mb)
        {
            if (mb.onEnableCalled) { mb.onEnableCalled = false; Call(mb, "OnDisable"); }
        }

        // ---- destruction ----
        internal static void ScheduleDestroy(Object o, float t)
        {
            if (o.destroyPending) return;
            o.destroyPending = t <= 0f;
            destroyQueue.Add((o, Time.time + t));
        }
        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject g)
            {
                var tree = Walk(g, true).ToList();
                if (g.activeInHierarchy) DeactivateTree(g);
                foreach (var x in tree)
                    foreach (var mb in x.components.OfType<MonoBehaviour>().ToList())
                        if (mb.awoken) Call(mb, "OnDestroy");
                g.transform.SetParentRaw(null);
                foreach (var x in tree)
                {
                    foreach (var c in x.components) c.destroyed = true;
                    x.destroyed = true;
                    allObjects.Remove(x);
                }
            }
            else if (o is Component c)
            {
                if (c is Transform) { Debug.LogError("Can't destroy Transform component of '" + c.name + "'."); return; }
                if (c is MonoBehaviour mb)
                {
                    StopCoroutines(mb, x => true);
                    if (mb.onEnableCalled) { mb.onEnableCalled = false; Call(mb, "OnDisable"); }
                    if (mb.awoken) Call(mb, "OnDestroy");
                }
                c.go?.components.Remove(c);
                c.destroyed = true;
            }
            else o.destroyed = true;
        }

        // ---- reflection calls ----
        internal static MethodInfo FindMethod(Type t, string name)
        {
            if (methodCache.TryGetValue((t, name), out var m)) return m;
            for (var x = t; x != null && m == null; x = x.BaseType)
                m = x.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                     .Where(mi => mi.Name == name && mi.GetParameters().Length <= 1).OrderBy(mi => mi.GetParameters().Length).FirstOrDefault();
            methodCache[(t, name)] = m;
            return m;
        }
        internal static bool HasMethod(MonoBehaviour mb, string name) => FindMethod(mb.GetType(), name) != null;
        internal static void Call(MonoBehaviour mb, string name, object arg = null)
        {
            var m = FindMethod(mb.GetType(), name);
            if (m == null) return;
            try
            {
                var r = m.Invoke(mb, m.GetParameters().Length == 1 ? new[] { arg } : null);
                // Any message that returns an IEnumerator is run as a coroutine here, Update
                // included; Unity allows this only for some messages, such as Start.
                if (r is IEnumerator e && mb.go != null && mb.go.activeInHierarchy) StartCoroutine(mb, e);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }
        internal static bool InvokeMessage(MonoBehaviour mb, string name, object arg)
        {
            var m = FindMethod(mb.GetType(), name);
            if (m == null) return false;
            try
            {
                object a = arg;
                var ps = m.GetParameters();
                if (ps.Length == 1 && a != null && !ps[0].ParameterType.IsInstanceOfType(a)) a = Convert.ChangeType(a, ps[0].ParameterType, System.Globalization.CultureInfo.InvariantCulture);
                var r = m.Invoke(mb, ps.Length == 1 ? new[] { a } : null);
                if (r is IEnumerator e && mb.go != null && mb.go.activeInHierarchy) StartCoroutine(mb, e);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            return true;
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner };
            c.stack.Push(routine);
            coroutines.Add(c);
            Step(c);
            return c;
        }
        static void Step(Coroutine c)
        {
            c.lastFrame = Time.frameCount;
            c.wait = null;
            while (true)
            {
                if (c.stack.Count == 0 || c.owner.destroyed || c.stopped) { Finish(c); return; }
                var top = c.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Finish(c); return; }
                if (c.stopped) { Finish(c); return; }
                if (!moved) { c.stack.Pop(); continue; }
                var cur = top.Current;
                if (cur is IEnumerator ie) { c.stack.Push(ie); continue; }
                if (cur is Coroutine nested && nested.done) continue;
                c.wait = cur;
                if (cur is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
                return;
            }
        }
        static void Finish(Coroutine c) { c.done = true; coroutines.Remove(c); }
        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (var c in coroutines.Where(c => c.owner == (object)owner && which(c)).ToList()) { c.stopped = true; c.done = true; coroutines.Remove(c); }
        }
        static bool Ready(Coroutine c, bool endOfFrame)
        {
            var w = c.wait;
            if (w is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame) return false;
            if (w is WaitForSeconds) return Time.time >= c.resumeAt - 1e-5f;
            if (w is Coroutine n) return n.done;
            if (w is AsyncOperation op) return op.isDone;
            return c.lastFrame < Time.frameCount;
        }
        static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (var c in coroutines.ToList())
            {
                if (c.done) continue;
                if (c.owner.destroyed || c.owner.go == null || !c.owner.go.activeInHierarchy) { Finish(c); continue; }
                if (Ready(c, endOfFrame)) Step(c);
            }
        }

        static readonly List<(Func<bool> done, Action then)> watches = new List<(Func<bool>, Action)>();
        /// <summary>Runs THEN on the main loop, at the start of the first frame in which DONE holds.</summary>
        internal static void Watch(Func<bool> done, Action then) => watches.Add((done, then));
        /// <summary>True while work outside the frame (web requests) is under way.</summary>
        public static bool Busy => watches.Count > 0;

        // ---- the frame ----
        public static void Frame()
        {
            Time.Advance();
            foreach (var w in watches.ToList()) if (w.done()) { watches.Remove(w); w.then(); }
            SceneManager.ProcessLoads();
            foreach (var mb in ActiveBehaviours())
                if (!mb.started && mb.awoken && !mb.destroyed && mb.isActiveAndEnabled) { mb.started = true; Call(mb, "Start"); }
            Physics.SendTriggerMessages();
            Physics.SendMouseMessages();
            BeforeUpdate?.Invoke();
            // No FixedUpdate is called anywhere in this frame; Unity's loop also runs FixedUpdate,
            // zero or more times a frame, before Update.
            foreach (var mb in ActiveBehaviours()) if (!mb.destroyed && mb.isActiveAndEnabled && mb.started) Call(mb, "Update");
            ResumeCoroutines(false);
            foreach (var mb in ActiveBehaviours()) if (!mb.destroyed && mb.isActiveAndEnabled && mb.started) Call(mb, "LateUpdate");
            // OnGUI behaviours are handed to GUILayout.RunPass once a frame; Unity calls OnGUI
            // several times a frame, once per GUI event such as Layout and Repaint.
            GUILayout.RunPass(ActiveBehaviours().Where(m => HasMethod(m, "OnGUI")).ToList());
            ResumeCoroutines(true);
            // Queued destruction runs after the end-of-frame coroutines; in Unity it happens
            // before rendering, so an end-of-frame coroutine there no longer sees objects
            // destroyed earlier in the frame.
            foreach (var d in destroyQueue.Where(d => d.at <= Time.time + 1e-5f).ToList())
            {
                destroyQueue.Remove(d);
                DestroyNow(d.obj);
            }
            Input.EndFrame();
        }

        public static void Quit()
        {
            foreach (var mb in ActiveBehaviours()) Call(mb, "OnApplicationQuit");
            QuitRequested = true;
        }
    }

    public class YieldInstruction { }
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal bool done, stopped;
        internal float resumeAt;
        internal int lastFrame;
    }
    public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public class AsyncOperation : YieldInstruction
    {
        internal float progressValue;
        internal bool done;
        public bool isDone => done;
        public float progress => done ? 1f : progressValue;
        public bool allowSceneActivation { get; set; } = true;
        public event Action<AsyncOperation> completed;
        internal void Complete() { done = true; progressValue = 1f; completed?.Invoke(this); }
    }
}
