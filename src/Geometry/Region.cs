/*
 * Keeps a planar graph of plan points and segments: it merges points closer than Eps, splits
 * segments where they cross or touch, and traces the graph's closed cycles into regions and
 * outlines. AddEdges is the main entry point. Each segment passes through Insert, which registers
 * its ends, splits stored edges at those ends and at crossings, and stores the segment as a chain
 * of pieces. CalcWeges and CalcRegion then rebuild the cycle table and the region lists.
 * allPoints, allEdges and sortedVectors change together through AddNonCrossEdge, DelEdge and
 * DelPoint, but regions and outlineRegions change only when CalcRegion runs. Attach answers
 * snapping queries against the same points and edges.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AnalyticGeometry2D;
using UnityEngine;

namespace RegionAlgorism
{
    /// <summary>
    /// A plan point that Attach skips while isDrag is set; every constructor copies only x and y,
    /// so a new instance, even one built from another RegPoint, starts with isDrag false.
    /// </summary>
    public class RegPoint : Point
    {
        public bool isDrag;

        public RegPoint(Point point) : base(point.x, point.y)
        {
        }

        public RegPoint(RegPoint point) : base(point.x, point.y)
        {
        }

        public RegPoint(Vector2 v) : base(v.x, v.y)
        {
        }

        public RegPoint(float x, float y) : base(x, y)
        {
        }
    }

    /// <summary>
    /// The edge type the base AddEdge creates; Attach skips it as a snapping wall while isDrag is
    /// set.
    /// </summary>
    public class RegEdge : Edge
    {
        public bool isDrag;

        public RegEdge(Point p1, Point p2) : base(p1, p2)
        {
        }
    }

    /// <summary>
    /// A planar graph of segments. Segments added through AddEdges are split where they cross or touch
    /// others; the smallest closed cycles are the regions (counter-clockwise) and the boundary of each
    /// connected part with a cycle is an outline (clockwise). Segments that close nothing are left out of
    /// both. Subclasses make the points and edges they need through NewPoint and AddEdge.
    /// </summary>
    public class Region
    {
        /// <summary>
        /// Tolerance in plan units for merging points, for a point lying on a segment and for a
        /// crossing lying clear of segment ends; its square is the smallest cycle area CalcRegion
        /// keeps.
        /// </summary>
        private const float Eps = 1e-4f;

        /// <summary>
        /// Static, so this one switch applies to every Region: when false, Attach stops after the
        /// point and wall tiers.
        /// </summary>
        public static bool axisAttach = true;

        /// <summary>
        /// Each key maps to itself, so a lookup by an equal point returns the graph's own instance;
        /// allEdges works the same way.
        /// </summary>
        public Dictionary<Point, Point> allPoints = new Dictionary<Point, Point>();
        public Dictionary<Edge, Edge> allEdges = new Dictionary<Edge, Edge>();
        public List<List<Point>> regions = new List<List<Point>>();
        public List<List<Point>> outlineRegions = new List<List<Point>>();

        /// <summary>For each point, the points it is joined to.</summary>
        protected Dictionary<Point, List<Point>> sortedVectors = new Dictionary<Point, List<Point>>();

        /// <summary>For each directed edge u→v, the next edge v→w of the cycle on its left.</summary>
        private Dictionary<KeyValuePair<Point, Point>, Point> wedges = new Dictionary<KeyValuePair<Point, Point>, Point>();

        /// <summary>
        /// Raised after a point is stored or removed and after an edge is stored or removed; Clear
        /// raises none of them.
        /// </summary>
        public Action<Point> AddPointEvt;
        public Action<Point> DelPointEvt;
        public Action<Edge> AddEdgeEvt;
        public Action<Edge> DelEdgeEvt;

        /// <summary>
        /// Crossing points are made through this, so a subclass decides their type; the base makes
        /// a RegPoint.
        /// </summary>
        protected virtual Point NewPoint(Point p)
        {
            return new RegPoint(p.x, p.y);
        }

        protected virtual void AddPoint(Point p)
        {
            if (allPoints.ContainsKey(p))
                return;
            allPoints[p] = p;
            AddPointEvt?.Invoke(p);
        }

        /// <summary>
        /// Insert and Split add every piece through this; sampleEdge is the segment being inserted
        /// or the edge being split, and the base ignores it.
        /// </summary>
        protected virtual void AddEdge(Point p1, Point p2, Edge sampleEdge)
        {
            AddNonCrossEdge(new RegEdge(p1, p2));
        }

        /// <summary>The point of the graph at p (within 0.1 mm), or null.</summary>
        private Point Find(Point p)
        {
            // An exact key match is tried first; the linear scan then returns the first stored
            // point closer than Eps, so inputs a hair apart become one point.
            if (allPoints.TryGetValue(p, out var q))
                return q;
            foreach (var c in allPoints.Values)
                if (c.Distance(p) < Eps)
                    return c;
            return null;
        }

        /// <summary>The graph's instance of p, adding p when the graph has none.</summary>
        private Point Register(Point p)
        {
            var q = Find(p);
            if (q != null)
                return q;
            AddPoint(p);
            return p;
        }

        /// <summary>Adds an edge that crosses no other: its points join the graph, a duplicate is ignored.</summary>
        protected void AddNonCrossEdge(Edge e)
        {
            // Endpoints are swapped for the graph's instances first, so an edge that collapses
            // onto one point or equals a stored edge is dropped without an event.
            e.p1 = Register(e.p1);
            e.p2 = Register(e.p2);
            if (e.p1 == e.p2 || allEdges.ContainsKey(e))
                return;
            allEdges[e] = e;
            AddVector(e);
            AddEdgeEvt?.Invoke(e);
        }

        protected void AddVector(Edge e)
        {
            Link(e.p1, e.p2);
            Link(e.p2, e.p1);
        }

        /// <summary>
        /// Adjacency keeps insertion order without duplicates; CalcWeges builds its own
        /// angle-sorted copy from allEdges and does not read these lists.
        /// </summary>
        private void Link(Point a, Point b)
        {
            if (!sortedVectors.TryGetValue(a, out var list))
                sortedVectors[a] = list = new List<Point>();
            if (!list.Contains(b))
                list.Add(b);
        }

        /// <summary>
        /// Uses the stored instance, so the event carries the object the graph held. Regions are
        /// not recomputed; call CalcWithEdges afterwards.
        /// </summary>
        public void DelEdge(Edge e)
        {
            if (!allEdges.TryGetValue(e, out var stored))
                return;
            allEdges.Remove(e);
            if (sortedVectors.TryGetValue(stored.p1, out var l1))
                l1.Remove(stored.p2);
            if (sortedVectors.TryGetValue(stored.p2, out var l2))
                l2.Remove(stored.p1);
            DelEdgeEvt?.Invoke(stored);
        }

        /// <summary>Removes the point only; its edges stay as they are.</summary>
        public void DelPoint(Point p)
        {
            // Other points' adjacency lists still name p, and CalcWeges reads allEdges, so p's
            // edges go on forming cycles.
            allPoints.Remove(p);
            sortedVectors.Remove(p);
            DelPointEvt?.Invoke(p);
        }

        /// <summary>
        /// Adds the segments, splitting them and the graph's edges where they cross or touch, then finds the
        /// regions again. Returns whether the graph changed.
        /// </summary>
        public bool AddEdges(List<Edge> edges)
        {
            // Regions are rebuilt once after the whole batch, and only if some insertion changed
            // the graph.
            bool changed = false;
            foreach (var e in edges)
                changed |= Insert(e);
            if (changed)
            {
                CalcWeges();
                CalcRegion();
            }
            return changed;
        }

        private bool Insert(Edge e)
        {
            if (e.p1.Distance(e.p2) < Eps)
                return false;
            // Summing both counts catches a point added without any edge, as when both ends snap
            // to the same point.
            int before = allEdges.Count + allPoints.Count;
            var a = Register(e.p1);
            var b = Register(e.p2);
            if (a == b)
                return allEdges.Count + allPoints.Count != before;
            e.p1 = a;
            e.p2 = b;
            // Each loop iterates a copy because Split deletes and adds entries in allEdges.
            // Splitting at a and b first means an endpoint landing inside an edge turns that edge
            // into two pieces that meet there.
            foreach (var f in allEdges.Values.ToList())
            {
                if (OnInterior(a, f))
                    Split(f, a);
            }
            foreach (var f in allEdges.Values.ToList())
            {
                if (OnInterior(b, f))
                    Split(f, b);
            }
            // A crossing more than Eps from all four ends becomes a point made by NewPoint.
            // Register may snap it to a nearby stored point, so f is split only if that point
            // still lies inside f.
            foreach (var f in allEdges.Values.ToList())
            {
                if (Crossing(a, b, f.p1, f.p2, out var x))
                {
                    var point = Register(NewPoint(x));
                    if (OnInterior(point, f))
                        Split(f, point);
                }
            }
            // Every graph point strictly inside ab is a cut, including new crossings and stored
            // points the segment runs through, ordered by fraction along ab. Example: a=(0,0),
            // b=(10,0) across an edge (5,-5)-(5,5): (5,0) splits that edge, cuts=[(5,0)], and ab
            // is stored as (0,0)-(5,0) and (5,0)-(10,0).
            var dir = new Vector2(b.x - a.x, b.y - a.y);
            float len2 = dir.sqrMagnitude;
            var cuts = allPoints.Values.Where(p => p != a && p != b && OnSegment(p, a, b))
                .OrderBy(p => ((p.x - a.x) * dir.x + (p.y - a.y) * dir.y) / len2).ToList();
            if (cuts.Count == 0)
            {
                AddNonCrossEdge(e);
            }
            else
            {
                var chain = new List<Point> { a };
                chain.AddRange(cuts);
                chain.Add(b);
                // Pieces already stored, as where ab runs along an existing edge, are skipped.
                for (int i = 0; i + 1 < chain.Count; i++)
                    if (!allEdges.ContainsKey(new Edge(chain[i], chain[i + 1])))
                        AddEdge(chain[i], chain[i + 1], e);
            }
            // A non-empty cut list counts as a change even when every piece already existed.
            return allEdges.Count + allPoints.Count != before || cuts.Count > 0;
        }

        /// <summary>
        /// The old edge goes first, so its DelEdgeEvt comes before the AddEdgeEvt of its two
        /// halves.
        /// </summary>
        private void Split(Edge f, Point x)
        {
            DelEdge(f);
            AddEdge(f.p1, x, f);
            AddEdge(x, f.p2, f);
        }

        /// <summary>
        /// True only when p is within Eps of the line and more than Eps from both ends along it.
        /// Example: a=(0,0), b=(10,0), p=(5,0.00005) gives distance 0.00005 and t=5, so p is on the
        /// segment; p=(0.00005,0) is within Eps of a and is not.
        /// </summary>
        private static bool OnSegment(Point p, Point a, Point b)
        {
            float dx = b.x - a.x, dy = b.y - a.y;
            float len = Mathf.Sqrt(dx * dx + dy * dy);
            if (len < Eps)
                return false;
            float cross = ((p.x - a.x) * dy - (p.y - a.y) * dx) / len;
            float t = ((p.x - a.x) * dx + (p.y - a.y) * dy) / len;
            return Mathf.Abs(cross) < Eps && t > Eps && t < len - Eps;
        }

        private static bool OnInterior(Point p, Edge f)
        {
            return p != f.p1 && p != f.p2 && OnSegment(p, f.p1, f.p2);
        }

        /// <summary>Whether segments ab and cd cross at a point inside both.</summary>
        private static bool Crossing(Point a, Point b, Point c, Point d, out Point x)
        {
            x = null;
            float rx = b.x - a.x, ry = b.y - a.y, sx = d.x - c.x, sy = d.y - c.y;
            // A near-zero denominator means the segments are parallel or collinear; their overlaps
            // come through the endpoint splits in Insert.
            float den = rx * sy - ry * sx;
            if (Mathf.Abs(den) < 1e-9f)
                return false;
            // t and u solve a + t(b-a) = c + u(d-c). Multiplying them by the segment lengths tests
            // the Eps margin as a distance rather than a fraction.
            float t = ((c.x - a.x) * sy - (c.y - a.y) * sx) / den;
            float u = ((c.x - a.x) * ry - (c.y - a.y) * rx) / den;
            float la = Mathf.Sqrt(rx * rx + ry * ry), lc = Mathf.Sqrt(sx * sx + sy * sy);
            if (t * la <= Eps || (1 - t) * la <= Eps || u * lc <= Eps || (1 - u) * lc <= Eps)
                return false;
            x = new Point(a.x + rx * t, a.y + ry * t);
            return true;
        }

        /// <summary>
        /// Pairs every directed edge u→v with the next edge of the cycle on its left, after leaving out the
        /// edges that close nothing.
        /// </summary>
        public void CalcWeges()
        {
            var graph = new Dictionary<Point, List<Point>>();
            foreach (var e in allEdges.Values)
            {
                Add(graph, e.p1, e.p2);
                Add(graph, e.p2, e.p1);
            }
            // Points with at most one neighbour are removed repeatedly, so dangling chains and
            // trees drop out and every point left has two or more neighbours. A point queued twice
            // is skipped by the TryGetValue check.
            var loose = new Queue<Point>(graph.Keys.Where(p => graph[p].Count <= 1));
            while (loose.Count > 0)
            {
                var p = loose.Dequeue();
                if (!graph.TryGetValue(p, out var near))
                    continue;
                graph.Remove(p);
                foreach (var q in near)
                {
                    if (graph.TryGetValue(q, out var list))
                    {
                        list.Remove(p);
                        if (list.Count <= 1)
                            loose.Enqueue(q);
                    }
                }
            }
            wedges = new Dictionary<KeyValuePair<Point, Point>, Point>();
            foreach (var pair in graph)
            {
                var v = pair.Key;
                // Neighbours are sorted counter-clockwise by angle; for an edge arriving at v from
                // u, the next point is the neighbour just before u. Example: square
                // (0,0),(1,0),(1,1),(0,1): at v=(1,0) the order is (1,1), (0,0), so (0,0)→(1,0)
                // goes on to (1,1), walking the square counter-clockwise, and the reverse
                // direction walks it clockwise.
                var ccw = pair.Value.OrderBy(w => Mathf.Atan2(w.y - v.y, w.x - v.x)).ToList();
                for (int i = 0; i < ccw.Count; i++)
                    wedges[new KeyValuePair<Point, Point>(ccw[i], v)] = ccw[(i + ccw.Count - 1) % ccw.Count];
            }
        }

        private static void Add(Dictionary<Point, List<Point>> graph, Point a, Point b)
        {
            if (!graph.TryGetValue(a, out var list))
                graph[a] = list = new List<Point>();
            if (!list.Contains(b))
                list.Add(b);
        }

        /// <summary>
        /// Walks the cycles: counter-clockwise ones are regions, clockwise ones outlines; both come out in an
        /// order fixed by their geometry, each starting at its lowest point.
        /// </summary>
        public void CalcRegion()
        {
            // A walk stops at the first half-edge already marked, which closes its cycle; later
            // starts that are already marked are skipped.
            var used = new HashSet<KeyValuePair<Point, Point>>();
            var faces = new List<List<Point>>();
            var outlines = new List<List<Point>>();
            foreach (var start in wedges.Keys.ToList())
            {
                if (used.Contains(start))
                    continue;
                var cycle = new List<Point>();
                var half = start;
                while (used.Add(half))
                {
                    cycle.Add(half.Key);
                    var next = wedges[half];
                    half = new KeyValuePair<Point, Point>(half.Value, next);
                }
                // Cycles whose area is within Eps squared of zero go into neither list.
                float area = Polygon.Area(cycle);
                if (area > Eps * Eps)
                    faces.Add(StartLowest(cycle));
                else if (area < -Eps * Eps)
                    outlines.Add(StartLowest(cycle));
            }
            regions = Order(faces);
            outlineRegions = Order(outlines);
        }

        private static List<Point> StartLowest(List<Point> cycle)
        {
            // Picks the smallest x, treating x values within Eps as equal and then preferring the
            // smaller y, and rotates the cycle without reversing it. Example: [(1,0),(0,1),(0,0)]
            // becomes [(0,0),(1,0),(0,1)].
            int best = 0;
            for (int i = 1; i < cycle.Count; i++)
                if (cycle[i].x < cycle[best].x - Eps || Mathf.Abs(cycle[i].x - cycle[best].x) <= Eps && cycle[i].y < cycle[best].y)
                    best = i;
            return cycle.Skip(best).Concat(cycle.Take(best)).ToList();
        }

        private static List<List<Point>> Order(List<List<Point>> rings)
        {
            // Largest absolute area comes first, then centre x and centre y; rounding stops float
            // noise from reordering rings of practically equal size.
            return rings.OrderByDescending(r => Math.Round(Mathf.Abs(Polygon.Area(r)), 6))
                .ThenBy(r => Math.Round(Polygon.CalcCenter(r).x, 4))
                .ThenBy(r => Math.Round(Polygon.CalcCenter(r).y, 4)).ToList();
        }

        /// <summary>Rebuilds the tables after points were moved in place; edges that became equal are merged.</summary>
        public virtual void RefreshHashTable()
        {
            // Every entry is inserted again so each key is hashed anew. Of edges that now compare
            // equal, the first is kept, and adjacency is rebuilt from the kept edges. Wedges and
            // regions stay as they were until CalcWithEdges runs.
            var points = new Dictionary<Point, Point>();
            foreach (var p in allPoints.Values)
                points[p] = p;
            allPoints = points;
            var edges = new Dictionary<Edge, Edge>();
            foreach (var e in allEdges.Values)
                if (!edges.ContainsKey(e))
                    edges[e] = e;
            allEdges = edges;
            sortedVectors.Clear();
            foreach (var e in allEdges.Values)
                AddVector(e);
        }

        public void CalcWithEdges()
        {
            CalcWeges();
            CalcRegion();
        }

        public virtual void Clear()
        {
            allPoints = new Dictionary<Point, Point>();
            allEdges = new Dictionary<Edge, Edge>();
            sortedVectors.Clear();
            wedges = new Dictionary<KeyValuePair<Point, Point>, Point>();
            regions = new List<List<Point>>();
            outlineRegions = new List<List<Point>>();
        }

        /// <summary>
        /// Snaps p: to the nearest point within pointValue; else to the nearest wall within axisValue; else,
        /// with axis snapping on, to the x and/or y of a point (or of refPoint) within axisValue. Dragged
        /// points and edges and the point at ignore are left out. Null when nothing is in range.
        /// </summary>
        public ClassDef.AttachPoint Attach(Point p, float axisValue, float pointValue, Point refPoint = null, Point ignore = null)
        {
            // Dragged RegPoints and the ignore point are excluded; this list is reused for axis
            // snapping, where refPoint is appended.
            var candidates = allPoints.Values.Where(q => !(q is RegPoint rp && rp.isDrag) && !q.Equals(ignore)).ToList();
            Point nearest = null;
            // Point snapping comes first: the point nearest p within pointValue wins, and walls
            // are tried only when no point is in range.
            float best = pointValue;
            foreach (var q in candidates)
            {
                float d = q.Distance(p);
                if (d < best)
                {
                    best = d;
                    nearest = q;
                }
            }
            if (nearest != null)
                return new ClassDef.AttachPoint { p = nearest, onPoint = true, Axis = Enums.Axis.None };
            Point foot = null;
            best = axisValue;
            foreach (var e in allEdges.Values)
            {
                if (e is RegEdge re && re.isDrag || e.p1.Equals(ignore) || e.p2.Equals(ignore))
                    continue;
                // A wall counts only where the perpendicular foot falls strictly inside the edge.
                var f = Foot(p, e);
                if (f != null && f.Distance(p) < best)
                {
                    best = f.Distance(p);
                    foot = f;
                }
            }
            if (foot != null)
                return new ClassDef.AttachPoint { p = foot, onPoint = false, Axis = Enums.Axis.None };
            if (!axisAttach)
                return null;
            // refPoint joins only here, so it can guide axis alignment but is never a point snap
            // itself.
            if (refPoint != null)
                candidates.Add(refPoint);
            // x and y are matched independently, possibly to different points. Example:
            // p=(3.02,5), axisValue 0.05, a point at (3,1) and none with y near 5: the result is
            // (3,5) with onPoint false and Axis Y. A match on x alone is reported as Enums.Axis.Y
            // and one on y alone as Enums.Axis.X.
            float? ax = null, ay = null;
            float bx = axisValue, by = axisValue;
            foreach (var q in candidates)
            {
                if (Mathf.Abs(q.x - p.x) < bx)
                {
                    bx = Mathf.Abs(q.x - p.x);
                    ax = q.x;
                }
                if (Mathf.Abs(q.y - p.y) < by)
                {
                    by = Mathf.Abs(q.y - p.y);
                    ay = q.y;
                }
            }
            if (ax == null && ay == null)
                return null;
            var axis = ax != null && ay != null ? Enums.Axis.XY : ax != null ? Enums.Axis.Y : Enums.Axis.X;
            return new ClassDef.AttachPoint { p = new Point(ax ?? p.x, ay ?? p.y), onPoint = false, Axis = axis };
        }

        private static Point Foot(Point p, Edge e)
        {
            float dx = e.p2.x - e.p1.x, dy = e.p2.y - e.p1.y;
            float len2 = dx * dx + dy * dy;
            if (len2 < Eps * Eps)
                return null;
            // t is the projection's fraction along the edge. Example: edge (0,0)-(10,0) with
            // p=(4,2) gives t=0.4 and foot (4,0); p=(12,1) gives t=1.2 and null.
            float t = ((p.x - e.p1.x) * dx + (p.y - e.p1.y) * dy) / len2;
            if (t <= 0 || t >= 1)
                return null;
            return new Point(e.p1.x + dx * t, e.p1.y + dy * t);
        }

        /// <summary>The bounds of all points in plan coordinates (x, y).</summary>
        public UnityEngine.Rect Rect()
        {
            // An empty graph gives a zero rect at the origin, since Min and Max throw on an empty
            // sequence.
            if (allPoints.Count == 0)
                return new UnityEngine.Rect(0, 0, 0, 0);
            float xMin = allPoints.Values.Min(p => p.x), xMax = allPoints.Values.Max(p => p.x);
            float yMin = allPoints.Values.Min(p => p.y), yMax = allPoints.Values.Max(p => p.y);
            return new UnityEngine.Rect(xMin, yMin, xMax - xMin, yMax - yMin);
        }

        /// <summary>The centre of the plan at height y.</summary>
        public Vector3 Center(float y = 0f)
        {
            var rect = Rect();
            // Plan y becomes world z.
            return new Vector3(rect.center.x, y, rect.center.y);
        }
    }
}
