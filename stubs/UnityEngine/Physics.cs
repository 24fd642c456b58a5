// Stand-in for the Unity engine (UnityEngine): colliders, ray casts and layers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; set; }
    }

    public class Collider : Component
    {
        private bool m_enabled = true;

        public bool enabled
        {
            get { return m_enabled; }
            set { m_enabled = value; }
        }

        /// <summary>
        /// Only BoxCollider and MeshCollider override this in this stub, so any other collider
        /// class never reports a hit, whereas Unity's other colliders (sphere, capsule and so on)
        /// have shapes of their own.
        /// </summary>
        internal virtual bool Intersect(Ray ray, out RaycastHit hit)
        {
            hit = default(RaycastHit);
            return false;
        }

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            return Intersect(ray, out hitInfo) && hitInfo.distance <= maxDistance;
        }
    }

    public sealed class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        /// <summary>As in Unity, a box added to an object with a mesh fits the mesh's bounds.</summary>
        internal override void OnAttached()
        {
            var filter = GetComponent<MeshFilter>();
            var mesh = filter != null ? filter.sharedMesh : GetComponent<SkinnedMeshRenderer>()?.sharedMesh;
            if (mesh != null)
            {
                center = mesh.bounds.center;
                size = mesh.bounds.size;
            }
        }

        public Bounds bounds
        {
            get { return Physics.WorldBounds(transform, new Bounds(center, size)); }
        }

        internal override bool Intersect(Ray ray, out RaycastHit hit)
        {
            hit = default(RaycastHit);
            var toWorld = transform.localToWorldMatrix;
            var toLocal = toWorld.inverse;
            var o = toLocal.MultiplyPoint3x4(ray.origin);
            var d = toLocal.MultiplyVector(ray.direction);
            var min = center - size * 0.5f;
            var max = center + size * 0.5f;
            float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
            int axis = -1;
            float sign = 0;
            for (int i = 0; i < 3; i++)
            {
                if (Mathf.Abs(d[i]) < 1e-12f)
                {
                    if (o[i] < min[i] || o[i] > max[i])
                        return false;
                    continue;
                }
                float t1 = (min[i] - o[i]) / d[i], t2 = (max[i] - o[i]) / d[i];
                float s = -1;
                if (t1 > t2)
                {
                    var tmp = t1;
                    t1 = t2;
                    t2 = tmp;
                    s = 1;
                }
                if (t1 > tMin)
                {
                    tMin = t1;
                    axis = i;
                    sign = s;
                }
                tMax = Mathf.Min(tMax, t2);
                if (tMin > tMax)
                    return false;
            }
            if (tMin < 0 || axis < 0)
                return false;
            var localNormal = Vector3.zero;
            localNormal[axis] = sign;
            hit.point = ray.origin + ray.direction * tMin;
            hit.distance = tMin;
            hit.normal = toLocal.transpose.MultiplyVector(localNormal).normalized;
            hit.collider = this;
            return true;
        }
    }

    public sealed class MeshCollider : Collider
    {
        public Mesh sharedMesh { get; set; }

        internal override void OnAttached()
        {
            sharedMesh = GetComponent<MeshFilter>()?.sharedMesh;
        }

        /// <summary>Front faces only: a triangle is hit from the side its vertices turn clockwise.</summary>
        internal override bool Intersect(Ray ray, out RaycastHit hit)
        {
            hit = default(RaycastHit);
            if (sharedMesh == null)
                return false;
            var m = transform.localToWorldMatrix;
            var verts = sharedMesh.vertices;
            var tris = sharedMesh.triangles;
            float best = float.PositiveInfinity;
            for (int i = 0; i + 2 < tris.Length; i += 3)
            {
                if (tris[i] >= verts.Length || tris[i + 1] >= verts.Length || tris[i + 2] >= verts.Length)
                    continue;
                var a = m.MultiplyPoint3x4(verts[tris[i]]);
                var b = m.MultiplyPoint3x4(verts[tris[i + 1]]);
                var c = m.MultiplyPoint3x4(verts[tris[i + 2]]);
                var n = Vector3.Cross(b - a, c - a);
                if (Vector3.Dot(n, ray.direction) >= 0)
                    continue;
                if (Physics.Triangle(ray, a, b, c, out float t) && t < best)
                {
                    best = t;
                    hit.point = ray.GetPoint(t);
                    hit.distance = t;
                    hit.normal = n.normalized;
                    hit.collider = this;
                }
            }
            return hit.collider != null;
        }
    }

    public static class Physics
    {
        /// <summary>Every layer but 2, whose objects rays pass through.</summary>
        private const int AllButLayer2 = ~(1 << 2);

        internal static Bounds WorldBounds(Transform t, Bounds local)
        {
            var m = t.localToWorldMatrix;
            var b = new Bounds(m.MultiplyPoint3x4(local.center), Vector3.zero);
            for (int i = 0; i < 8; i++)
            {
                var corner = local.center + Vector3.Scale(local.extents, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1));
                b.Encapsulate(m.MultiplyPoint3x4(corner));
            }
            return b;
        }

        internal static bool Triangle(Ray ray, Vector3 a, Vector3 b, Vector3 c, out float t)
        {
            t = 0;
            var e1 = b - a;
            var e2 = c - a;
            var p = Vector3.Cross(ray.direction, e2);
            float det = Vector3.Dot(e1, p);
            if (Mathf.Abs(det) < 1e-12f)
                return false;
            float inv = 1f / det;
            var s = ray.origin - a;
            float u = Vector3.Dot(s, p) * inv;
            if (u < 0 || u > 1)
                return false;
            var q = Vector3.Cross(s, e1);
            float v = Vector3.Dot(ray.direction, q) * inv;
            if (v < 0 || u + v > 1)
                return false;
            t = Vector3.Dot(e2, q) * inv;
            return t >= 0;
        }

        private static RaycastHit[] Hits(Ray ray, float maxDistance, int layerMask)
        {
            var hits = new List<RaycastHit>();
            foreach (var go in Scene.Objects)
            {
                if (!go.activeInHierarchy || ((1 << go.layer) & layerMask) == 0)
                    continue;
                foreach (var c in go.m_components)
                {
                    if (c is Collider col && col.enabled && !col.m_destroyed && col.Intersect(ray, out var hit) && hit.distance <= maxDistance)
                        hits.Add(hit);
                }
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = AllButLayer2)
        {
            var hits = Hits(ray, maxDistance, layerMask);
            hitInfo = hits.Length > 0 ? hits[0] : default(RaycastHit);
            return hits.Length > 0;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = AllButLayer2)
        {
            return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);
        }
    }

    /// <summary>Layers by name: Default (0) and UI (5), and the project's own from ProjectSettings/layers.txt ("index: name").</summary>
    public struct LayerMask
    {
        private static string[] s_names;

        public int value { get; set; }

        public static implicit operator LayerMask(int intVal)
        {
            return new LayerMask { value = intVal };
        }

        private static string[] Names
        {
            get
            {
                if (s_names != null)
                    return s_names;
                var names = new string[32];
                // Only Default and UI are named here unless layers.txt names more, so NameToLayer
                // gives -1 for TransparentFX, Ignore Raycast and Water, unlike Unity, which names
                // these built-in layers at indices 1, 2 and 4.
                names[0] = "Default";
                names[5] = "UI";
                var file = Path.Combine(AppContext.BaseDirectory, "ProjectSettings", "layers.txt");
                if (File.Exists(file))
                {
                    foreach (var line in File.ReadAllLines(file))
                    {
                        var parts = line.Split(new[] { ':' }, 2);
                        if (parts.Length == 2 && int.TryParse(parts[0].Trim(), out int index) && index >= 0 && index < 32)
                            names[index] = parts[1].Trim();
                    }
                }
                return s_names = names;
            }
        }

        public static int NameToLayer(string layerName)
        {
            return Array.IndexOf(Names, layerName);
        }

        public static string LayerToName(int layer)
        {
            return layer >= 0 && layer < 32 ? Names[layer] ?? "" : "";
        }
    }
}
