// Stand-in for the Unity engine (UnityEngine): Resources, asset bundles and WWW. Assets are read from
// Resources/<path>.json (a prefab or a material, in the JSON prefab format) and .png/.jpg (Texture2D) beside
// the build; WWW does real HTTP through HttpClient while the frames go on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>();

        private static string Root
        {
            get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
        }

        /// <summary>
        /// Reads &lt;path&gt;.json, .png or .jpg from a Resources folder beside the build, unlike
        /// Unity, which loads from Resources folders packed into the build. A loaded asset is
        /// cached by its path and handed back until it is destroyed.
        /// </summary>
        public static Object Load(string path)
        {
            if (string.IsNullOrEmpty(path))
                return null;
            if (s_cache.TryGetValue(path, out var cached) && !Object.IsNull(cached))
                return cached;
            var file = Path.Combine(Root, path);
            Object asset = null;
            if (File.Exists(file + ".json"))
                asset = Prefab.Read(File.ReadAllText(file + ".json"), path);
            else if (File.Exists(file + ".png") || File.Exists(file + ".jpg"))
            {
                var tex = new Texture2D(2, 2) { name = Path.GetFileName(path) };
                tex.LoadImage(File.ReadAllBytes(File.Exists(file + ".png") ? file + ".png" : file + ".jpg"));
                asset = tex;
            }
            if (asset != null)
                s_cache[path] = asset;
            return asset;
        }

        /// <summary>The asset if it is of the type; of a prefab, its root's component of the type.</summary>
        internal static Object Load(string path, Type type)
        {
            var asset = Load(path);
            if (asset == null)
                return null;
            if (type.IsInstanceOfType(asset))
                return asset;
            if (asset is GameObject go && typeof(Component).IsAssignableFrom(type))
                return go.GetComponent(type);
            return null;
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        /// <summary>
        /// Nothing is unloaded here and the path cache is kept, unlike Unity, which frees the
        /// assets that nothing references.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets()
        {
            return new AsyncOperation();
        }
    }

    /// <summary>Reads the JSON prefab format into an asset hierarchy (not in the scene until instantiated).</summary>
    internal static class Prefab
    {
        private static readonly Dictionary<string, Type> s_types = new Dictionary<string, Type>();

        internal static Object Read(string json, string context)
        {
            using (var doc = JsonDocument.Parse(json, new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true }))
            {
                var root = doc.RootElement;
                if (root.TryGetProperty("material", out var shader))
                    return ReadMaterial(root, shader.GetString(), context);
                bool wasAsset = Scene.CreatingAsset;
                Scene.CreatingAsset = true;
                try
                {
                    var pending = new List<Action<GameObject>>();
                    var go = Build(root, null, pending, context);
                    foreach (var resolve in pending)
                        resolve(go);
                    return go;
                }
                finally
                {
                    Scene.CreatingAsset = wasAsset;
                }
            }
        }

        private static Material ReadMaterial(JsonElement e, string shader, string context)
        {
            var mat = new Material(Shader.Find(shader)) { name = Path.GetFileName(context ?? shader) };
            foreach (var p in e.EnumerateObject())
            {
                switch (p.Name)
                {
                    case "material":
                        break;
                    case "color":
                        mat.color = (Color)Convert(p.Value, typeof(Color), null, null);
                        break;
                    case "mainTexture":
                        mat.mainTexture = Resources.Load<Texture2D>(p.Value.GetString());
                        break;
                    default:
                        if (p.Value.ValueKind == JsonValueKind.Number)
                            mat.SetFloat(p.Name, p.Value.GetSingle());
                        else if (p.Value.ValueKind == JsonValueKind.Array)
                            mat.SetColor(p.Name, (Color)Convert(p.Value, typeof(Color), null, null));
                        break;
                }
            }
            return mat;
        }

        private static GameObject Build(JsonElement e, Transform parent, List<Action<GameObject>> pending, string context)
        {
            string name = e.TryGetProperty("name", out var n) ? n.GetString() : "GameObject";
            string layerName = e.TryGetProperty("layer", out var l) ? (l.ValueKind == JsonValueKind.Number ? l.GetInt32().ToString() : l.GetString()) : null;
            var go = layerName == "UI" ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
            if (layerName != null)
                go.layer = int.TryParse(layerName, out int layer) ? layer : Math.Max(0, LayerMask.NameToLayer(layerName));
            if (e.TryGetProperty("tag", out var tag))
                go.tag = tag.GetString();
            if (e.TryGetProperty("active", out var active))
                go.m_activeSelf = active.GetBoolean();
            if (parent != null)
            {
                go.transform.m_parent = parent;
                parent.m_children.Add(go.transform);
            }
            var t = go.transform;
            if (e.TryGetProperty("position", out var pos))
                t.localPosition = (Vector3)Convert(pos, typeof(Vector3), null, null);
            if (e.TryGetProperty("euler", out var euler))
                t.localEulerAngles = (Vector3)Convert(euler, typeof(Vector3), null, null);
            if (e.TryGetProperty("scale", out var scale))
                t.localScale = (Vector3)Convert(scale, typeof(Vector3), null, null);
            if (e.TryGetProperty("components", out var components))
            {
                foreach (var c in components.EnumerateArray())
                {
                    var typeName = c.GetProperty("type").GetString();
                    var type = FindType(typeName) ?? throw new InvalidOperationException(context + ": unknown component type " + typeName);
                    var component = go.AddComponent(type);
                    foreach (var p in c.EnumerateObject())
                        if (p.Name != "type")
                            Set(component, p.Name, p.Value.Clone(), pending, context);
                }
            }
            if (e.TryGetProperty("children", out var children))
                foreach (var child in children.EnumerateArray())
                    Build(child, go.transform, pending, context);
            return go;
        }

        internal static Type FindType(string name)
        {
            if (s_types.TryGetValue(name, out var found))
                return found;
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                found = asm.GetType(name);
                if (found != null)
                    break;
            }
            if (found == null)
            {
                foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
                {
                    Type[] types;
                    try
                    {
                        types = asm.GetTypes();
                    }
                    catch (ReflectionTypeLoadException ex)
                    {
                        types = ex.Types.Where(x => x != null).ToArray();
                    }
                    found = types.FirstOrDefault(x => x.Name == name && typeof(Component).IsAssignableFrom(x));
                    if (found != null)
                        break;
                }
            }
            s_types[name] = found;
            return found;
        }

        private static void Set(Component component, string key, JsonElement value, List<Action<GameObject>> pending, string context)
        {
            if (key == "materials" && component is Renderer renderer)
            {
                renderer.sharedMaterials = value.EnumerateArray().Select(m => Resources.Load<Material>(m.GetString())).ToArray();
                return;
            }
            if (key == "mesh" && value.ValueKind == JsonValueKind.String)
            {
                var mesh = Mesh.Primitive((PrimitiveType)Enum.Parse(typeof(PrimitiveType), value.GetString(), true));
                if (component is MeshFilter filter)
                    filter.sharedMesh = mesh;
                else if (component is MeshCollider collider)
                    collider.sharedMesh = mesh;
                else if (component is SkinnedMeshRenderer skinned)
                    skinned.sharedMesh = mesh;
                return;
            }
            var type = component.GetType();
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.IgnoreCase;
            var prop = type.GetProperty(key, flags);
            FieldInfo field = null;
            for (var t = type; field == null && t != null; t = t.BaseType)
                field = t.GetField(key, flags | BindingFlags.DeclaredOnly);
            Type memberType = prop != null && prop.CanWrite ? prop.PropertyType : field?.FieldType;
            if (memberType == null)
                throw new InvalidOperationException(context + ": " + type.Name + " has no member " + key);
            Action<object> assign = v =>
            {
                if (prop != null && prop.CanWrite)
                    prop.SetValue(component, v);
                else
                    field.SetValue(component, v);
            };
            if (HasReference(value))
                pending.Add(root => assign(Convert(value, memberType, root, context)));
            else
                assign(Convert(value, memberType, null, context));
        }

        private static bool HasReference(JsonElement value)
        {
            if (value.ValueKind == JsonValueKind.String)
                return value.GetString().StartsWith("@");
            if (value.ValueKind == JsonValueKind.Array)
                return value.EnumerateArray().Any(HasReference);
            return false;
        }

        private static object Reference(string text, Type type, GameObject root)
        {
            var path = text.Substring(1);
            string component = null;
            int colon = path.IndexOf(':');
            if (colon >= 0)
            {
                component = path.Substring(colon + 1);
                path = path.Substring(0, colon);
            }
            var target = path.Length == 0 || path == "." ? root.transform : root.transform.Find(path);
            if (target == null)
                return null;
            if (component != null)
                return target.gameObject.m_components.FirstOrDefault(c => c.GetType().Name == component || c.GetType().FullName == component);
            if (type == typeof(GameObject))
                return target.gameObject;
            if (type == typeof(Transform) || type == typeof(RectTransform))
                return target;
            return typeof(Component).IsAssignableFrom(type) ? target.gameObject.GetComponent(type) : (object)target.gameObject;
        }

        private static float F(JsonElement e, int i)
        {
            return e.GetArrayLength() > i ? e[i].GetSingle() : 0f;
        }

        internal static object Convert(JsonElement value, Type type, GameObject root, string context)
        {
            if (value.ValueKind == JsonValueKind.Null)
                return null;
            if (value.ValueKind == JsonValueKind.String && value.GetString().StartsWith("@") && root != null && type != typeof(string))
                return Reference(value.GetString(), type, root);
            if (type == typeof(string))
                return value.ValueKind == JsonValueKind.String ? value.GetString() : value.GetRawText();
            if (type == typeof(bool))
                return value.GetBoolean();
            if (type == typeof(int))
                return value.GetInt32();
            if (type == typeof(float))
                return value.GetSingle();
            if (type == typeof(double))
                return value.GetDouble();
            if (type.IsEnum)
                return value.ValueKind == JsonValueKind.String ? Enum.Parse(type, value.GetString()) : Enum.ToObject(type, value.GetInt32());
            if (type == typeof(Vector2))
                return new Vector2(F(value, 0), F(value, 1));
            if (type == typeof(Vector3))
                return new Vector3(F(value, 0), F(value, 1), F(value, 2));
            if (type == typeof(Vector4))
                return new Vector4(F(value, 0), F(value, 1), F(value, 2), F(value, 3));
            if (type == typeof(Quaternion))
                return Quaternion.Euler(F(value, 0), F(value, 1), F(value, 2));
            if (type == typeof(Color))
                return new Color(F(value, 0), F(value, 1), F(value, 2), value.GetArrayLength() > 3 ? F(value, 3) : 1f);
            if (type == typeof(Color32))
                return (Color32)new Color(F(value, 0), F(value, 1), F(value, 2), value.GetArrayLength() > 3 ? F(value, 3) : 1f);
            if (type == typeof(Rect))
                return new Rect(F(value, 0), F(value, 1), F(value, 2), F(value, 3));
            if (type == typeof(RectOffset))
                return new RectOffset { left = (int)F(value, 0), right = (int)F(value, 1), top = (int)F(value, 2), bottom = (int)F(value, 3) };
            if (typeof(Object).IsAssignableFrom(type) && value.ValueKind == JsonValueKind.String)
                return Resources.Load(value.GetString(), type);
            if (type.IsArray)
            {
                var items = value.EnumerateArray().Select(v => Convert(v, type.GetElementType(), root, context)).ToArray();
                var array = Array.CreateInstance(type.GetElementType(), items.Length);
                for (int i = 0; i < items.Length; i++)
                    array.SetValue(items[i], i);
                return array;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var v in value.EnumerateArray())
                    list.Add(Convert(v, type.GetGenericArguments()[0], root, context));
                return list;
            }
            throw new InvalidOperationException(context + ": can't read " + value.GetRawText() + " as " + type.Name);
        }
    }

    public sealed class AssetBundle : Object
    {
        private Object m_main;

        public Object mainAsset
        {
            get { return m_main; }
        }

        /// <summary>
        /// The bytes are read as UTF-8 prefab JSON, unlike Unity, which reads the asset bundle
        /// binary format. Bytes that do not parse log an error and give null.
        /// </summary>
        public static AssetBundle LoadFromMemory(byte[] binary)
        {
            try
            {
                return new AssetBundle { m_main = Prefab.Read(Encoding.UTF8.GetString(binary), "AssetBundle"), name = "AssetBundle" };
            }
            catch (Exception e)
            {
                Debug.LogError("AssetBundle: not a prefab: " + e.Message);
                return null;
            }
        }

        /// <summary>
        /// The bundle is loaded before the request is returned, unlike Unity, which loads it in the
        /// background.
        /// </summary>
        public static AssetBundleCreateRequest LoadFromMemoryAsync(byte[] binary)
        {
            return new AssetBundleCreateRequest { assetBundle = LoadFromMemory(binary) };
        }

        /// <summary>
        /// The name is ignored: the request holds the bundle's one main asset if it is a T, and
        /// null otherwise. Unity looks up the asset by that name.
        /// </summary>
        public AssetBundleRequest LoadAssetAsync<T>(string name) where T : Object
        {
            return new AssetBundleRequest { asset = m_main as T };
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects && m_main != null)
                Scene.DestroyNow(m_main);
            m_destroyed = true;
        }
    }

    public sealed class AssetBundleCreateRequest : AsyncOperation
    {
        public AssetBundle assetBundle { get; internal set; }
    }

    public sealed class AssetBundleRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    public sealed class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> m_fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value)
        {
            m_fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
        }

        /// <summary>The fields URL-encoded, as the request sends them.</summary>
        internal byte[] data
        {
            get
            {
                return Encoding.UTF8.GetBytes(string.Join("&", m_fields.Select(f => WebUtility.UrlEncode(f.Key) + "=" + WebUtility.UrlEncode(f.Value))));
            }
        }
    }

    /// <summary>A web request over HttpClient (GET, or POST of a form) that completes while the frames go on.</summary>
    public class WWW : CustomYieldInstruction, IDisposable
    {
        private static readonly HttpClient s_client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        private static int s_open;
        private readonly string m_url;
        private volatile bool m_done;
        private string m_error;
        private byte[] m_bytes = new byte[0];
        private long m_length = -1, m_received;
        private Texture2D m_texture;

        internal static int OpenRequests
        {
            get { return s_open; }
        }

        public WWW(string url) : this(url, (byte[])null)
        {
        }

        public WWW(string url, WWWForm form) : this(url, form.data)
        {
        }

        private WWW(string url, byte[] postData)
        {
            m_url = url;
            System.Threading.Interlocked.Increment(ref s_open);
            Task.Run(() => Fetch(url, postData));
        }

        private async Task Fetch(string address, byte[] postData)
        {
            try
            {
                var request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, address);
                if (postData != null)
                {
                    request.Content = new ByteArrayContent(postData);
                    request.Content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/x-www-form-urlencoded");
                }
                using (var response = await s_client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead))
                {
                    m_length = response.Content.Headers.ContentLength ?? -1;
                    using (var stream = await response.Content.ReadAsStreamAsync())
                    using (var buffer = new MemoryStream())
                    {
                        var chunk = new byte[16384];
                        int read;
                        while ((read = await stream.ReadAsync(chunk, 0, chunk.Length)) > 0)
                        {
                            buffer.Write(chunk, 0, read);
                            m_received += read;
                        }
                        m_bytes = buffer.ToArray();
                    }
                    if (!response.IsSuccessStatusCode)
                        m_error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                m_error = e.InnerException != null ? e.InnerException.Message : e.Message;
            }
            finally
            {
                m_done = true;
                System.Threading.Interlocked.Decrement(ref s_open);
            }
        }

        public bool isDone
        {
            get { return m_done; }
        }

        internal override bool keepWaiting
        {
            get { return !m_done; }
        }

        public string error
        {
            get { return m_done ? m_error : null; }
        }

        public byte[] bytes
        {
            get { return m_done ? m_bytes : new byte[0]; }
        }

        public string text
        {
            get { return m_done ? Encoding.UTF8.GetString(m_bytes) : ""; }
        }

        public float progress
        {
            get
            {
                if (m_done)
                    return 1f;
                return m_length > 0 ? Mathf.Clamp01(m_received / (float)m_length) : 0f;
            }
        }

        /// <summary>
        /// Reports 0 until the first response byte arrives and 1 after that, unlike Unity, which
        /// tracks how much of the request body has been sent.
        /// </summary>
        public float uploadProgress
        {
            get { return m_done || m_received > 0 ? 1f : 0f; }
        }

        /// <summary>
        /// The texture is decoded once and the same Texture2D comes back on every later read,
        /// unlike Unity, which makes a new texture on each read.
        /// </summary>
        public Texture2D texture
        {
            get
            {
                if (!m_done)
                    return new Texture2D(2, 2);
                if (m_texture == null)
                {
                    m_texture = new Texture2D(2, 2) { name = m_url };
                    m_texture.LoadImage(m_bytes);
                }
                return m_texture;
            }
        }

        /// <summary>
        /// Does nothing here, so the request goes on to completion. In Unity, disposing a WWW stops
        /// the request and frees it.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
