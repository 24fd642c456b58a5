// Stand-in for the Unity engine (UnityEngine): the scene, the frame loop and the engine's static services
// (Time, Screen, Debug, Application, Input, Cursor, SystemInfo).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>The running scene: its objects, the lifecycle calls and one frame of the player loop.</summary>
    internal static class Scene
    {
        private static readonly List<GameObject> s_objects = new List<GameObject>();
        private static readonly List<Transform> s_roots = new List<Transform>();
        private static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
        private static readonly List<KeyValuePair<Object, float>> s_destroyQueue = new List<KeyValuePair<Object, float>>();
        private static readonly Dictionary<string, MethodInfo> s_methods = new Dictionary<string, MethodInfo>();
        private static Dictionary<Object, Object> s_lastCloneMap;
        private static GameObject s_mouseOver, s_mouseDown;
        internal static bool CreatingAsset;
        internal static event Action AfterUpdate;

        internal static IEnumerable<GameObject> Objects
        {
            get { return s_objects.ToArray(); }
        }

        internal static IEnumerable<Transform> Roots
        {
            get { return s_roots.ToArray(); }
        }

        internal static void Register(GameObject go)
        {
            s_objects.Add(go);
            s_roots.Add(go.transform);
        }

        internal static void AddRoot(Transform t)
        {
            if (!t.gameObject.m_isAsset && !s_roots.Contains(t))
                s_roots.Add(t);
        }

        internal static void RemoveRoot(Transform t)
        {
            s_roots.Remove(t);
        }

        // ---------------------------------------------------------------- lifecycle

        private static MethodInfo Method(Type type, string name)
        {
            string key = type.FullName + ":" + name;
            if (s_methods.TryGetValue(key, out var found))
                return found;
            MethodInfo m = null;
            for (var t = type; t != null && t != typeof(MonoBehaviour) && m == null; t = t.BaseType)
            {
                foreach (var candidate in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (candidate.Name == name && candidate.GetParameters().Length <= 1 && !candidate.IsGenericMethodDefinition)
                    {
                        m = candidate;
                        if (candidate.GetParameters().Length == 0)
                            break;
                    }
                }
            }
            s_methods[key] = m;
            return m;
        }

        /// <summary>Calls a message method by name, logging what it throws as Unity does.</summary>
        internal static object Invoke(MonoBehaviour target, string name, object arg = null)
        {
            var m = Method(target.GetType(), name);
            if (m == null)
                return null;
            try
            {
                var result = m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg });
                if (result is IEnumerator routine && m.ReturnType == typeof(IEnumerator) && (name == "Start" || name.StartsWith("OnMouse")))
                    return target.StartCoroutine(routine);
                return result;
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }

        private static void Awaken(Component c)
        {
            if (!(c is MonoBehaviour mb) || mb.m_destroyed)
                return;
            if (!mb.m_awoken)
            {
                mb.m_awoken = true;
                Invoke(mb, "Awake");
            }
            if (mb.enabled && !mb.m_enabledCalled && !mb.m_destroyed && mb.gameObject.activeInHierarchy)
            {
                mb.m_enabledCalled = true;
                Invoke(mb, "OnEnable");
            }
        }

        internal static void Enable(Behaviour b)
        {
            if (b is MonoBehaviour mb && mb.m_awoken && !mb.m_enabledCalled)
            {
                mb.m_enabledCalled = true;
                Invoke(mb, "OnEnable");
            }
            else if (b is MonoBehaviour fresh && !fresh.m_awoken)
                Awaken(fresh);
        }

        internal static void Disable(Behaviour b)
        {
            if (b is MonoBehaviour mb && mb.m_enabledCalled)
            {
                mb.m_enabledCalled = false;
                Invoke(mb, "OnDisable");
            }
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (type == typeof(Transform))
                return go.transform;
            if (type == typeof(RectTransform))
                return ToRectTransform(go);
            var c = (Component)Activator.CreateInstance(type, true);
            c.m_gameObject = go;
            go.m_components.Add(c);
            c.OnAttached();
            if (c is MonoBehaviour mb)
                s_behaviours.Add(mb);
            if (!go.m_isAsset && go.activeInHierarchy)
                Awaken(c);
            return c;
        }

        private static RectTransform ToRectTransform(GameObject go)
        {
            if (go.transform is RectTransform existing)
                return existing;
            var old = go.transform;
            var rt = new RectTransform { m_gameObject = go };
            rt.localPosition = old.localPosition;
            rt.localRotation = old.localRotation;
            rt.localScale = old.localScale;
            rt.m_parent = old.m_parent;
            rt.m_children.AddRange(old.m_children);
            foreach (var child in rt.m_children)
                child.m_parent = rt;
            if (old.m_parent != null)
                old.m_parent.m_children[old.m_parent.m_children.IndexOf(old)] = rt;
            else if (s_roots.Contains(old))
                s_roots[s_roots.IndexOf(old)] = rt;
            go.m_components[go.m_components.IndexOf(old)] = rt;
            go.m_transform = rt;
            return rt;
        }

        internal static List<KeyValuePair<GameObject, bool>> ActiveStates(GameObject go)
        {
            var list = new List<KeyValuePair<GameObject, bool>>();
            Walk(go.transform, t => list.Add(new KeyValuePair<GameObject, bool>(t.gameObject, t.gameObject.activeInHierarchy)));
            return list;
        }

        internal static void ApplyActiveChanges(List<KeyValuePair<GameObject, bool>> before)
        {
            foreach (var pair in before)
            {
                var go = pair.Key;
                bool now = go.activeInHierarchy;
                if (now == pair.Value || go.m_destroyed)
                    continue;
                foreach (var c in go.m_components.ToArray())
                {
                    if (now)
                        Awaken(c);
                    else if (c is MonoBehaviour mb)
                    {
                        Disable(mb);
                        Coroutine.StopAll(mb);
                    }
                }
            }
        }

        private static void Walk(Transform t, Action<Transform> action)
        {
            action(t);
            foreach (var child in t.m_children.ToArray())
                Walk(child, action);
        }

        // ---------------------------------------------------------------- destroy

        internal static void QueueDestroy(Object obj, float time)
        {
            s_destroyQueue.Add(new KeyValuePair<Object, float>(obj, time));
        }

        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj))
                return;
            if (obj is GameObject go)
            {
                var all = new List<Transform>();
                Walk(go.transform, all.Add);
                foreach (var t in all)
                    foreach (var c in t.gameObject.m_components.ToArray())
                        Retire(c, t.gameObject.activeInHierarchy);
                if (go.transform.m_parent != null)
                    go.transform.m_parent.m_children.Remove(go.transform);
                s_roots.Remove(go.transform);
                foreach (var t in all)
                {
                    t.gameObject.m_destroyed = true;
                    foreach (var c in t.gameObject.m_components)
                        c.m_destroyed = true;
                    s_objects.Remove(t.gameObject);
                }
                if (s_mouseOver == go)
                    s_mouseOver = null;
            }
            else if (obj is Component c)
            {
                if (c is Transform)
                {
                    Debug.LogError("Destroy: a transform goes only with its game object");
                    return;
                }
                Retire(c, c.gameObject.activeInHierarchy);
                c.gameObject.m_components.Remove(c);
                c.m_destroyed = true;
            }
            else
                obj.m_destroyed = true;
        }

        private static void Retire(Component c, bool active)
        {
            if (!(c is MonoBehaviour mb) || mb.m_destroyed)
                return;
            if (active)
                Disable(mb);
            Coroutine.StopAll(mb);
            if (mb.m_awoken)
                Invoke(mb, "OnDestroy");
            s_behaviours.Remove(mb);
        }

        private static void ProcessDestroyQueue()
        {
            var due = s_destroyQueue.Where(p => p.Value <= Time.time).ToList();
            foreach (var pair in due)
                s_destroyQueue.Remove(pair);
            foreach (var pair in due)
                DestroyNow(pair.Key);
        }

        // ---------------------------------------------------------------- instantiate

        internal static GameObject CloneGameObject(GameObject source, Transform parent, bool worldPositionStays)
        {
            var map = new Dictionary<Object, Object>();
            bool wasAsset = CreatingAsset;
            CreatingAsset = false;
            GameObject copy;
            try
            {
                copy = CloneTree(source, map);
            }
            finally
            {
                CreatingAsset = wasAsset;
            }
            foreach (var pair in map)
                if (pair.Value is Component c && !(c is Transform))
                    Remap(c, map);
            copy.name = source.name + "(Clone)";
            copy.m_activeSelf = source.m_activeSelf;
            if (parent != null)
                copy.transform.SetParent(parent, worldPositionStays);
            s_lastCloneMap = map;
            Walk(copy.transform, t =>
            {
                if (t.gameObject.activeInHierarchy)
                    foreach (var c in t.gameObject.m_components.ToArray())
                        Awaken(c);
            });
            return copy;
        }

        internal static Object Counterpart(Object original, GameObject copy)
        {
            return s_lastCloneMap != null && s_lastCloneMap.TryGetValue(original, out var found) ? found : copy;
        }

        private static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var go = source.transform is RectTransform
                ? new GameObject(source.name, typeof(RectTransform))
                : new GameObject(source.name);
            map[source] = go;
            map[source.transform] = go.transform;
            go.m_isAsset = false;
            go.layer = source.layer;
            go.tag = source.tag;
            go.m_activeSelf = source == null || source.m_activeSelf;
            var st = source.transform;
            var dt = go.transform;
            dt.localPosition = st.localPosition;
            dt.localRotation = st.localRotation;
            dt.localScale = st.localScale;
            if (st is RectTransform srt && dt is RectTransform drt)
                drt.sizeDelta = srt.sizeDelta;
            foreach (var c in source.m_components)
            {
                if (c is Transform || c.m_destroyed)
                    continue;
                var clone = CloneComponent(c);
                clone.m_gameObject = go;
                go.m_components.Add(clone);
                if (clone is MonoBehaviour mb)
                    s_behaviours.Add(mb);
                map[c] = clone;
            }
            foreach (var child in st.m_children.ToArray())
            {
                var childCopy = CloneTree(child.gameObject, map);
                s_roots.Remove(childCopy.transform);
                childCopy.transform.m_parent = dt;
                dt.m_children.Add(childCopy.transform);
            }
            return go;
        }

        private static readonly Assembly s_engine = typeof(Scene).Assembly;

        private static Component CloneComponent(Component c)
        {
            Component clone;
            var type = c.GetType();
            if (type.Assembly == s_engine)
                clone = (Component)c.ShallowCopy();
            else
            {
                clone = (Component)Activator.CreateInstance(type, true);
                foreach (var f in Fields(type))
                    if (Serialized(f))
                        f.SetValue(clone, f.GetValue(c));
                if (c is Behaviour b)
                    ((Behaviour)clone).enabled = b.enabled;
            }
            if (clone is MonoBehaviour m)
            {
                m.m_awoken = false;
                m.m_started = false;
                m.m_enabledCalled = false;
            }
            return clone;
        }

        private static bool Serialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsNotSerialized || f.DeclaringType.Assembly == s_engine)
                return false;
            if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)
                return false;
            var t = f.FieldType;
            return !typeof(Delegate).IsAssignableFrom(t) && !(t.IsGenericType && t.GetGenericTypeDefinition() != typeof(List<>)) || t.IsArray;
        }

        private static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (var t = type; t != null && t != typeof(Object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    yield return f;
        }

        /// <summary>
        /// In a clone, any UnityEvent field is replaced by a new, empty instance, so its listeners
        /// are lost. Unity's Instantiate copies an event's persistent listeners to the clone.
        /// </summary>
        private static void Remap(Component c, Dictionary<Object, Object> map)
        {
            foreach (var f in Fields(c.GetType()))
            {
                if (f.DeclaringType == typeof(Component) || f.IsInitOnly && f.DeclaringType.Assembly != s_engine)
                    continue;
                var value = f.GetValue(c);
                if (value == null)
                    continue;
                if (value is Object o)
                {
                    if (map.TryGetValue(o, out var mapped))
                        f.SetValue(c, mapped);
                }
                else if (value is UnityEngine.Events.UnityEventBase)
                    f.SetValue(c, Activator.CreateInstance(value.GetType()));
                else if (value is Array array && !f.IsInitOnly)
                {
                    var copy = (Array)array.Clone();
                    for (int i = 0; i < copy.Length; i++)
                        if (copy.GetValue(i) is Object e && map.TryGetValue(e, out var m))
                            copy.SetValue(m, i);
                    f.SetValue(c, copy);
                }
                else if (value is IList list && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>) && !f.IsInitOnly)
                {
                    var copy = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var e in list)
                        copy.Add(e is Object eo && map.TryGetValue(eo, out var m) ? m : e);
                    f.SetValue(c, copy);
                }
            }
        }

        // ---------------------------------------------------------------- the frame

        private static bool Live(MonoBehaviour mb)
        {
            return !mb.m_destroyed && mb.m_awoken && mb.enabled && mb.gameObject.activeInHierarchy;
        }

        /// <summary>
        /// The Player sends its UI events between frames; as in the event system's Update, the behaviours made
        /// before them have started.
        /// </summary>
        internal static void BeforeEvents()
        {
            StartAll(s_behaviours.ToArray());
        }

        private static void StartAll(MonoBehaviour[] behaviours)
        {
            foreach (var mb in behaviours)
            {
                if (Live(mb) && !mb.m_started)
                {
                    mb.m_started = true;
                    Invoke(mb, "Start");
                }
            }
        }

        /// <summary>One frame of the player loop.</summary>
        internal static void Frame()
        {
            Time.BeginFrame();
            // What the Player's events destroyed is gone before this frame, as after the frame that sent them.
            ProcessDestroyQueue();
            GL.BeginFrame();
            MouseEvents();
            var snapshot = s_behaviours.ToArray();
            StartAll(snapshot);
            foreach (var mb in snapshot)
                if (mb.m_started && Live(mb))
                    Invoke(mb, "Update");
            Coroutine.ResumeAll(false);
            AfterUpdate?.Invoke();
            foreach (var mb in snapshot)
                if (mb.m_started && Live(mb))
                    Invoke(mb, "LateUpdate");
            foreach (var mb in s_behaviours.ToArray())
                if (Live(mb))
                    Invoke(mb, "OnRenderObject");
            foreach (var cam in Camera.allCameras.OrderBy(c => c.depth))
                cam.RenderCallbacks();
            GL.EndFrame();
            Coroutine.ResumeAll(true);
            ProcessDestroyQueue();
            Input.EndFrame();
        }

        internal static void PostRender(Camera cam)
        {
            foreach (var c in cam.gameObject.m_components.ToArray())
                if (c is MonoBehaviour mb && Live(mb))
                    Invoke(mb, "OnPostRender");
        }

        /// <summary>OnMouse* messages to the collider under the mouse, as Unity sends them.</summary>
        private static void MouseEvents()
        {
            var cam = Camera.main;
            GameObject hit = null;
            // The pointer over a UI object is not over the scene behind it.
            if (cam != null && EventSystems.EventSystem.s_pointerTarget == null)
            {
                var ray = cam.ScreenPointToRay(Input.mousePosition);
                if (Physics.Raycast(ray, out var info, float.PositiveInfinity, cam.cullingMask & ~(1 << 2)))
                    hit = info.collider.gameObject;
            }
            if (Object.IsNull(s_mouseOver))
                s_mouseOver = null;
            if (hit != s_mouseOver)
            {
                if (s_mouseOver != null)
                    Send(s_mouseOver, "OnMouseExit");
                s_mouseOver = hit;
                if (hit != null)
                    Send(hit, "OnMouseEnter");
            }
            if (hit != null)
                Send(hit, "OnMouseOver");
            if (Input.GetMouseButtonDown(0) && hit != null)
            {
                s_mouseDown = hit;
                Send(hit, "OnMouseDown");
            }
            else if (s_mouseDown != null && Input.GetMouseButton(0) && !Input.GetMouseButtonUp(0))
            {
                if (Object.IsNull(s_mouseDown))
                    s_mouseDown = null;
                else
                    Send(s_mouseDown, "OnMouseDrag");
            }
            if (Input.GetMouseButtonUp(0) && s_mouseDown != null)
            {
                var down = s_mouseDown;
                s_mouseDown = null;
                if (!Object.IsNull(down))
                {
                    Send(down, "OnMouseUp");
                    if (down == hit)
                        Send(down, "OnMouseUpAsButton");
                }
            }
        }

        private static void Send(GameObject go, string message)
        {
            foreach (var c in go.m_components.ToArray())
                if (c is MonoBehaviour mb && Live(mb))
                    Invoke(mb, message);
        }
    }

    public static class Time
    {
        private static float s_time = -1f / 30f;

        /// <summary>
        /// Always a fixed 1/30 of a second here. In Unity, deltaTime measures how long the last
        /// frame actually took.
        /// </summary>
        public static float deltaTime
        {
            get { return 1f / 30f; }
        }

        internal static float time
        {
            get { return Math.Max(0f, s_time); }
        }

        internal static int frameCount { get; private set; }

        /// <summary>
        /// Time moves by the same fixed step each frame, not by wall-clock time. Starting from
        /// -1/30, the first frame reads time 0 and the thirty-first reads about 1, however long the
        /// frames really took.
        /// </summary>
        internal static void BeginFrame()
        {
            frameCount++;
            s_time += 1f / 30f;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Always 1280 here, and height always 720, whatever the window. Unity reports the current
        /// size of the screen or window.
        /// </summary>
        public static int width
        {
            get { return 1280; }
        }

        public static int height
        {
            get { return 720; }
        }
    }

    public static class Debug
    {
        private static readonly object s_lock = new object();

        private static void Write(string text)
        {
            lock (s_lock)
                Console.Out.WriteLine(text);
        }

        public static void Log(object message)
        {
            Write(message == null ? "Null" : message.ToString());
        }

        public static void LogError(object message)
        {
            Write("Error: " + message);
        }

        public static void LogException(Exception exception)
        {
            Write("Exception: " + exception);
        }
    }

    public static class Application
    {
        internal static bool s_quitRequested;

        /// <summary>
        /// Only sets a flag, and the frame loop in this file keeps running. Unity's Quit shuts the
        /// player down.
        /// </summary>
        public static void Quit()
        {
            s_quitRequested = true;
        }
    }

    public enum CursorMode
    {
        Auto,
    }

    /// <summary>There is no pointer to draw: the cursor's image is not kept.</summary>
    public static class Cursor
    {
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode)
        {
        }
    }

    public static class SystemInfo
    {
        /// <summary>
        /// A fixed string here. Unity reports the vendor of the graphics device in use.
        /// </summary>
        public static string graphicsDeviceVendor
        {
            get { return "StandIn"; }
        }
    }

    /// <summary>Input as the Player feeds it: mouse, buttons, keys and the axes derived from them.</summary>
    public static class Input
    {
        private static Vector3 s_mouse, s_prevMouse;
        private static readonly bool[] s_buttons = new bool[3], s_buttonsDown = new bool[3], s_buttonsUp = new bool[3];
        private static readonly HashSet<KeyCode> s_keys = new HashSet<KeyCode>(), s_keysDown = new HashSet<KeyCode>(), s_keysUp = new HashSet<KeyCode>();
        private static float s_scroll;

        public static Vector3 mousePosition
        {
            get { return s_mouse; }
        }

        /// <summary>
        /// Always 0 in this stub. Unity reports how many touches are currently on the screen.
        /// </summary>
        public static int touchCount
        {
            get { return 0; }
        }

        public static bool GetMouseButton(int button)
        {
            return button >= 0 && button < 3 && s_buttons[button];
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button >= 0 && button < 3 && s_buttonsDown[button];
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button >= 0 && button < 3 && s_buttonsUp[button];
        }

        public static bool GetKey(KeyCode key)
        {
            return s_keys.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return s_keysDown.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return s_keysUp.Contains(key);
        }

        /// <summary>
        /// Horizontal and Vertical jump straight to -1, 0 or 1 from the keys held. Unity's default
        /// input settings smooth these two axes toward that value over several frames, as only
        /// GetAxisRaw does not.
        /// </summary>
        public static float GetAxis(string axisName)
        {
            switch (axisName)
            {
                case "Mouse X":
                    return (s_mouse.x - s_prevMouse.x) * 0.1f;
                case "Mouse Y":
                    return (s_mouse.y - s_prevMouse.y) * 0.1f;
                case "Mouse ScrollWheel":
                    return s_scroll;
                case "Horizontal":
                    return (GetKey(KeyCode.D) || GetKey(KeyCode.RightArrow) ? 1f : 0f) - (GetKey(KeyCode.A) || GetKey(KeyCode.LeftArrow) ? 1f : 0f);
                case "Vertical":
                    return (GetKey(KeyCode.W) || GetKey(KeyCode.UpArrow) ? 1f : 0f) - (GetKey(KeyCode.S) || GetKey(KeyCode.DownArrow) ? 1f : 0f);
                default:
                    throw new ArgumentException("no axis " + axisName);
            }
        }

        internal static void SetMouse(Vector3 position)
        {
            s_mouse = position;
        }

        internal static void SetButton(int button, bool down)
        {
            if (s_buttons[button] == down)
                return;
            s_buttons[button] = down;
            if (down)
                s_buttonsDown[button] = true;
            else
                s_buttonsUp[button] = true;
        }

        internal static void SetKey(KeyCode key, bool down)
        {
            if (down && s_keys.Add(key))
                s_keysDown.Add(key);
            else if (!down && s_keys.Remove(key))
                s_keysUp.Add(key);
        }

        internal static void Scroll(float delta)
        {
            s_scroll = delta;
        }

        internal static void EndFrame()
        {
            s_prevMouse = s_mouse;
            Array.Clear(s_buttonsDown, 0, 3);
            Array.Clear(s_buttonsUp, 0, 3);
            s_keysDown.Clear();
            s_keysUp.Clear();
            s_scroll = 0;
        }
    }

    /// <summary>
    /// The members here are numbered in declaration order, so A is 2. Unity's KeyCode uses
    /// character codes, such as Space 32 and A 97, so integer casts of these values do not match
    /// Unity's.
    /// </summary>
    public enum KeyCode
    {
        Escape,
        Space,
        A,
        C,
        D,
        G,
        L,
        R,
        S,
        W,
        Delete,
        KeypadEnter,
        UpArrow,
        DownArrow,
        RightArrow,
        LeftArrow,
        F3,
        RightControl,
        LeftControl,
    }
}
