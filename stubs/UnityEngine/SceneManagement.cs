// Stand-in for UnityEngine.SceneManagement: scenes are registered by name and build index with a
// method that builds their objects in code (the player's part); LoadScene and LoadSceneAsync (with
// allowSceneActivation, progress held at 0.9) replace the active scene's objects as Unity does.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    internal sealed class SceneRef
    {
        public string name; public int buildIndex; public bool loaded;
    }

    public struct Scene
    {
        internal readonly SceneRef r;
        internal Scene(SceneRef r) { this.r = r; }
        public string name => r?.name;
        public int buildIndex => r?.buildIndex ?? -1;
        public static bool operator ==(Scene a, Scene b) => ReferenceEquals(a.r, b.r);
        public static bool operator !=(Scene a, Scene b) => !ReferenceEquals(a.r, b.r);
        public override bool Equals(object o) => o is Scene s && s == this;
        public override int GetHashCode() => r?.GetHashCode() ?? 0;
    }

    /// <summary>
    /// Single is the only mode here, so every load replaces the active scene's objects; Unity also
    /// offers Additive.
    /// </summary>
    public enum LoadSceneMode { Single = 0 }

    public static class SceneManager
    {
        sealed class Entry { public string name; public int index; public Action build; }
        static readonly List<Entry> scenes = new List<Entry>();
        internal static SceneRef activeSceneRef = new SceneRef { name = "", buildIndex = -1, loaded = true };
        internal static readonly SceneRef dontDestroyScene = new SceneRef { name = "DontDestroyOnLoad", buildIndex = -1, loaded = true };
        static readonly List<(Entry entry, AsyncOperation op)> pending = new List<(Entry, AsyncOperation)>();

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        /// <summary>Stand-in: registers a scene and the code that builds its objects.</summary>
        public static void RegisterScene(string name, int buildIndex, Action build) => scenes.Add(new Entry { name = name, index = buildIndex, build = build });

        public static Scene GetActiveScene() => new Scene(activeSceneRef);

        /// <summary>
        /// An unknown name or index throws here; Unity only logs this error and loads nothing, and
        /// LoadSceneAsync then returns null.
        /// </summary>
        static Entry Lookup(string name) => scenes.FirstOrDefault(s => s.name == name || s.name.EndsWith("/" + name)) ?? throw new ArgumentException("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
        static Entry Lookup(int index) => scenes.FirstOrDefault(s => s.index == index) ?? throw new ArgumentException("Scene with build index " + index + " couldn't be loaded");

        public static void LoadScene(int index) => Queue(Lookup(index));
        public static AsyncOperation LoadSceneAsync(string name) => Queue(Lookup(name));
        static AsyncOperation Queue(Entry e)
        {
            var op = new AsyncOperation();
            pending.Add((e, op));
            return op;
        }

        /// <summary>Loads a scene at once (the player's start).</summary>
        public static void LoadNow(string name) => Load(Lookup(name));

        internal static void ProcessLoads()
        {
            foreach (var p in pending.ToList())
            {
                if (p.op.progressValue < 0.9f) { p.op.progressValue = Math.Min(0.9f, p.op.progressValue + 0.3f); if (p.op.progressValue < 0.9f) continue; }
                if (!p.op.allowSceneActivation) continue;
                pending.Remove(p);
                Load(p.entry);
                p.op.Complete();
                break;
            }
        }

        static void Load(Entry e)
        {
            var old = activeSceneRef;
            foreach (var g in Engine.allObjects.Where(g => ReferenceEquals(g.sceneRef, old) && g.transform.parent == null && !g.destroyed).ToList())
                Engine.DestroyNow(g);
            old.loaded = false;
            activeSceneRef = new SceneRef { name = e.name, buildIndex = e.index, loaded = true };
            using (Engine.Suspend()) e.build();
            foreach (var g in Engine.allObjects.Where(g => ReferenceEquals(g.sceneRef, activeSceneRef) && g.transform.parent == null && !g.destroyed).ToList())
                Engine.ActivateTree(g);
            sceneLoaded?.Invoke(GetActiveScene(), LoadSceneMode.Single);
        }
    }
}
