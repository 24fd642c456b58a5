using System;
using System.Collections.Generic;
using AnalyticGeometry2D;
using UnityEngine;

/// <summary>
/// 区域边: an edge of an edit region, with its kind (outline, border line, waist line or a plain cut).
/// </summary>
public class EdEdge : RegionAlgorism.RegEdge
{
    public Enums.EdgeType type;

    public EdEdge(Point p1, Point p2, Enums.EdgeType type) : base(p1, p2)
    {
        this.type = type;
    }
}

/// <summary>
/// 区域树: the pieces of an edit region; each node is a piece (poly) with the outlines of the parts that lie
/// inside it (holesHash), and the pieces inside those parts as children.
/// </summary>
public class PolyTreeNode
{
    public List<Point> poly;
    public Dictionary<int, List<Point>> holesHash = new Dictionary<int, List<Point>>();
    public List<PolyTreeNode> childs = new List<PolyTreeNode>();

    public PolyTreeNode()
    {
    }

    public PolyTreeNode(List<Point> poly)
    {
        this.poly = poly;
    }

    /// <summary>
    /// Rebuilds the tree from the region's faces: a face lies in the smallest face of another part that
    /// holds it (else under the root), and the outlines of the parts inside a face are its holes.
    /// </summary>
    public void ReLoadAllPoly(RegionAlgorism.Region region)
    {
        Clear();
        var link = new Dictionary<Point, Point>();
        foreach (var e in region.allEdges.Values)
            link[Root(link, e.p1)] = Root(link, e.p2);
        var nodes = region.regions.ConvertAll(r => new PolyTreeNode(r));
        foreach (var node in nodes)
            (Inside(nodes, node.poly, link) ?? this).childs.Add(node);
        foreach (var outline in region.outlineRegions)
        {
            var parent = Inside(nodes, outline, link);
            if (parent != null)
                parent.holesHash.Add(parent.holesHash.Count, outline);
        }
    }

    private static PolyTreeNode Inside(List<PolyTreeNode> nodes, List<Point> ring, Dictionary<Point, Point> link)
    {
        PolyTreeNode best = null;
        foreach (var n in nodes)
            if (Root(link, n.poly[0]) != Root(link, ring[0]) && Polygon.Contains(n.poly, ring[0])
                && (best == null || Mathf.Abs(Polygon.Area(n.poly)) < Mathf.Abs(Polygon.Area(best.poly))))
                best = n;
        return best;
    }

    /// <summary>The point standing for p's connected part.</summary>
    private static Point Root(Dictionary<Point, Point> link, Point p)
    {
        Point q;
        while (link.TryGetValue(p, out q) && q != p)
            p = q;
        return p;
    }

    public void Clear()
    {
        childs.Clear();
        holesHash.Clear();
    }
}

/// <summary>区域边物体</summary>
public class EdgeEditor : MonoBehaviour
{
    public EdEdge edge;
    public EditRegion editRegion;
}

/// <summary>
/// 区域面: a piece of an edit region; a selected piece is tinted.
/// </summary>
public class PlaneEditor : MonoBehaviour
{
    public static PlaneEditor selectedPlane;

    public EditRegion editRegion;
    public List<Point> outPoly;
    public List<List<Point>> holes;
    public Material[] origMats;

    public void Selected()
    {
        if (selectedPlane && selectedPlane != this)
            selectedPlane.UnSelecte();
        selectedPlane = this;
        GetComponent<MeshRenderer>().materials = Array.ConvertAll(origMats, m => new Material(m) { color = m.color * new Color(0.7f, 0.8f, 1f, 1f) });
    }

    public void UnSelecte()
    {
        if (origMats != null)
            GetComponent<MeshRenderer>().materials = origMats;
        if (selectedPlane == this)
            selectedPlane = null;
    }

    public static void UnSelecteEditPlane()
    {
        if (selectedPlane)
            selectedPlane.UnSelecte();
        selectedPlane = null;
    }
}

/// <summary>
/// 拼花: the inlay pieces (none are made by this program's tools).
/// </summary>
public static class PinHuaMgr
{
    public static Transform pinHuaObjParent;

    public static void SetLayer(LayerMask layer)
    {
        if (!pinHuaObjParent)
            return;
        foreach (var t in pinHuaObjParent.GetComponentsInChildren<Transform>(true))
            t.gameObject.layer = layer.value;
    }
}
