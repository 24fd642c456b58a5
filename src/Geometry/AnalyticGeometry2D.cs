using System;
using System.Collections.Generic;
using UnityEngine;

namespace AnalyticGeometry2D
{
    /// <summary>
    /// A plan point (plan y = world z). Equality is by value on a 0.1 mm grid, so points are usable as
    /// dictionary keys; after moving a point in place the dictionaries holding it must be rebuilt.
    /// </summary>
    public class Point
    {
        public const float Grid = 1e4f;

        public float x;
        public float y;

        public Point(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public Point(Vector2 v) : this(v.x, v.y)
        {
        }

        public float Distance(Point p)
        {
            return Distance(p.x, p.y);
        }

        public float Distance(float x, float y)
        {
            return Mathf.Sqrt((this.x - x) * (this.x - x) + (this.y - y) * (this.y - y));
        }

        public static float Distance(Point a, Point b)
        {
            return a.Distance(b);
        }

        private static long Key(float v)
        {
            return (long)Math.Round(v * Grid);
        }

        public override bool Equals(object obj)
        {
            var p = obj as Point;
            return !ReferenceEquals(p, null) && Key(x) == Key(p.x) && Key(y) == Key(p.y);
        }

        public override int GetHashCode()
        {
            return (Key(x) * 397 ^ Key(y)).GetHashCode();
        }

        public static bool operator ==(Point a, Point b)
        {
            if (ReferenceEquals(a, null))
                return ReferenceEquals(b, null);
            return a.Equals(b);
        }

        public static bool operator !=(Point a, Point b)
        {
            return !(a == b);
        }

        public override string ToString()
        {
            return "(" + x + ", " + y + ")";
        }
    }

    /// <summary>
    /// An undirected segment: two edges are equal when their end points are, in either order.
    /// </summary>
    public class Edge
    {
        public Point p1;
        public Point p2;

        public Edge(Point p1, Point p2)
        {
            this.p1 = p1;
            this.p2 = p2;
        }

        public override bool Equals(object obj)
        {
            var e = obj as Edge;
            if (ReferenceEquals(e, null))
                return false;
            return p1 == e.p1 && p2 == e.p2 || p1 == e.p2 && p2 == e.p1;
        }

        public override int GetHashCode()
        {
            return p1.GetHashCode() ^ p2.GetHashCode();
        }

        /// <summary>The unit normal to the left of p1→p2.</summary>
        public Vector2 Normal()
        {
            return new Vector2(p1.y - p2.y, p2.x - p1.x).normalized;
        }

        /// <summary>The angle of p1→p2 against +x, in (-π, π] (degrees when asked).</summary>
        public float AngleToX(bool degrees)
        {
            float a = Mathf.Atan2(p2.y - p1.y, p2.x - p1.x);
            return degrees ? a * Mathf.Rad2Deg : a;
        }

        /// <summary>
        /// Trims or extends both edges to their crossing: the nearer end point of each is moved onto it.
        /// Edges that share an end point need nothing; parallel ones report false.
        /// </summary>
        public virtual bool Chamfer(Edge e)
        {
            if (p1.Equals(e.p1) || p1.Equals(e.p2) || p2.Equals(e.p1) || p2.Equals(e.p2))
                return true;
            if (Math.Abs(CrossProduct(new Point(p2.x - p1.x, p2.y - p1.y), new Point(e.p2.x - e.p1.x, e.p2.y - e.p1.y))) < 1e-05)
                return false;
            Point cp = CrossPoint(this, e);
            if (p1.Distance(cp) < p2.Distance(cp))
                p1 = cp;
            else
                p2 = cp;
            if (e.p1.Distance(cp) < e.p2.Distance(cp))
                e.p1 = cp;
            else
                e.p2 = cp;
            return true;
        }

        public static float CrossProduct(Point u, Point v)
        {
            return u.x * v.y - u.y * v.x;
        }

        /// <summary>The crossing of the two edges' lines (the caller makes sure they are not parallel).</summary>
        public static Point CrossPoint(Edge a, Edge b)
        {
            float d1x = a.p2.x - a.p1.x, d1y = a.p2.y - a.p1.y;
            float d2x = b.p2.x - b.p1.x, d2y = b.p2.y - b.p1.y;
            float den = d1x * d2y - d1y * d2x;
            float t = ((b.p1.x - a.p1.x) * d2y - (b.p1.y - a.p1.y) * d2x) / den;
            return new Point(a.p1.x + d1x * t, a.p1.y + d1y * t);
        }

        /// <summary>
        /// [0]: the strip of the given width along a→b at height y, {a+n·w/2, b+n·w/2, b−n·w/2, a−n·w/2} with n
        /// the left normal (triangles 0,1,2 and 2,3,0 face up); [1]: the same strip wider, for picking.
        /// </summary>
        public static List<Vector3[]> GetQuad(Point a, Point b, float width, float y = 0f)
        {
            return GetQuad(new Vector2(a.x, a.y), new Vector2(b.x, b.y), width, y);
        }

        public static List<Vector3[]> GetQuad(Vector2 a, Vector2 b, float width, float y = 0f)
        {
            var d = (b - a).normalized;
            var n = new Vector2(-d.y, d.x);
            return new List<Vector3[]> { Strip(a, b, n * (width / 2), y), Strip(a, b, n * (Mathf.Max(width * 4, 0.08f) / 2), y) };
        }

        private static Vector3[] Strip(Vector2 a, Vector2 b, Vector2 h, float y)
        {
            return new[]
            {
                new Vector3(a.x + h.x, y, a.y + h.y), new Vector3(b.x + h.x, y, b.y + h.y),
                new Vector3(b.x - h.x, y, b.y - h.y), new Vector3(a.x - h.x, y, a.y - h.y)
            };
        }

        public static List<Vector3[]> GetQuads(List<Edge> edges, float width)
        {
            var quads = new List<Vector3[]>();
            foreach (var e in edges)
                quads.Add(GetQuad(e.p1, e.p2, width)[0]);
            return quads;
        }
    }

    /// <summary>
    /// Polygon rules on rings of plan points; a ring may be open or closed (first point repeated) and of
    /// either winding. Counter-clockwise rings have a positive area.
    /// </summary>
    public static class Polygon
    {
        private const float Eps = 1e-4f;

        private static List<Vector2> Ring(IList<Point> ring)
        {
            var list = new List<Vector2>();
            foreach (var p in ring)
                list.Add(new Vector2(p.x, p.y));
            return Open(list);
        }

        private static List<Vector2> Open(List<Vector2> list)
        {
            if (list.Count > 1 && (list[0] - list[list.Count - 1]).sqrMagnitude < Eps * Eps)
                list.RemoveAt(list.Count - 1);
            return list;
        }

        private static float Area(List<Vector2> r)
        {
            float a = 0;
            for (int i = 0; i < r.Count; i++)
            {
                var p = r[i];
                var q = r[(i + 1) % r.Count];
                a += p.x * q.y - q.x * p.y;
            }
            return a / 2;
        }

        public static float Area(List<Point> ring)
        {
            return Area(Ring(ring));
        }

        /// <summary>The signed area of a 3D outline, in the plane it mostly lies in.</summary>
        public static float Area(List<Vector3> ring)
        {
            var n = Vector3.zero;
            for (int i = 0; i < ring.Count; i++)
            {
                var p = ring[i];
                var q = ring[(i + 1) % ring.Count];
                n.x += (p.y - q.y) * (p.z + q.z);
                n.y += (p.z - q.z) * (p.x + q.x);
                n.z += (p.x - q.x) * (p.y + q.y);
            }
            var list = new List<Vector2>();
            foreach (var p in ring)
            {
                if (Mathf.Abs(n.y) >= Mathf.Abs(n.x) && Mathf.Abs(n.y) >= Mathf.Abs(n.z))
                    list.Add(new Vector2(p.x, p.z));
                else if (Mathf.Abs(n.z) >= Mathf.Abs(n.x))
                    list.Add(new Vector2(p.x, p.y));
                else
                    list.Add(new Vector2(p.z, p.y));
            }
            return Area(Open(list));
        }

        /// <summary>The area centroid (the vertex mean for a degenerate ring).</summary>
        public static Point CalcCenter(List<Point> ring)
        {
            var r = Ring(ring);
            float a = Area(r);
            if (Mathf.Abs(a) < 1e-8f)
            {
                var sum = Vector2.zero;
                foreach (var p in r)
                    sum += p;
                return new Point(sum.x / r.Count, sum.y / r.Count);
            }
            float cx = 0, cy = 0;
            for (int i = 0; i < r.Count; i++)
            {
                var p = r[i];
                var q = r[(i + 1) % r.Count];
                float f = p.x * q.y - q.x * p.y;
                cx += (p.x + q.x) * f;
                cy += (p.y + q.y) * f;
            }
            return new Point(cx / (6 * a), cy / (6 * a));
        }

        /// <summary>Even-odd test; a point on the boundary counts as inside.</summary>
        private static bool Contains(List<Vector2> r, Vector2 p)
        {
            bool inside = false;
            for (int i = 0, j = r.Count - 1; i < r.Count; j = i++)
            {
                var a = r[i];
                var b = r[j];
                var ab = b - a;
                float len = ab.magnitude;
                if (len > 0 && Mathf.Abs((p.x - a.x) * ab.y - (p.y - a.y) * ab.x) / len < Eps
                    && Vector2.Dot(p - a, ab) >= -Eps * len && Vector2.Dot(p - b, -ab) >= -Eps * len)
                    return true;
                if ((a.y > p.y) != (b.y > p.y) && p.x < (b.x - a.x) * (p.y - a.y) / (b.y - a.y) + a.x)
                    inside = !inside;
            }
            return inside;
        }

        public static bool Contains(List<Point> ring, Point p)
        {
            return Contains(Ring(ring), new Vector2(p.x, p.y));
        }

        public static bool Contains(Vector2[] ring, Vector2 p)
        {
            return Contains(Open(new List<Vector2>(ring)), p);
        }

        public static bool Contains(List<DHEdge> ring, Vector3 p)
        {
            return Contains(Ring(Starts(ring)), new Vector2(p.x, p.z));
        }

        public static bool Contains(List<DHEdge> outer, List<DHEdge> inner)
        {
            var r = Ring(Starts(outer));
            foreach (var e in inner)
                if (!Contains(r, new Vector2(e.p1.x, e.p1.y)))
                    return false;
            return true;
        }

        private static List<Point> Starts(List<DHEdge> edges)
        {
            var list = new List<Point>();
            foreach (var e in edges)
                list.Add(e.p1);
            return list;
        }

        /// <summary>
        /// The ring offset by d with mitred corners: d &gt; 0 grows it outward, whatever its winding. A closed
        /// ring gives a closed ring with as many points.
        /// </summary>
        public static Vector2[] PolygonOffset(List<Point> ring, float d)
        {
            bool closed = ring.Count > 1 && ring[0] == ring[ring.Count - 1];
            var r = Ring(ring);
            float side = Area(r) > 0 ? -1 : 1;
            int n = r.Count;
            var result = new List<Vector2>();
            for (int i = 0; i < n; i++)
            {
                var prev = r[(i + n - 1) % n];
                var cur = r[i];
                var next = r[(i + 1) % n];
                var n1 = LeftNormal(cur - prev) * side;
                var n2 = LeftNormal(next - cur) * side;
                var bis = (n1 + n2).normalized;
                float cos = Vector2.Dot(bis, n1);
                result.Add(cur + bis * (d / (Mathf.Abs(cos) < 0.1f ? 0.1f : cos)));
            }
            if (closed)
                result.Add(result[0]);
            return result.ToArray();
        }

        private static Vector2 LeftNormal(Vector2 v)
        {
            return new Vector2(-v.y, v.x).normalized;
        }

        /// <summary>
        /// The part of the clip ring inside the convex subject ring, with the subject's winding; null when
        /// they do not overlap.
        /// </summary>
        public static List<Vector2> CalcIntersection(Vector2[] subject, Vector2[] clip)
        {
            var s = Open(new List<Vector2>(subject));
            var output = Open(new List<Vector2>(clip));
            float winding = Area(s) > 0 ? 1 : -1;
            for (int i = 0; i < s.Count && output.Count > 0; i++)
            {
                var a = s[i];
                var b = s[(i + 1) % s.Count];
                var input = output;
                output = new List<Vector2>();
                for (int j = 0; j < input.Count; j++)
                {
                    var p = input[j];
                    var q = input[(j + 1) % input.Count];
                    bool pIn = Side(a, b, p) * winding >= -1e-7f;
                    bool qIn = Side(a, b, q) * winding >= -1e-7f;
                    if (pIn)
                        output.Add(p);
                    if (pIn != qIn)
                    {
                        float t = Side(a, b, p) / (Side(a, b, p) - Side(a, b, q));
                        output.Add(p + (q - p) * t);
                    }
                }
            }
            if (output.Count < 3 || Mathf.Abs(Area(output)) < 1e-8f)
                return null;
            if (Area(output) * winding < 0)
                output.Reverse();
            return output;
        }

        private static float Side(Vector2 a, Vector2 b, Vector2 p)
        {
            return (b.x - a.x) * (p.y - a.y) - (b.y - a.y) * (p.x - a.x);
        }

        /// <summary>
        /// The wall faces of a ring of centre-line points: each side offset to its left by half its wall's
        /// width (inward for a counter-clockwise room, outward for a clockwise outline), the neighbours
        /// joined at their corners; each face is recorded in its centre-line wall's wallEdges.
        /// </summary>
        public static List<DHEdge> T_WallOffset(List<Point> ring, Dictionary<Edge, Edge> allEdges)
        {
            var r = new List<Point>(ring);
            if (r.Count > 1 && r[0] == r[r.Count - 1])
                r.RemoveAt(r.Count - 1);
            var faces = new List<DHEdge>();
            var sources = new List<DHEdge>();
            for (int i = 0; i < r.Count; i++)
            {
                Point a = r[i], b = r[(i + 1) % r.Count];
                var src = (DHEdge)allEdges[new Edge(a, b)];
                var n = new Edge(a, b).Normal() * (src.width / 2);
                faces.Add(new DHEdge(new DHPoint(a.x + n.x, a.y + n.y), new DHPoint(b.x + n.x, b.y + n.y), src.width, src.drawHouseUnit));
                sources.Add(src);
            }
            for (int i = 0; i < faces.Count; i++)
                faces[i].Chamfer(faces[(i + 1) % faces.Count]);
            for (int i = 0; i < faces.Count; i++)
            {
                faces[i].Refresh();
                sources[i].wallEdges.RemoveAll(w => Vector2.Dot(w.normal, faces[i].normal) > 0.99f);
                sources[i].wallEdges.Add(faces[i]);
            }
            return faces;
        }
    }
}

/// <summary>
/// 3D helpers.
/// </summary>
public static class AnalyticGeometry3D
{
    /// <summary>The mean of the points.</summary>
    public static Vector3 CalcCenter(Vector3[] pts)
    {
        var sum = Vector3.zero;
        foreach (var p in pts)
            sum += p;
        return pts.Length == 0 ? sum : sum / pts.Length;
    }
}

namespace ClassDef
{
    /// <summary>
    /// A snap found by Region.Attach: a point snap (onPoint), or an axis snap (Axis X: same y as a point,
    /// Y: same x, XY: both), or a foot on a wall (neither).
    /// </summary>
    public class AttachPoint
    {
        public AnalyticGeometry2D.Point p;
        public bool onPoint;
        public Enums.Axis Axis;
    }
}
