/*
 * Extends the region geometry types with wall data and wall meshes. DHPoint adds the PointUnit
 * handle and the edges meeting at a point. DHEdge adds a centre, a normal, a height and a set of
 * door and window openings. CreateWall builds the wall GameObject once; ReMesh rebuilds its mesh
 * whenever an opening is added or removed. Both rely on CreateWallMesh, which lays out the wall
 * outline, cuts openings into it and triangulates it. Vertices are placed relative to xCenter and
 * zCenter, so Refresh must run after the endpoints move.
 */
using UnityEngine;
using UnityEngine.UI;
using RegionAlgorism;
using System.Collections.Generic;
using System;
using attach;
using Enums;

public class DHPoint : RegPoint
{
    /// <summary>
    /// Back-reference to the scene handle that drags this point.
    /// </summary>
    public PointUnit pInfo;
    /// <summary>
    /// Every edge that has this point as an endpoint; a count of one marks a dangling point.
    /// </summary>
    public List<AnalyticGeometry2D.Edge> linkedEdges = new List<AnalyticGeometry2D.Edge>();

    public DHPoint(AnalyticGeometry2D.Point point) : base(point)
    {
    }
    public DHPoint(RegPoint point) : base(point)
    {
    }
    public DHPoint(float x, float y) : base(x, y)
    {
    }
}
public class DHEdge : RegEdge
{
    /// <summary>
    /// Evaluated once at construction from the configured wall height; it is the vertical offset of
    /// the wall pivot and the half-extent of the outline.
    /// </summary>
    public float halfHeight = DHConfig.wallHeight / 2;
    public GameObject instanceObj;
    public List<DHEdge> wallEdges = new List<DHEdge>();
    public float width;
    public float xCenter;
    public float zCenter;
    /// <summary>
    /// Plane y of the endpoints maps to world z, so xCenter and zCenter form the wall midpoint in
    /// the XZ plane.
    /// </summary>
    public Vector2 normal;
    /// <summary>
    /// Door and window openings cut into this wall; CreateWallMesh uses this set to decide between
    /// a plain quad and a triangulated outline.
    /// </summary>
    public HashSet<DWinfo> dws = new HashSet<DWinfo>();

    public readonly DrawHouseUnit drawHouseUnit;

    public DHEdge(DHPoint _p1, DHPoint _p2, float width, DrawHouseUnit region) : base(_p1, _p2)
    {
        this.width = width;
        drawHouseUnit = region;
        Refresh();
    }

    /// <summary>
    /// Recomputes the midpoint and normal from the current endpoints; the mesh is built around
    /// these values, so stale centres shift every vertex.
    /// </summary>
    public void Refresh()
    {
        xCenter = (p1.x + p2.x) / 2;
        zCenter = (p1.y + p2.y) / 2;
        normal = Normal();
    }

    /// <summary>
    /// The object is translated to (xCenter, halfHeight, zCenter), and the mesh from CreateWallMesh
    /// is expressed around that point. The same mesh feeds the filter and the collider, and
    /// PolygonInfo receives the outline plus the first recalculated vertex normal.
    /// </summary>
    public GameObject CreateWall(string name, Material mat)
    {
        instanceObj = new GameObject(name);
        instanceObj.transform.Translate(xCenter, halfHeight, zCenter);
        List<Vector3> polygon = null;
        Mesh wallMesh = CreateWallMesh(out polygon);

        instanceObj.AddComponent<MeshFilter>().sharedMesh = wallMesh;
        instanceObj.AddComponent<MeshCollider>().sharedMesh = wallMesh;
        instanceObj.AddComponent<MeshRenderer>().material = mat;

        PolygonInfo pInfo = instanceObj.AddComponent<PolygonInfo>();
        pInfo.polygon = polygon;
        pInfo.polyNormal = wallMesh.normals[0];

        return instanceObj;
    }

    /// <summary>
    /// Edges that already share an endpoint count as joined. Near-parallel edges (cross product
    /// below 1e-5) cannot be met and return false. Otherwise both edges are trimmed or extended to
    /// their intersection by moving whichever endpoint of each lies closer to it. For example,
    /// (0,0)-(4,0) and (5,-1)-(5,3) meet at (5,0); (4,0) and (5,-1) are replaced.
    /// </summary>
    public override bool Chamfer(AnalyticGeometry2D.Edge e)
    {
        if ((p1.Equals(e.p1) || p1.Equals(e.p2)) || (p2.Equals(e.p1) || p2.Equals(e.p2))) return true;
        float cross = Math.Abs(AnalyticGeometry2D.Edge.CrossProduct(
                new AnalyticGeometry2D.Point(p2.x - p1.x, p2.y - p1.y),
                new AnalyticGeometry2D.Point(e.p2.x - e.p1.x, e.p2.y - e.p1.y)
            ));
        if (cross < 1e-05) return false;

        DHPoint cp = new DHPoint(AnalyticGeometry2D.Edge.CrossPoint(this, e));
        if (p1.Distance(cp) < p2.Distance(cp)) p1 = cp;
        else p2 = cp;

        if (e.p1.Distance(cp) < e.p2.Distance(cp)) e.p1 = cp;
        else e.p2 = cp;

        return true;
    }

    /// <summary>
    /// Returns before touching dws if no wall object exists yet. Otherwise it updates the opening
    /// set, builds the new mesh and destroys the old shared mesh before swapping in the new one.
    /// </summary>
    public void ReMesh(DWinfo dwInfo, bool add)
    {
        if (instanceObj == null) return;

        if (add) dws.Add(dwInfo);
        else dws.Remove(dwInfo);

        List<Vector3> poly;
        Mesh mesh = CreateWallMesh(out poly);

        UnityEngine.Object.Destroy(instanceObj.GetComponent<MeshFilter>().sharedMesh);
        UnityEngine.Object.Destroy(instanceObj.GetComponent<MeshCollider>().sharedMesh);
        instanceObj.GetComponent<MeshFilter>().sharedMesh = mesh;
        instanceObj.GetComponent<MeshCollider>().sharedMesh = mesh;

        PolygonInfo pInfo = instanceObj.GetComponent<PolygonInfo>();
        if (pInfo == null) pInfo = instanceObj.AddComponent<PolygonInfo>();
        pInfo.polygon = poly;
        pInfo.polyNormal = mesh.normals[0];
    }

    /// <summary>
    /// side is the edge direction rotated 90° about z, which is a left-hand perpendicular in the
    /// plane. Points are offset along it by 0.2 to 0.6 for the end ticks, by 0.4 for the dimension
    /// line, and by 0.4 at the midpoint for the label. For example, (0,0)-(4,0) gives side (0,1),
    /// ticks (0,h,0.2)-(0,h,0.6) and (4,h,0.2)-(4,h,0.6), the line at z 0.4, and the label at
    /// (2,h,0.4).
    /// </summary>
    public static Vector3[] GetSizeLine(AnalyticGeometry2D.Point p1, AnalyticGeometry2D.Point p2, float height = 0.0f)
    {
        Vector2 side = Quaternion.Euler(0, 0, 90) * new Vector2(p2.x - p1.x, p2.y - p1.y);
        return new Vector3[7] {    
            new Vector3(p1.x + side.normalized.x * 0.2f, height,p1.y + side.normalized.y*0.2f),
            new Vector3(p1.x + side.normalized.x * 0.6f, height,p1.y + side.normalized.y*0.6f),
            new Vector3(p2.x + side.normalized.x * 0.2f, height,p2.y + side.normalized.y*0.2f),
            new Vector3(p2.x + side.normalized.x * 0.6f, height,p2.y + side.normalized.y*0.6f),

            new Vector3(p1.x + side.normalized.x * 0.4f,height,p1.y + side.normalized.y*0.4f), 
            new Vector3(p2.x + side.normalized.x * 0.4f, height,p2.y + side.normalized.y*0.4f),
            //显示墙长文本点
            new Vector3((p1.x+p2.x)/2 + side.normalized.x * 0.4f, height,(p1.y+p2.y)/2+side.normalized.y*0.4f)
        };
    }

    Mesh CreateWallMesh(out List<Vector3> poly)
    {
        List<Vector3> polygon = new List<Vector3>();
        // The outline runs p1 bottom, p1 top, p2 top, p2 bottom. With no openings the indices
        // {2,1,0,3,2,0} split this quad into two triangles.
        polygon.Add(new Vector3(p1.x - xCenter, -halfHeight, p1.y - zCenter));
        polygon.Add(new Vector3(p1.x - xCenter, halfHeight, p1.y - zCenter));
        polygon.Add(new Vector3(p2.x - xCenter, halfHeight, p2.y - zCenter));
        polygon.Add(new Vector3(p2.x - xCenter, -halfHeight, p2.y - zCenter));

        poly = polygon;
        int[] triangles = null;

        if (dws.Count == 0)//经常没门窗  这种情况执行原逻辑  速度快
        {
            triangles = new int[6] { 2, 1, 0, 3, 2, 0 };
        }
        else
        {
            List<DWinfo> raisedOpenings = new List<DWinfo>();
            SortedList<float, DWinfo> groundOpenings = new SortedList<float, DWinfo>();
            foreach (var item in dws)
            {
                if (item.heightFromGround == 0)
                {
                    // Ground-level openings are keyed by the plane distance from p2 to the
                    // opening's parent, so they are appended nearest-to-p2 first, continuing on
                    // from the p2 bottom corner. Two openings at exactly the same distance make
                    // SortedList.Add throw.
                    groundOpenings.Add(new Vector2(p2.x - item.transform.parent.position.x, p2.y - item.transform.parent.position.z).magnitude, item);
                }
                else
                {
                    raisedOpenings.Add(item);
                }
            }
            IEnumerator<KeyValuePair<float, DWinfo>> erL = groundOpenings.GetEnumerator();
            float angle = AngleToX(false);//取xoz平面的值，方便后面Mathf.PI/4判断
            while (erL.MoveNext())
            {
                poly.AddRange(erL.Current.Value.GetPoly(this));
            }
            if (raisedOpenings.Count == 0)
            {

                // The vertical outline is projected onto the plane it spans best. A wall running
                // mostly along x (|angle| under π/4 or over 3π/4) uses XY, and one running mostly
                // along z uses YZ. Opposite directions pass opposite flags, so an angle of 0.3
                // gives XY/false and 2.9 gives XY/true.
                if (Mathf.Abs(angle) < Mathf.PI / 4)
                {
                    triangles = MeshGenerator.Triangulate(poly, AxisPlane.XY, false);
                }
                else if (Mathf.Abs(angle) > Mathf.PI / 4 * 3)
                {
                    triangles = MeshGenerator.Triangulate(poly, AxisPlane.XY, true);
                }
                else if (Mathf.Abs(angle - Mathf.PI / 2) < Mathf.PI / 4)
                {
                    triangles = MeshGenerator.Triangulate(poly, AxisPlane.YZ, false);
                }
                else
                {
                    triangles = MeshGenerator.Triangulate(poly, AxisPlane.YZ, true);
                }
            }
            else
            {
                //增加dw处理
                List<List<Vector3>> holes = new List<List<Vector3>>();
                foreach (var item in raisedOpenings)
                {
                    holes.Add(new List<Vector3>(item.GetPoly(this)));
                }
                // Raised openings become holes. Poly2Mesh replaces poly with its own vertex list
                // through the out parameter, and reversing the whole index list flips the winding
                // of every triangle.
                List<int> indices = new List<int>(Poly2Mesh.Triangulate(poly, holes, out poly));
                indices.Reverse();
                triangles = indices.ToArray();//用于凹的多边形
            }
        }

        Mesh wallMesh = new Mesh
        {
            vertices = poly.ToArray(),
            triangles = triangles
        };
        wallMesh.RecalculateBounds();
        wallMesh.RecalculateNormals();
        wallMesh.RecalculateTangents();
        // UVs are built last because they read the finished mesh, after its normals and tangents
        // are recalculated.
        wallMesh.uv = MeshGenerator.T_BuildUVW(wallMesh, 1f, 1f, 1f);
        return wallMesh;
    }
}
