// Stand-in for UnityEngine.GameObject: components, hierarchy through its Transform, tags, layers,
// active state (with Awake/OnEnable/OnDisable as Unity runs them), Find, SendMessage.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }
    public enum PrimitiveType { Sphere, Cube, Plane }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal List<Component> components = new List<Component>();
        [NonSerialized] internal bool activeSelfRaw = true;
        [NonSerialized] internal SceneRef sceneRef;
        [NonSerialized] Transform trans;
        string tagName = "Untagged";
        public int layer;

        internal GameObject(string name, bool rect)
        {
            this.name = name;
            Engine.Register(this);
            AttachRaw(rect ? new RectTransform() : new Transform());
        }
        public GameObject(string name) : this(name, false)
        {
            sceneRef = Engine.buildingAssets ? null : SceneManager.activeSceneRef;
        }
        public GameObject(string name, params Type[] components) : this(name, components.Contains(typeof(RectTransform)))
        {
            sceneRef = Engine.buildingAssets ? null : SceneManager.activeSceneRef;
            foreach (var t in components) if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }

        public GameObject gameObject => this;
        public Transform transform => trans;
        /// <summary>
        /// Any string is stored as the tag here, and null becomes "Untagged". Unity instead throws
        /// when a tag is not defined in the project's tag list, so code that passes under this stub
        /// may fail in Unity.
        /// </summary>
        public string tag { get => tagName; set => tagName = value ?? "Untagged"; }
        public bool CompareTag(string t) => tagName == t;
        public bool activeSelf => activeSelfRaw;
        public bool activeInHierarchy => !destroyed && activeSelfRaw && (trans.parent == null || trans.parent.gameObject.activeInHierarchy);
        internal bool InScene => sceneRef != null && sceneRef.loaded;

        internal void AttachRaw(Component c)
        {
            c.go = this;
            if (c is Transform t) trans = t;
            components.Add(c);
        }

        internal void SetSceneRecursive(SceneRef s)
        {
            sceneRef = s;
            foreach (var c in trans.children) c.gameObject.SetSceneRecursive(s);
        }

        public void SetActive(bool value)
        {
            if (activeSelfRaw == value) return;
            bool before = activeInHierarchy;
            activeSelfRaw = value;
            bool after = activeInHierarchy;
            if (before && !after) Engine.DeactivateTree(this);
            else if (!before && after) Engine.ActivateTree(this);
        }

        public Component AddComponent(Type t)
        {
            var c = (Component)Activator.CreateInstance(t, true);
            AttachRaw(c);
            if (c is Collider col) col.OnAttached();
            Engine.ComponentAdded(c);
            return c;
        }
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component GetComponent(Type t) => components.FirstOrDefault(c => t.IsInstanceOfType(c) && !c.destroyed);
        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public T[] GetComponents<T>() => components.Where(c => c is T && !c.destroyed).Cast<T>().ToArray();
        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) => (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        public Component GetComponentInChildren(Type t, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return null;
            var c = GetComponent(t);
            if (c != null) return c;
            foreach (var ch in trans.children)
            {
                var r = ch.gameObject.GetComponentInChildren(t, includeInactive);
                if (r != null) return r;
            }
            return null;
        }
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            CollectInChildren(typeof(T), includeInactive, list);
            return list.ToArray();
        }
        void CollectInChildren<T>(Type t, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !activeSelfRaw) return;
            foreach (var c in components) if (t.IsInstanceOfType(c) && !c.destroyed) list.Add((T)(object)c);
            foreach (var ch in trans.children) ch.gameObject.CollectInChildren(t, includeInactive, list);
        }
        public T GetComponentInParent<T>() => (T)(object)GetComponentInParent(typeof(T));
        public Component GetComponentInParent(Type t)
        {
            for (var tr = trans; tr != null; tr = tr.parent)
            {
                var c = tr.gameObject.GetComponent(t);
                if (c != null) return c;
            }
            return null;
        }
        /// <summary>
        /// includeInactive is ignored in this stub, so components on inactive objects up the parent
        /// chain are always returned. Unity skips inactive GameObjects unless includeInactive is
        /// true.
        /// </summary>
        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            for (var tr = trans; tr != null; tr = tr.parent) list.AddRange(tr.gameObject.GetComponents<T>());
            return list.ToArray();
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool found = false;
            foreach (var c in components.ToList())
                if (c is MonoBehaviour mb && !c.destroyed) found |= Engine.InvokeMessage(mb, methodName, value);
            if (!found && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public static GameObject Find(string name)
        {
            bool rooted = name.StartsWith("/");
            var parts = name.Trim('/').Split('/');
            foreach (var go in Engine.SceneObjects(false))
            {
                if (go.name != parts[parts.Length - 1]) continue;
                var t = go.transform;
                bool ok = true;
                for (int i = parts.Length - 2; i >= 0 && ok; i--)
                {
                    t = t.parent;
                    ok = t != null && t.name == parts[i];
                }
                if (ok && rooted && t.parent != null) ok = false;
                if (ok) return go;
            }
            return null;
        }
        /// <summary>
        /// A tag that is not defined simply gives an empty array in this stub. Unity throws for an
        /// undefined tag.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.SceneObjects(false).Where(g => g.tag == tag).ToArray();

        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            var go = new GameObject(type.ToString());
            go.AddComponent<MeshFilter>().sharedMesh = Mesh.Primitive(type);
            go.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Standard"));
            // The Plane primitive gets a BoxCollider in this stub. Unity gives a Plane a
            // MeshCollider.
            if (type == PrimitiveType.Sphere) go.AddComponent<SphereCollider>();
            else go.AddComponent<BoxCollider>();
            return go;
        }
    }
}
