using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using AnalyticGeometry2D;
using UnityEngine;

namespace Alchemy
{
    /// <summary>
    /// 网格生成: prisms, plates and planes of plan outlines, triangulation and UVs. Faces are wound as Unity
    /// draws them (clockwise seen from the front).
    /// </summary>
    public static class MeshGenerator
    {
        /// <summary>
        /// A prism of the plan outline (x, y → world x, z) from 0 to height, its object placed at the centre of
        /// the outline's bounds with the mesh around it.
        /// </summary>
        public static GameObject O_Extrude(Vector2[] outline, float height, Material mat, string name)
        {
            var center = Bounds2D(outline).center;
            var go = new GameObject(name);
            go.transform.position = new Vector3(center.x, 0, center.y);
            var mesh = Prism(outline.Select(p => p - center).ToList(), new List<List<Vector2>>(), 0, height);
            mesh.name = name;
            return Attach(go, mesh, mat, true);
        }

        /// <summary>The mesh of O_Extrude, around the centre of the outline's bounds.</summary>
        public static Mesh Ms_Extrude(Vector2[] outline, float height, string name)
        {
            var center = Bounds2D(outline).center;
            var mesh = Prism(outline.Select(p => p - center).ToList(), new List<List<Vector2>>(), 0, height);
            mesh.name = name;
            return mesh;
        }

        /// <summary>A plate of the outline less its holes, from 0 to thickness, at the origin.</summary>
        public static GameObject T_Extrude(List<Point> poly, List<List<Point>> holes, float thickness, Material mat, string name)
        {
            var mesh = Prism(Plan(poly), (holes ?? new List<List<Point>>()).Select(Plan).ToList(), 0, thickness);
            mesh.name = name;
            return Attach(new GameObject(name), mesh, mat, true);
        }

        /// <summary>A level face at height y, facing up (down when flipped), with its PolygonInfo.</summary>
        public static GameObject T_Plane(List<Point> poly, float y, bool flip, string name, Material mat)
        {
            return T_Plane(poly, new List<List<Point>>(), y, flip, name, mat);
        }

        public static GameObject T_Plane(List<DHEdge> outline, List<List<DHEdge>> holes, float y, bool flip, string name, Material mat)
        {
            return T_Plane(outline.Select(e => e.p1).ToList(), holes.Select(h => h.Select(e => e.p1).ToList()).ToList(), y, flip, name, mat);
        }

        public static GameObject T_Plane(List<Point> poly, List<List<Point>> holes, float y, bool flip, string name, Material mat)
        {
            var outer = Plan(poly);
            var inner = (holes ?? new List<List<Point>>()).Select(Plan).ToList();
            var verts = new List<Vector3>();
            var tris = new List<int>();
            Cap(outer, inner, y, !flip, verts, tris);
            var mesh = new Mesh { name = name, vertices = verts.ToArray(), triangles = tris.ToArray() };
            mesh.RecalculateNormals();
            mesh.uv = T_BuildUVW(mesh, 1f, 1f, 1f);
            var go = Attach(new GameObject(name), mesh, mat, true);
            var info = go.AddComponent<PolygonInfo>();
            info.polygon = outer.Select(p => new Vector3(p.x, y, p.y)).ToList();
            info.polyNormal = flip ? Vector3.down : Vector3.up;
            return go;
        }

        /// <summary>
        /// Triangles of a flat outline seen in one axis plane: counter-clockwise there, clockwise when reversed.
        /// </summary>
        public static int[] Triangulate(List<Vector3> poly, AxisPlane plane, bool reverse)
        {
            var flat = poly.Select(p => plane == AxisPlane.XY ? new Vector2(p.x, p.y) : plane == AxisPlane.YZ ? new Vector2(p.z, p.y) : new Vector2(p.x, p.z)).ToList();
            var tris = Poly2Mesh.EarClip(flat);
            if (reverse)
                Flip(tris);
            return tris.ToArray();
        }

        /// <summary>UVs projected on the axis plane each vertex's normal faces most, scaled per axis.</summary>
        public static Vector2[] T_BuildUVW(Mesh m, float sx, float sy, float sz)
        {
            var verts = m.vertices;
            var normals = m.normals;
            var uv = new Vector2[verts.Length];
            for (int i = 0; i < verts.Length; i++)
            {
                var n = i < normals.Length ? normals[i] : Vector3.up;
                var v = verts[i];
                if (Mathf.Abs(n.x) >= Mathf.Abs(n.y) && Mathf.Abs(n.x) >= Mathf.Abs(n.z))
                    uv[i] = new Vector2(v.z / sz, v.y / sy);
                else if (Mathf.Abs(n.y) >= Mathf.Abs(n.z))
                    uv[i] = new Vector2(v.x / sx, v.z / sz);
                else
                    uv[i] = new Vector2(v.x / sx, v.y / sy);
            }
            return uv;
        }

        /// <summary>
        /// Tile UVs on the x/z plane: one tile is size, laid from the aligned corner of the mesh bounds, turned
        /// by angle (degrees) and shifted by offset (metres).
        /// </summary>
        public static Vector2[] T_BuildUV(Mesh mesh, Vector2 size, Vector2 offset, float angle, Enums.AlignmentType align, bool flag = false)
        {
            var b = mesh.bounds;
            int col = (int)align % 3, row = (int)align / 3;
            float ax = col == 0 ? b.min.x : col == 1 ? b.center.x : b.max.x;
            float az = row == 0 ? b.max.z : row == 1 ? b.center.z : b.min.z;
            var rot = Quaternion.Euler(0, 0, angle);
            var verts = mesh.vertices;
            var uv = new Vector2[verts.Length];
            for (int i = 0; i < verts.Length; i++)
            {
                Vector2 d = rot * new Vector3(verts[i].x - ax, verts[i].z - az, 0);
                uv[i] = new Vector2((d.x + offset.x) / size.x, (d.y + offset.y) / size.y);
            }
            return uv;
        }

        /// <summary>Turns an object's mesh to face the other way.</summary>
        public static void T_Reverse(GameObject go)
        {
            var mesh = go.GetComponent<MeshFilter>().mesh;
            var tris = mesh.triangles.ToList();
            Flip(tris);
            mesh.triangles = tris.ToArray();
            mesh.normals = mesh.normals.Select(n => -n).ToArray();
            var collider = go.GetComponent<MeshCollider>();
            if (collider)
                collider.sharedMesh = mesh;
        }

        /// <summary>
        /// Sweeps the profile along the path (closed when its ends meet), mitred at the corners: profile x runs to the
        /// left of the path seen from up, profile y along up. Every face has its own vertices (flat; see SmoothMesh).
        /// </summary>
        public static GameObject T_Lofting(Vector3[] path, Vector2[] profile, Material mat, Vector3 up, string name)
        {
            bool closed = path.Length > 2 && path[0] == path[path.Length - 1];
            int n = closed ? path.Length - 1 : path.Length;
            up = up.normalized;
            var rings = new List<Vector3[]>();
            for (int i = 0; i <= (closed ? n : n - 1); i++)
            {
                int k = i % n;
                Vector3 s0 = i > 0 || closed ? Vector3.Cross(path[k] - path[(k + n - 1) % n], up).normalized : Vector3.zero;
                Vector3 s1 = i < n - 1 || closed ? Vector3.Cross(path[(k + 1) % n] - path[k], up).normalized : Vector3.zero;
                Vector3 side = (s0 + s1).normalized;
                side /= Mathf.Max(Vector3.Dot(side, s0), Vector3.Dot(side, s1));
                rings.Add(profile.Select(p => path[k] + side * p.x + up * p.y).ToArray());
            }
            // A clockwise profile is wound one way, a counter-clockwise one the other, so the faces look outward.
            bool cw = Poly2Mesh.Area(profile) < 0;
            var verts = new List<Vector3>();
            var tris = new List<int>();
            for (int i = 0; i + 1 < rings.Count; i++)
            {
                for (int j = 0; j + 1 < profile.Length; j++)
                {
                    int s = verts.Count;
                    verts.AddRange(new[] { rings[i][j], rings[i + 1][j], rings[i + 1][j + 1], rings[i][j + 1] });
                    tris.AddRange(cw ? new[] { s, s + 3, s + 2, s, s + 2, s + 1 } : new[] { s, s + 1, s + 2, s, s + 2, s + 3 });
                }
            }
            var mesh = new Mesh { name = name, vertices = verts.ToArray(), triangles = tris.ToArray() };
            mesh.RecalculateNormals();
            return Attach(new GameObject(name), mesh, mat, false);
        }

        /// <summary>Blends the normals of the vertices at one place whose faces meet at less than angle degrees.</summary>
        public static IEnumerator SmoothMesh(Mesh mesh, int angle)
        {
            var verts = mesh.vertices;
            var normals = mesh.normals;
            var smooth = new Vector3[verts.Length];
            foreach (var same in Enumerable.Range(0, verts.Length).GroupBy(i => verts[i]))
                foreach (int i in same)
                    foreach (int j in same)
                        if (Vector3.Angle(normals[i], normals[j]) < angle)
                            smooth[i] += normals[j];
            mesh.normals = smooth.Select(v => v.normalized).ToArray();
            yield break;
        }

        private static List<Vector2> Plan(List<Point> ring)
        {
            var list = ring.Select(p => new Vector2(p.x, p.y)).ToList();
            if (list.Count > 1 && (list[0] - list[list.Count - 1]).sqrMagnitude < 1e-8f)
                list.RemoveAt(list.Count - 1);
            return list;
        }

        private static Rect Bounds2D(IList<Vector2> pts)
        {
            float xMin = pts.Min(p => p.x), xMax = pts.Max(p => p.x), yMin = pts.Min(p => p.y), yMax = pts.Max(p => p.y);
            return new Rect(xMin, yMin, xMax - xMin, yMax - yMin);
        }

        private static void Flip(List<int> tris)
        {
            for (int i = 0; i + 2 < tris.Count; i += 3)
            {
                int t = tris[i];
                tris[i] = tris[i + 2];
                tris[i + 2] = t;
            }
        }

        private static GameObject Attach(GameObject go, Mesh mesh, Material mat, bool collider)
        {
            go.AddComponent<MeshFilter>().sharedMesh = mesh;
            go.AddComponent<MeshRenderer>().sharedMaterial = mat;
            if (collider)
                go.AddComponent<MeshCollider>().sharedMesh = mesh;
            return go;
        }

        /// <summary>A level face of the outline less its holes at height y, facing up or down.</summary>
        private static void Cap(List<Vector2> outer, List<List<Vector2>> holes, float y, bool up, List<Vector3> verts, List<int> tris)
        {
            var tri = Poly2Mesh.EarClip(outer, holes, out var flat);
            int start = verts.Count;
            verts.AddRange(flat.Select(p => new Vector3(p.x, y, p.y)));
            // Counter-clockwise on (x, z) faces down in Unity's winding, so an upward face is flipped.
            if (up)
                Flip(tri);
            tris.AddRange(tri.Select(i => i + start));
        }

        /// <summary>A prism of the outline less its holes between heights y0 and y1, faces outward.</summary>
        private static Mesh Prism(List<Vector2> outer, List<List<Vector2>> holes, float y0, float y1)
        {
            var verts = new List<Vector3>();
            var tris = new List<int>();
            Cap(outer, holes, y1, true, verts, tris);
            Cap(outer, holes, y0, false, verts, tris);
            Side(Poly2Mesh.Oriented(outer, true), y0, y1, verts, tris);
            foreach (var h in holes)
                Side(Poly2Mesh.Oriented(h, false), y0, y1, verts, tris);
            var mesh = new Mesh { vertices = verts.ToArray(), triangles = tris.ToArray() };
            mesh.RecalculateNormals();
            mesh.RecalculateTangents();
            mesh.uv = T_BuildUVW(mesh, 1f, 1f, 1f);
            return mesh;
        }

        /// <summary>The side walls of a ring that is counter-clockwise seen from above when it faces outward.</summary>
        private static void Side(List<Vector2> ring, float y0, float y1, List<Vector3> verts, List<int> tris)
        {
            for (int i = 0; i < ring.Count; i++)
            {
                var a = ring[i];
                var b = ring[(i + 1) % ring.Count];
                int s = verts.Count;
                verts.Add(new Vector3(a.x, y0, a.y));
                verts.Add(new Vector3(b.x, y0, b.y));
                verts.Add(new Vector3(b.x, y1, b.y));
                verts.Add(new Vector3(a.x, y1, a.y));
                tris.AddRange(new[] { s, s + 2, s + 1, s, s + 3, s + 2 });
            }
        }
    }
}

/// <summary>
/// Triangulation of flat polygons with holes (ear clipping, holes bridged into the outline).
/// </summary>
public static class Poly2Mesh
{
    /// <summary>
    /// Triangles of a flat 3D outline less its holes, wound like the outline itself; vertices are the outline
    /// followed by the holes.
    /// </summary>
    public static int[] Triangulate(List<Vector3> outline, List<List<Vector3>> holes, out List<Vector3> vertices)
    {
        var n = Vector3.zero;
        for (int i = 0; i < outline.Count; i++)
            n += Vector3.Cross(outline[i], outline[(i + 1) % outline.Count]);
        n = n.normalized;
        var u = Vector3.Cross(Mathf.Abs(n.y) < 0.9f ? Vector3.up : Vector3.right, n).normalized;
        var v = Vector3.Cross(n, u);
        vertices = new List<Vector3>(outline);
        var flatHoles = new List<List<Vector2>>();
        foreach (var h in holes)
        {
            flatHoles.Add(h.Select(p => new Vector2(Vector3.Dot(p, u), Vector3.Dot(p, v))).ToList());
            vertices.AddRange(h);
        }
        // u × v = n, so the outline runs counter-clockwise in (u, v) and so do the triangles: they face n.
        return EarClip(outline.Select(p => new Vector2(Vector3.Dot(p, u), Vector3.Dot(p, v))).ToList(), flatHoles, out _).ToArray();
    }

    internal static float Area(IList<Vector2> r)
    {
        float a = 0;
        for (int i = 0; i < r.Count; i++)
            a += r[i].x * r[(i + 1) % r.Count].y - r[(i + 1) % r.Count].x * r[i].y;
        return a / 2;
    }

    internal static List<Vector2> Oriented(List<Vector2> ring, bool ccw)
    {
        var r = new List<Vector2>(ring);
        if (Area(r) > 0 != ccw)
            r.Reverse();
        return r;
    }

    /// <summary>Counter-clockwise triangles of a simple polygon, as indices into it.</summary>
    internal static List<int> EarClip(List<Vector2> poly)
    {
        return EarClip(poly, new List<List<Vector2>>(), out _);
    }

    /// <summary>
    /// Counter-clockwise triangles of a polygon less its holes, as indices into points (the outline, then
    /// each hole, in their given order).
    /// </summary>
    internal static List<int> EarClip(List<Vector2> outline, List<List<Vector2>> holes, out List<Vector2> points)
    {
        points = new List<Vector2>(outline);
        var ring = Enumerable.Range(0, outline.Count).ToList();
        if (Area(outline) < 0)
            ring.Reverse();
        var order = new List<List<int>>();
        int offset = outline.Count;
        foreach (var h in holes)
        {
            var idx = Enumerable.Range(offset, h.Count).ToList();
            points.AddRange(h);
            offset += h.Count;
            if (Area(h) > 0)
                idx.Reverse();
            order.Add(idx);
        }
        var pts = points;
        foreach (var hole in order.OrderByDescending(h => h.Max(i => pts[i].x)))
            Bridge(ring, hole, pts);
        var tris = new List<int>();
        int guard = ring.Count * ring.Count + 10;
        while (ring.Count > 3 && guard-- > 0)
        {
            bool cut = false;
            for (int i = 0; i < ring.Count; i++)
            {
                int a = ring[(i + ring.Count - 1) % ring.Count], b = ring[i], c = ring[(i + 1) % ring.Count];
                float cross = Cross(pts[a], pts[b], pts[c]);
                if (Mathf.Abs(cross) < 1e-10f)
                {
                    ring.RemoveAt(i);
                    cut = true;
                    break;
                }
                if (cross < 0 || ring.Any(p => p != a && p != b && p != c && pts[p] != pts[a] && pts[p] != pts[b] && pts[p] != pts[c] && Inside(pts[p], pts[a], pts[b], pts[c])))
                    continue;
                tris.AddRange(new[] { a, b, c });
                ring.RemoveAt(i);
                cut = true;
                break;
            }
            if (!cut)
                break;
        }
        if (ring.Count == 3 && Mathf.Abs(Cross(pts[ring[0]], pts[ring[1]], pts[ring[2]])) > 1e-10f)
            tris.AddRange(ring);
        return tris;
    }

    private static float Cross(Vector2 a, Vector2 b, Vector2 c)
    {
        return (b.x - a.x) * (c.y - a.y) - (b.y - a.y) * (c.x - a.x);
    }

    private static bool Inside(Vector2 p, Vector2 a, Vector2 b, Vector2 c)
    {
        return Cross(a, b, p) >= 0 && Cross(b, c, p) >= 0 && Cross(c, a, p) >= 0;
    }

    /// <summary>Joins a (clockwise) hole to the (counter-clockwise) ring through a visible ring vertex.</summary>
    private static void Bridge(List<int> ring, List<int> hole, List<Vector2> pts)
    {
        int hi = 0;
        for (int i = 1; i < hole.Count; i++)
            if (pts[hole[i]].x > pts[hole[hi]].x)
                hi = i;
        var m = pts[hole[hi]];
        int best = -1;
        float bestDist = float.PositiveInfinity;
        for (int i = 0; i < ring.Count; i++)
        {
            var p = pts[ring[i]];
            float d = (p - m).sqrMagnitude;
            if (d >= bestDist || !Visible(m, p, ring, hole, pts))
                continue;
            bestDist = d;
            best = i;
        }
        if (best < 0)
            best = 0;
        var splice = new List<int>();
        for (int i = 0; i <= hole.Count; i++)
            splice.Add(hole[(hi + i) % hole.Count]);
        splice.Add(ring[best]);
        ring.InsertRange(best + 1, splice);
    }

    private static bool Visible(Vector2 a, Vector2 b, List<int> ring, List<int> hole, List<Vector2> pts)
    {
        foreach (var loop in new[] { ring, hole })
        {
            for (int i = 0; i < loop.Count; i++)
            {
                var c = pts[loop[i]];
                var d = pts[loop[(i + 1) % loop.Count]];
                if (c == a || c == b || d == a || d == b)
                    continue;
                float d1 = Cross(a, b, c), d2 = Cross(a, b, d), d3 = Cross(c, d, a), d4 = Cross(c, d, b);
                if ((d1 > 0) != (d2 > 0) && (d3 > 0) != (d4 > 0))
                    return false;
            }
        }
        return true;
    }
}
