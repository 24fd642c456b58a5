// Stand-in for the Unity engine (UnityEngine): objects, game objects, components, the transform hierarchy
// and the MonoBehaviour lifecycle with coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's object model: engine objects compare equal to null once destroyed, game
    /// objects hold a transform plus components and are registered with Scene, creation, copying
    /// and destruction go through Scene, and coroutines run as stacks of enumerators resumed by
    /// Coroutine.ResumeAll each frame or at frame end. HideFlags declares only HideAndDontSave,
    /// unlike Unity, which also has None and other flags, so here that member is 0 and an unset
    /// hideFlags equals it.
    /// </summary>
    public enum HideFlags
    {
        HideAndDontSave
    }

    /// <summary>
    /// Unity also has Capsule and Cylinder, numbered Sphere 0, Capsule 1, Cylinder 2, Cube 3, Plane
    /// 4, Quad 5; here the four members are 0 to 3, so a cast from Unity's numbers gives a
    /// different shape.
    /// </summary>
    public enum PrimitiveType
    {
        Sphere,
        Cube,
        Plane,
        Quad
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    /// <summary>Base of everything the engine owns; a destroyed object equals null.</summary>
    public class Object
    {
        private static int s_nextId;
        private int m_id = System.Threading.Interlocked.Increment(ref s_nextId);
        private string m_name = "";
        internal bool m_destroyed;

        public virtual string name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        public HideFlags hideFlags { get; set; }

        internal static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.m_destroyed;
        }

        public static implicit operator bool(Object exists)
        {
            return !IsNull(exists);
        }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = IsNull(x), yNull = IsNull(y);
            if (xNull || yNull)
                return xNull && yNull;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public override bool Equals(object other)
        {
            if (other is Object o)
                return this == o;
            return other == null && IsNull(this);
        }

        public override int GetHashCode()
        {
            return m_id;
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        /// <summary>A copy of the asset part of an object (materials, meshes, textures).</summary>
        internal virtual Object CloneAsset()
        {
            var copy = (Object)MemberwiseClone();
            copy.m_destroyed = false;
            copy.AssignNewId();
            return copy;
        }

        internal void AssignNewId()
        {
            m_id = System.Threading.Interlocked.Increment(ref s_nextId);
        }

        internal Object ShallowCopy()
        {
            var copy = (Object)MemberwiseClone();
            copy.AssignNewId();
            return copy;
        }

        public static Object Instantiate(Object original)
        {
            if (IsNull(original))
                throw new ArgumentException("Instantiate: nothing to copy");
            if (original is GameObject go)
                return Scene.CloneGameObject(go, null, false);
            if (original is Component c)
            {
                var copy = Scene.CloneGameObject(c.gameObject, null, false);
                return Scene.Counterpart(c, copy);
            }
            var clone = original.CloneAsset();
            clone.name = original.name + "(Clone)";
            return clone;
        }

        /// <summary>The copy keeps its local position, rotation and scale under the parent.</summary>
        public static Object Instantiate(Object original, Transform parent)
        {
            GameObject source = original is Component c ? c.gameObject : original as GameObject;
            if (source == null)
                return Instantiate(original);
            var copy = Scene.CloneGameObject(source, parent, false);
            return original is Component comp ? Scene.Counterpart(comp, copy) : copy;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Instantiate((Object)original);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Instantiate((Object)original, parent);
        }

        /// <summary>The object goes at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            if (IsNull(obj))
                return;
            Scene.QueueDestroy(obj, Time.time);
        }

        public static void DestroyImmediate(Object obj)
        {
            Scene.DestroyNow(obj);
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal Transform m_transform;
        internal bool m_activeSelf = true;
        internal bool m_isAsset;
        private int m_layer;
        private string m_tag = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, null)
        {
        }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            m_isAsset = Scene.CreatingAsset;
            bool rect = components != null && components.Contains(typeof(RectTransform));
            m_transform = rect ? new RectTransform() : new Transform();
            m_transform.m_gameObject = this;
            m_components.Add(m_transform);
            if (!m_isAsset)
                Scene.Register(this);
            if (components != null)
                foreach (var type in components)
                    if (type != typeof(RectTransform) && type != typeof(Transform))
                        AddComponent(type);
        }

        public Transform transform
        {
            get { return m_transform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public int layer
        {
            get { return m_layer; }
            // Any int is stored here, while Unity accepts only layers 0 to 31 and logs an error
            // otherwise.
            set { m_layer = value; }
        }

        public string tag
        {
            get { return m_tag; }
            // Any string is accepted here, and null is stored as Untagged; Unity rejects a tag
            // that is not defined in its tag manager.
            set { m_tag = value ?? "Untagged"; }
        }

        public bool activeSelf
        {
            get { return m_activeSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (m_isAsset || m_destroyed)
                    return false;
                var p = m_transform.parent;
                return m_activeSelf && (p == null || p.gameObject.activeInHierarchy);
            }
        }

        public void SetActive(bool value)
        {
            if (m_activeSelf == value)
                return;
            var states = Scene.ActiveStates(this);
            m_activeSelf = value;
            Scene.ApplyActiveChanges(states);
        }

        public bool CompareTag(string tag)
        {
            return m_tag == tag;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            return Scene.AddComponent(this, componentType);
        }

        public T GetComponent<T>()
        {
            foreach (var c in m_components)
                if (c is T t && !c.m_destroyed)
                    return t;
            return default(T);
        }

        internal Component GetComponent(Type type)
        {
            foreach (var c in m_components)
                if (type.IsInstanceOfType(c) && !c.m_destroyed)
                    return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            return m_components.Where(c => !c.m_destroyed).OfType<T>().ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            Collect(m_transform, includeInactive, list);
            return list.ToArray();
        }

        private static void Collect<T>(Transform t, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !t.gameObject.m_activeSelf)
                return;
            list.AddRange(t.gameObject.GetComponents<T>());
            foreach (var child in t.m_children.ToArray())
                Collect(child, includeInactive, list);
        }

        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name))
                return null;
            if (name.Contains("/"))
            {
                var parts = name.TrimStart('/').Split('/');
                foreach (var root in Scene.Roots)
                {
                    if (root.name != parts[0] || !root.gameObject.activeInHierarchy)
                        continue;
                    var t = parts.Length == 1 ? root : root.Find(string.Join("/", parts.Skip(1)));
                    if (t != null && t.gameObject.activeInHierarchy)
                        return t.gameObject;
                }
                return null;
            }
            foreach (var go in Scene.Objects)
                if (go.name == name && go.activeInHierarchy)
                    return go;
            return null;
        }

        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            var go = new GameObject(type.ToString());
            var mesh = Mesh.Primitive(type);
            go.AddComponent<MeshFilter>().sharedMesh = mesh;
            go.AddComponent<MeshRenderer>().sharedMaterial = Material.Default;
            switch (type)
            {
                case PrimitiveType.Cube:
                    go.AddComponent<BoxCollider>();
                    break;
                // Sphere gets a MeshCollider in this stub, while Unity gives a sphere a
                // SphereCollider.
                default:
                    go.AddComponent<MeshCollider>().sharedMesh = mesh;
                    break;
            }
            return go;
        }
    }

    public class Component : Object
    {
        internal GameObject m_gameObject;

        public GameObject gameObject
        {
            get { return m_gameObject; }
        }

        public virtual Transform transform
        {
            get { return m_gameObject.transform; }
        }

        public override string name
        {
            get { return m_gameObject != null ? m_gameObject.name : base.name; }
            set
            {
                if (m_gameObject != null)
                    m_gameObject.name = value;
                else
                    base.name = value;
            }
        }

        public string tag
        {
            get { return m_gameObject.tag; }
            set { m_gameObject.tag = value; }
        }

        /// <summary>Called once the component is attached, before Awake (engine-side set-up).</summary>
        internal virtual void OnAttached()
        {
        }

        public bool CompareTag(string tag)
        {
            return m_gameObject.CompareTag(tag);
        }

        public T GetComponent<T>()
        {
            return m_gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return m_gameObject.GetComponentInChildren<T>(includeInactive);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return m_gameObject.GetComponentsInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return m_gameObject.GetComponentsInChildren<T>(includeInactive);
        }
    }

    public class Behaviour : Component
    {
        private bool m_enabled = true;

        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (m_enabled == value)
                    return;
                m_enabled = value;
                if (m_gameObject != null && m_gameObject.activeInHierarchy && !m_destroyed)
                {
                    if (value)
                        Scene.Enable(this);
                    else
                        Scene.Disable(this);
                }
            }
        }

        /// <summary>
        /// Internal in this stub, while Unity exposes isActiveAndEnabled publicly.
        /// </summary>
        internal bool isActiveAndEnabled
        {
            get { return m_enabled && m_gameObject != null && m_gameObject.activeInHierarchy; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_awoken;
        internal bool m_started;
        internal bool m_enabledCalled;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
                throw new NullReferenceException("StartCoroutine: no routine");
            if (m_destroyed || !gameObject.activeInHierarchy)
            {
                Debug.LogError("StartCoroutine: " + name + " is not active, its coroutine does not run");
                return null;
            }
            return Coroutine.Start(this, routine);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            Coroutine.Stop(this, c => c.m_root == routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            Coroutine.Stop(this, c => c == routine);
        }

        public void StopAllCoroutines()
        {
            Coroutine.Stop(this, c => true);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    public sealed class WaitForEndOfFrame
    {
    }

    /// <summary>Seconds of game time.</summary>
    public sealed class WaitForSeconds
    {
        internal readonly float m_seconds;

        public WaitForSeconds(float seconds)
        {
            m_seconds = seconds;
        }
    }

    /// <summary>A coroutine that yields it waits while keepWaiting; MoveNext tells whether it still waits.</summary>
    public abstract class CustomYieldInstruction
    {
        /// <summary>
        /// Internal here, and the class does not implement IEnumerator. In Unity, keepWaiting is
        /// public abstract and CustomYieldInstruction is an IEnumerator, so here only types in this
        /// assembly can derive from it.
        /// </summary>
        internal abstract bool keepWaiting { get; }

        public bool MoveNext()
        {
            return keepWaiting;
        }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        private readonly Func<bool> m_until;

        public WaitUntil(Func<bool> predicate)
        {
            m_until = predicate;
        }

        internal override bool keepWaiting
        {
            get { return !m_until(); }
        }
    }

    /// <summary>Loads here finish at once: a coroutine that yields one goes on the next frame.</summary>
    public class AsyncOperation
    {
    }

    /// <summary>A running coroutine: a stack of enumerators and what the top one waits for.</summary>
    public sealed class Coroutine
    {
        private static readonly List<Coroutine> s_running = new List<Coroutine>();
        internal MonoBehaviour m_owner;
        internal IEnumerator m_root;
        private readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        private object m_wait;
        private float m_resumeTime;
        private int m_waitFrame;
        internal bool m_done;

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { m_owner = owner, m_root = routine };
            co.m_stack.Push(routine);
            s_running.Add(co);
            co.Step();
            return co;
        }

        internal static void Stop(MonoBehaviour owner, Func<Coroutine, bool> match)
        {
            foreach (var co in s_running.ToArray())
                if (co.m_owner == (object)owner && match(co))
                    co.Finish();
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            Stop(owner, c => true);
        }

        private void Finish()
        {
            m_done = true;
            m_stack.Clear();
            s_running.Remove(this);
        }

        /// <summary>Resumes every coroutine whose wait is over; endOfFrame picks the WaitForEndOfFrame ones.</summary>
        internal static void ResumeAll(bool endOfFrame)
        {
            foreach (var co in s_running.ToArray())
            {
                if (co.m_done)
                    continue;
                if (Object.IsNull(co.m_owner) || !co.m_owner.gameObject.activeInHierarchy)
                {
                    co.Finish();
                    continue;
                }
                if ((co.m_wait is WaitForEndOfFrame) != endOfFrame)
                    continue;
                if (co.Ready())
                    co.Step();
            }
        }

        private bool Ready()
        {
            if (m_waitFrame == Time.frameCount && !(m_wait is WaitForEndOfFrame))
                return false;
            switch (m_wait)
            {
                case WaitForSeconds _:
                    return Time.time >= m_resumeTime;
                case CustomYieldInstruction custom:
                    return !custom.keepWaiting;
                case Coroutine other:
                    return other.m_done;
                default:
                    return true;
            }
        }

        private void Step()
        {
            while (!m_done)
            {
                var top = m_stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish();
                    return;
                }
                if (m_done)
                    return;
                if (!moved)
                {
                    m_stack.Pop();
                    if (m_stack.Count == 0)
                    {
                        Finish();
                        return;
                    }
                    continue;
                }
                var current = top.Current;
                if (current is IEnumerator nested)
                {
                    m_stack.Push(nested);
                    continue;
                }
                m_wait = current;
                m_waitFrame = Time.frameCount;
                if (current is WaitForSeconds wfs)
                    m_resumeTime = Time.time + wfs.m_seconds;
                return;
            }
        }
    }
}
