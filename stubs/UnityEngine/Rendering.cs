// Stand-in for the Unity engine (UnityEngine): meshes, materials, textures, renderers, GL and cameras.
// Nothing is drawn: cameras project and run their render callbacks, GL counts what is drawn, textures keep
// real pixels (PNG/JPEG through StbImageSharp and StbImageWriteSharp) and rendered pixels are blank.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine.Rendering
{
    public enum BlendMode
    {
        Zero,
        One,
        SrcAlpha,
        OneMinusSrcAlpha
    }
}

namespace UnityEngine
{
    public sealed class Shader : Object
    {
        private static readonly Dictionary<string, Shader> s_shaders = new Dictionary<string, Shader>();

        /// <summary>
        /// Any name yields a shader, made and cached on first request, whereas Unity's Shader.Find
        /// returns null when no shader has that name.
        /// </summary>
        public static Shader Find(string name)
        {
            if (!s_shaders.TryGetValue(name, out var shader))
                s_shaders[name] = shader = new Shader { name = name };
            return shader;
        }
    }

    public class Material : Object
    {
        private Dictionary<string, Color> m_colors = new Dictionary<string, Color>();
        private Dictionary<string, float> m_floats = new Dictionary<string, float>();
        private Dictionary<string, Texture> m_textures = new Dictionary<string, Texture>();
        private HashSet<string> m_keywords = new HashSet<string>();
        internal Renderer m_owner;

        public Material(Shader shader)
        {
            this.shader = shader;
            name = shader != null ? shader.name : "";
            m_colors["_Color"] = Color.white;
        }

        public Material(Material source)
        {
            CopyFrom(source);
            name = source.name;
        }

        private static Material s_default;

        internal static Material Default
        {
            get { return s_default ?? (s_default = new Material(Shader.Find("Standard")) { name = "Default-Material" }); }
        }

        private void CopyFrom(Material source)
        {
            shader = source.shader;
            m_colors = new Dictionary<string, Color>(source.m_colors);
            m_floats = new Dictionary<string, float>(source.m_floats);
            m_textures = new Dictionary<string, Texture>(source.m_textures);
            m_keywords = new HashSet<string>(source.m_keywords);
            renderQueue = source.renderQueue;
        }

        internal override Object CloneAsset()
        {
            return new Material(this);
        }

        internal Shader shader { get; set; }

        public int renderQueue { get; set; }

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public Texture mainTexture
        {
            get { return GetTexture("_MainTex"); }
            set { SetTexture("_MainTex", value); }
        }

        public void SetColor(string name, Color value)
        {
            m_colors[name] = value;
        }

        internal Color GetColor(string name)
        {
            return m_colors.TryGetValue(name, out var c) ? c : Color.white;
        }

        public void SetFloat(string name, float value)
        {
            m_floats[name] = value;
        }

        public void SetInt(string name, int value)
        {
            m_floats[name] = value;
        }

        internal void SetTexture(string name, Texture value)
        {
            m_textures[name] = value;
        }

        internal Texture GetTexture(string name)
        {
            return m_textures.TryGetValue(name, out var t) && !IsNull(t) ? t : null;
        }

        public void EnableKeyword(string keyword)
        {
            m_keywords.Add(keyword);
        }

        public void DisableKeyword(string keyword)
        {
            m_keywords.Remove(keyword);
        }

        /// <summary>
        /// Always reports success here; in Unity SetPass can return false, and callers are expected
        /// to skip drawing when it does.
        /// </summary>
        public bool SetPass(int pass)
        {
            return true;
        }
    }

    public enum TextureFormat
    {
        RGBA32,
    }

    public enum FilterMode
    {
        Bilinear,
    }

    public enum TextureWrapMode
    {
        Repeat,
    }

    public class Texture : Object
    {
        public int width { get; set; }
        public int height { get; set; }
        public FilterMode filterMode { get; set; }
        public TextureWrapMode wrapMode { get; set; }
        public int anisoLevel { get; set; }
    }

    /// <summary>A texture with real RGBA pixels, rows bottom to top as in Unity.</summary>
    public sealed class Texture2D : Texture
    {
        private Color32[] m_pixels;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
        {
        }

        /// <summary>Every texture keeps RGBA bytes, without mipmaps.</summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            Allocate(width, height);
        }

        private void Allocate(int w, int h)
        {
            width = w;
            height = h;
            m_pixels = new Color32[Math.Max(0, w * h)];
            for (int i = 0; i < m_pixels.Length; i++)
                m_pixels[i] = new Color32(205, 205, 205, 255);
        }

        internal override Object CloneAsset()
        {
            var copy = (Texture2D)base.CloneAsset();
            copy.m_pixels = (Color32[])m_pixels.Clone();
            return copy;
        }

        public Color GetPixel(int x, int y)
        {
            // Out-of-range coordinates are always clamped to the edge here; Unity clamps or
            // repeats them by the texture's wrapMode, so with Repeat, x = width reads column 0 in
            // Unity but column width - 1 here.
            x = Math.Clamp(x, 0, width - 1);
            y = Math.Clamp(y, 0, height - 1);
            return m_pixels[y * width + x];
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && y >= 0 && x < width && y < height)
                m_pixels[y * width + x] = color;
        }

        public Color[] GetPixels()
        {
            return m_pixels.Select(p => (Color)p).ToArray();
        }

        public void SetPixels(Color[] colors)
        {
            for (int i = 0; i < m_pixels.Length; i++)
                m_pixels[i] = colors[i];
        }

        public void Apply()
        {
        }

        /// <summary>Rendered pixels are not drawn here: what is read is blank.</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            for (int y = 0; y < (int)source.height; y++)
                for (int x = 0; x < (int)source.width; x++)
                    SetPixel(destX + x, destY + y, new Color(0, 0, 0, 0));
        }

        public bool LoadImage(byte[] data)
        {
            try
            {
                var image = StbImageSharp.ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
                Allocate(image.Width, image.Height);
                for (int y = 0; y < image.Height; y++)
                {
                    int row = (image.Height - 1 - y) * image.Width * 4;
                    for (int x = 0; x < image.Width; x++)
                    {
                        int i = row + x * 4;
                        m_pixels[y * width + x] = new Color32(image.Data[i], image.Data[i + 1], image.Data[i + 2], image.Data[i + 3]);
                    }
                }
                return true;
            }
            catch (Exception)
            {
                Allocate(8, 8);
                for (int i = 0; i < m_pixels.Length; i++)
                    m_pixels[i] = new Color32(255, 0, 255, 255);
                return false;
            }
        }

        internal byte[] TopDownRgba()
        {
            var data = new byte[width * height * 4];
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    var p = m_pixels[y * width + x];
                    int i = ((height - 1 - y) * width + x) * 4;
                    data[i] = p.r;
                    data[i + 1] = p.g;
                    data[i + 2] = p.b;
                    data[i + 3] = p.a;
                }
            }
            return data;
        }
    }

    public static class ImageConversion
    {
        public static byte[] EncodeToPNG(this Texture2D tex)
        {
            using (var stream = new MemoryStream())
            {
                new StbImageWriteSharp.ImageWriter().WritePng(tex.TopDownRgba(), tex.width, tex.height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream);
                return stream.ToArray();
            }
        }

        public static byte[] EncodeToJPG(this Texture2D tex)
        {
            using (var stream = new MemoryStream())
            {
                new StbImageWriteSharp.ImageWriter().WriteJpg(tex.TopDownRgba(), tex.width, tex.height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream, 75);
                return stream.ToArray();
            }
        }
    }

    public sealed class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }

        /// <summary>Nothing renders into it: only its size is kept.</summary>
        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
        }
    }

    /// <summary>A mesh keeps its arrays and computes bounds, normals and tangents.</summary>
    public sealed class Mesh : Object
    {
        private Vector3[] m_vertices = new Vector3[0];
        private Vector3[] m_normals = new Vector3[0];
        private Vector4[] m_tangents = new Vector4[0];
        private Vector2[] m_uv = new Vector2[0];
        private Vector2[] m_uv2 = new Vector2[0];
        private Color[] m_colors = new Color[0];
        private List<int[]> m_submeshes = new List<int[]> { new int[0] };
        internal MeshFilter m_owner;

        public Mesh()
        {
            name = "";
        }

        internal override Object CloneAsset()
        {
            return new Mesh
            {
                m_vertices = (Vector3[])m_vertices.Clone(),
                m_normals = (Vector3[])m_normals.Clone(),
                m_tangents = (Vector4[])m_tangents.Clone(),
                m_uv = (Vector2[])m_uv.Clone(),
                m_uv2 = (Vector2[])m_uv2.Clone(),
                m_colors = (Color[])m_colors.Clone(),
                m_submeshes = m_submeshes.Select(s => (int[])s.Clone()).ToList(),
                bounds = bounds
            };
        }

        public Vector3[] vertices
        {
            get { return (Vector3[])m_vertices.Clone(); }
            set
            {
                m_vertices = (Vector3[])(value ?? new Vector3[0]).Clone();
                RecalculateBounds();
            }
        }

        public int vertexCount
        {
            get { return m_vertices.Length; }
        }

        public Vector3[] normals
        {
            get { return (Vector3[])m_normals.Clone(); }
            // Any length is taken here; Unity rejects a normals array whose length differs from
            // the vertex count.
            set { m_normals = (Vector3[])(value ?? new Vector3[0]).Clone(); }
        }

        public Vector2[] uv
        {
            get { return (Vector2[])m_uv.Clone(); }
            // Any length is taken here; Unity rejects a uv array whose length differs from the
            // vertex count.
            set { m_uv = (Vector2[])(value ?? new Vector2[0]).Clone(); }
        }

        public int[] triangles
        {
            get { return m_submeshes.SelectMany(s => s).ToArray(); }
            set
            {
                // Indices past the vertex array are kept in this stub, and the loops that read
                // triangles skip them; Unity refuses such an array and logs an error.
                m_submeshes = new List<int[]> { (int[])(value ?? new int[0]).Clone() };
                RecalculateBounds();
            }
        }

        public Bounds bounds { get; set; }

        public void RecalculateBounds()
        {
            if (m_vertices.Length == 0)
            {
                bounds = new Bounds();
                return;
            }
            var b = new Bounds(m_vertices[0], Vector3.zero);
            foreach (var v in m_vertices)
                b.Encapsulate(v);
            bounds = b;
        }

        public void RecalculateNormals()
        {
            var n = new Vector3[m_vertices.Length];
            foreach (var tris in m_submeshes)
            {
                for (int i = 0; i + 2 < tris.Length; i += 3)
                {
                    int a = tris[i], b = tris[i + 1], c = tris[i + 2];
                    if (a >= n.Length || b >= n.Length || c >= n.Length)
                        continue;
                    var face = Vector3.Cross(m_vertices[b] - m_vertices[a], m_vertices[c] - m_vertices[a]);
                    n[a] += face;
                    n[b] += face;
                    n[c] += face;
                }
            }
            for (int i = 0; i < n.Length; i++)
                n[i] = n[i].normalized;
            m_normals = n;
        }

        public void RecalculateTangents()
        {
            // Tangents come from the normal alone, crossed with forward, or with up when the
            // normal lies along Z, with w always 1; Unity derives tangents from the UVs, so
            // results differ from Unity's.
            var t = new Vector4[m_vertices.Length];
            for (int i = 0; i < t.Length; i++)
            {
                var normal = i < m_normals.Length ? m_normals[i] : Vector3.up;
                var tangent = Vector3.Cross(normal, Vector3.forward);
                if (tangent.sqrMagnitude < 1e-6f)
                    tangent = Vector3.Cross(normal, Vector3.up);
                tangent = tangent.normalized;
                t[i] = new Vector4(tangent.x, tangent.y, tangent.z, 1f);
            }
            m_tangents = t;
        }

        /// <summary>The primitive meshes: a unit cube, a unit quad facing -Z, a 10 x 10 plane, a unit sphere.</summary>
        internal static Mesh Primitive(PrimitiveType type)
        {
            var mesh = new Mesh { name = type.ToString() };
            var v = new List<Vector3>();
            var uv = new List<Vector2>();
            var t = new List<int>();
            switch (type)
            {
                case PrimitiveType.Cube:
                    var faces = new[] { Vector3.right, new Vector3(-1f, 0f, 0f), Vector3.up, Vector3.down, Vector3.forward, new Vector3(0f, 0f, -1f) };
                    foreach (var n in faces)
                    {
                        var u = Mathf.Abs(n.y) > 0.5f ? Vector3.right : Vector3.up;
                        var w = Vector3.Cross(n, u);
                        int start = v.Count;
                        v.Add((n - u - w) * 0.5f);
                        v.Add((n + u - w) * 0.5f);
                        v.Add((n + u + w) * 0.5f);
                        v.Add((n - u + w) * 0.5f);
                        uv.AddRange(new[] { new Vector2(0, 0), new Vector2(1, 0), new Vector2(1, 1), new Vector2(0, 1) });
                        AddQuad(v, t, start, n);
                    }
                    break;
                case PrimitiveType.Quad:
                    v.AddRange(new[] { new Vector3(-0.5f, -0.5f, 0), new Vector3(0.5f, -0.5f, 0), new Vector3(-0.5f, 0.5f, 0), new Vector3(0.5f, 0.5f, 0) });
                    uv.AddRange(new[] { new Vector2(0, 0), new Vector2(1, 0), new Vector2(0, 1), new Vector2(1, 1) });
                    t.AddRange(new[] { 0, 3, 1, 3, 0, 2 });
                    break;
                case PrimitiveType.Plane:
                    for (int z = 0; z <= 10; z++)
                    {
                        for (int x = 0; x <= 10; x++)
                        {
                            v.Add(new Vector3(5 - x, 0, 5 - z));
                            uv.Add(new Vector2(x / 10f, z / 10f));
                        }
                    }
                    for (int z = 0; z < 10; z++)
                    {
                        for (int x = 0; x < 10; x++)
                        {
                            int i = z * 11 + x;
                            t.AddRange(new[] { i, i + 11, i + 1, i + 1, i + 11, i + 12 });
                        }
                    }
                    break;
                default:
                    // Unity builds its own meshes for a capsule or cylinder, but here every type
                    // not matched above gets this 8-ring, 12-side sphere, which is also coarser
                    // than Unity's sphere.
                    const int rings = 8, sides = 12;
                    for (int r = 0; r <= rings; r++)
                    {
                        float f = r / (float)rings;
                        float y = -Mathf.Cos(f * Mathf.PI) * 0.5f;
                        float radius = Mathf.Sin(f * Mathf.PI) * 0.5f;
                        for (int s = 0; s <= sides; s++)
                        {
                            float a = s / (float)sides * 2 * Mathf.PI;
                            v.Add(new Vector3(Mathf.Cos(a) * radius, y, Mathf.Sin(a) * radius));
                            uv.Add(new Vector2(s / (float)sides, f));
                        }
                    }
                    for (int r = 0; r < rings; r++)
                    {
                        for (int s = 0; s < sides; s++)
                        {
                            int i = r * (sides + 1) + s;
                            t.AddRange(new[] { i, i + sides + 1, i + 1, i + 1, i + sides + 1, i + sides + 2 });
                        }
                    }
                    break;
            }
            mesh.vertices = v.ToArray();
            mesh.uv = uv.ToArray();
            mesh.triangles = t.ToArray();
            mesh.RecalculateNormals();
            mesh.RecalculateTangents();
            return mesh;
        }

        private static void AddQuad(List<Vector3> v, List<int> t, int s, Vector3 normal)
        {
            var face = Vector3.Cross(v[s + 1] - v[s], v[s + 2] - v[s]);
            if (Vector3.Dot(face, normal) > 0)
                t.AddRange(new[] { s, s + 1, s + 2, s, s + 2, s + 3 });
            else
                t.AddRange(new[] { s, s + 2, s + 1, s, s + 3, s + 2 });
        }
    }

    public sealed class MeshFilter : Component
    {
        private Mesh m_mesh;

        public Mesh sharedMesh
        {
            get { return m_mesh; }
            set { m_mesh = value; }
        }

        /// <summary>As in Unity, reading mesh gives the filter its own copy of a shared mesh.</summary>
        public Mesh mesh
        {
            get
            {
                if (IsNull(m_mesh))
                {
                    m_mesh = new Mesh { m_owner = this };
                }
                else if (m_mesh.m_owner != this)
                {
                    var copy = (Mesh)m_mesh.CloneAsset();
                    copy.name = m_mesh.name + " Instance";
                    copy.m_owner = this;
                    m_mesh = copy;
                }
                return m_mesh;
            }
            set
            {
                m_mesh = value;
                if (value != null && value.m_owner == null)
                    value.m_owner = this;
            }
        }
    }

    public class Renderer : Component
    {
        private Material[] m_materials = new Material[0];
        private bool m_enabled = true;

        public bool enabled
        {
            get { return m_enabled; }
            set { m_enabled = value; }
        }

        public Material sharedMaterial
        {
            get { return m_materials.Length > 0 ? m_materials[0] : null; }
            set
            {
                if (m_materials.Length == 0)
                    m_materials = new Material[1];
                m_materials = (Material[])m_materials.Clone();
                m_materials[0] = value;
            }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])m_materials.Clone(); }
            set { m_materials = (Material[])(value ?? new Material[0]).Clone(); }
        }

        private Material Own(int i)
        {
            var m = m_materials[i];
            if (IsNull(m) || m.m_owner == this)
                return m;
            var copy = new Material(m) { name = m.name + " (Instance)", m_owner = this };
            m_materials = (Material[])m_materials.Clone();
            m_materials[i] = copy;
            return copy;
        }

        /// <summary>As in Unity, the renderer gets its own copy of its material on first use; an assigned material
        /// stays shared until then.</summary>
        public Material material
        {
            get { return m_materials.Length > 0 ? Own(0) : null; }
            set { sharedMaterial = value; }
        }

        public Material[] materials
        {
            get
            {
                for (int i = 0; i < m_materials.Length; i++)
                    Own(i);
                return (Material[])m_materials.Clone();
            }
            set { sharedMaterials = value; }
        }

        internal virtual Mesh RenderedMesh
        {
            get { return GetComponent<MeshFilter>()?.sharedMesh; }
        }

        public Bounds bounds
        {
            get
            {
                var mesh = RenderedMesh;
                return mesh == null ? new Bounds(transform.position, Vector3.zero) : Physics.WorldBounds(transform, mesh.bounds);
            }
        }
    }

    public sealed class MeshRenderer : Renderer
    {
    }

    public sealed class SkinnedMeshRenderer : Renderer
    {
        internal Mesh sharedMesh { get; set; }

        internal override Mesh RenderedMesh
        {
            get { return sharedMesh; }
        }
    }

    /// <summary>Immediate-mode drawing: nothing is drawn, the vertices of each frame are counted.</summary>
    public static class GL
    {
        public const int LINES = 0;
        public const int QUADS = 1;
        private static int s_count;
        internal static int LastFrameVertices;

        internal static void BeginFrame()
        {
            s_count = 0;
        }

        internal static void EndFrame()
        {
            LastFrameVertices = s_count;
        }

        public static void Begin(int mode)
        {
        }

        public static void End()
        {
        }

        public static void Vertex3(float x, float y, float z)
        {
            s_count++;
        }

        public static void Vertex(Vector3 v)
        {
            s_count++;
        }

        public static void Color(Color c)
        {
        }

        public static void PushMatrix()
        {
        }

        public static void PopMatrix()
        {
        }

        public static void MultMatrix(Matrix4x4 m)
        {
        }
    }

    public enum CameraClearFlags
    {
        SolidColor,
        Depth,
    }

    /// <summary>A camera projects between world and screen; rendering only runs its callbacks.</summary>
    public sealed class Camera : Behaviour
    {
        private Matrix4x4? m_projection;

        public static Camera main
        {
            get
            {
                foreach (var go in Scene.Objects)
                {
                    if (go.tag != "MainCamera" || !go.activeInHierarchy)
                        continue;
                    var cam = go.GetComponent<Camera>();
                    if (cam != null && cam.enabled)
                        return cam;
                }
                return null;
            }
        }

        public static Camera[] allCameras
        {
            get
            {
                return Scene.Objects.Where(go => go.activeInHierarchy)
                    .SelectMany(go => go.GetComponents<Camera>()).Where(c => c.enabled).ToArray();
            }
        }

        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float depth { get; set; }
        public int cullingMask { get; set; } = -1;
        /// <summary>
        /// Nothing sets clearFlags, so a new camera here starts at SolidColor, the enum's first
        /// value, while a camera added in Unity starts by clearing to the skybox.
        /// </summary>
        public CameraClearFlags clearFlags { get; set; }
        public Color backgroundColor { get; set; }
        public RenderTexture targetTexture { get; set; }

        /// <summary>The camera draws to the whole screen, or to the whole target texture.</summary>
        private int pixelWidth
        {
            get { return targetTexture != null ? targetTexture.width : Screen.width; }
        }

        private int pixelHeight
        {
            get { return targetTexture != null ? targetTexture.height : Screen.height; }
        }

        public float aspect
        {
            get { return pixelHeight == 0 ? 1f : pixelWidth / (float)pixelHeight; }
        }

        public Matrix4x4 projectionMatrix
        {
            get
            {
                if (m_projection.HasValue)
                    return m_projection.Value;
                if (orthographic)
                {
                    float h = orthographicSize, w = h * aspect;
                    return Matrix4x4.Ortho(-w, w, -h, h, nearClipPlane, farClipPlane);
                }
                return Matrix4x4.Perspective(fieldOfView, aspect, nearClipPlane, farClipPlane);
            }
            set { m_projection = value; }
        }

        public void ResetProjectionMatrix()
        {
            m_projection = null;
        }

        /// <summary>The camera's space: X right, Y up, looking down -Z.</summary>
        private Matrix4x4 worldToCameraMatrix
        {
            get { return Matrix4x4.Scale(new Vector3(1, 1, -1)).Times(Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one).inverse); }
        }

        private Matrix4x4 cameraToWorldMatrix
        {
            get { return worldToCameraMatrix.inverse; }
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var view = worldToCameraMatrix.MultiplyPoint3x4(position);
            var clip = projectionMatrix.Times(new Vector4(view.x, view.y, view.z, 1f));
            float w = Mathf.Abs(clip.w) < 1e-8f ? 1e-8f : clip.w;
            return new Vector3((clip.x / w + 1f) * 0.5f * pixelWidth, (clip.y / w + 1f) * 0.5f * pixelHeight, -view.z);
        }

        private void ViewLine(Vector3 screen, out Vector3 near, out Vector3 far)
        {
            float x = screen.x / pixelWidth * 2f - 1f;
            float y = screen.y / pixelHeight * 2f - 1f;
            var inv = projectionMatrix.inverse;
            var n = inv.Times(new Vector4(x, y, -1f, 1f));
            var f = inv.Times(new Vector4(x, y, 1f, 1f));
            near = new Vector3(n.x, n.y, n.z) / n.w;
            far = new Vector3(f.x, f.y, f.z) / f.w;
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            ViewLine(position, out var near, out var far);
            float dz = far.z - near.z;
            float t = Mathf.Abs(dz) < 1e-8f ? 0f : (-position.z - near.z) / dz;
            return cameraToWorldMatrix.MultiplyPoint3x4(near + (far - near) * t);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            ViewLine(position, out var near, out var far);
            var toWorld = cameraToWorldMatrix;
            var a = toWorld.MultiplyPoint3x4(near);
            var b = toWorld.MultiplyPoint3x4(far);
            return new Ray(a, b - a);
        }

        /// <summary>Renders the camera once: pixels are not drawn, its OnPostRender callbacks run.</summary>
        public void Render()
        {
            Scene.PostRender(this);
        }

        internal void RenderCallbacks()
        {
            if (enabled && gameObject.activeInHierarchy)
                Scene.PostRender(this);
        }
    }
}
