/*
 * Places a wall opening piece (door, window or hole) on a wall edge and keeps that wall's mesh cut
 * around it. Init finds the drag joints p0/p1 and their corner dummies, measures the piece, builds
 * a hidden hole box and a four-faced frame, and registers the piece in DWMng.dwObjs; Start then
 * puts a DWPointDrag on each joint. CalcHole and SetHole move the piece between edges' dws lists
 * and ask each of the edge's wallEdges to re-mesh with or without it. ChecklLegal rejects pieces
 * too near a wall end or overlapping another, tinting material slot 1 red. SetLength, SetWidth and
 * SetHeight resize collider, model, joints and frame together, while the mouse handlers keep one
 * static selection and open a rotate/delete menu.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using LitJson;
using UnityEngine.Events;
using System;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class DWinfo : MonoBehaviour
{
    //墙
    public DHEdge wall, curAttach;
    public GameObject dwOBJ;
    //拖拽节点
    public Transform p0, p1;
    //P0的对称节点
    public Transform v1, v2, v3, v4;
    /// <summary>
    /// Clearance kept to wall ends and neighbouring openings; a forced fit in ChecklLegal takes
    /// four of it off the wall length.
    /// </summary>
    public static readonly float gap = 0.02f;
    //距离地碰的高度
    public float heightFromGround = 0;
    /// <summary>
    /// Defaults to 2.4, the same height InitialHole extrudes the hole box to.
    /// </summary>
    public float Height { get; private set; } = 2.4f;
    public float width;
    //构建信息
    public string name0;
    //道具信息
    public int goodID;
    //商品信息
    public JsonData json;
    //洞口
    GameObject holeObj, holeFrame;


    GameObject plane1;
    /// <summary>
    /// Material slot 1 of this renderer carries the state colour: red when placement is illegal,
    /// light blue when selected, oriCol otherwise.
    /// </summary>
    Renderer meshRenderer;
    Color32 oriCol;
    /// <summary>
    /// Only one piece is selected at a time across all instances; Selecte and UnSelecte keep this
    /// in step with the joint handles.
    /// </summary>
    public static DWinfo selected;
    public float HalfLentgh { get; private set; }

    /// <summary>
    /// The order matters: joints and dummies must be found before HalfLentgh and width are
    /// measured, and InitialHole reads p0, p1, heightFromGround and Height.
    /// </summary>
    public DWinfo Init(string _name, int _goodID, float _heightFromGround,string _holeName)
    {
        name0 = _name;
        goodID = _goodID;
        heightFromGround = _heightFromGround;
        p0 = transform.Find("joint_parent/p0");
        p1 = transform.Find("joint_parent/p1");
        v1 = p0.Find("CL0/Dummy001");
        v2 = p1.Find("CL1/Dummy002");
        v3 = p1.Find("CL1/Dummy003");
        v4 = p0.Find("CL0/Dummy004");
        // Child 0 must carry a SkinnedMeshRenderer with at least two materials, since slot 1 is
        // read here and recoloured later.
        plane1 = transform.GetChild(0).gameObject;
        meshRenderer = plane1.GetComponent<SkinnedMeshRenderer>();
        oriCol = meshRenderer.materials[1].color;

        // Joints 0.9 apart give HalfLentgh 0.45.
        HalfLentgh = Vector3.Distance(p0.position, p1.position) / 2;
        width = Vector3.Distance(v2.position, v3.position);
        InitialHole(_holeName);
        DWMng.dwObjs.Add(this);
        return this;
    }

    void Start()
    {
        // Each joint present gets a DWPointDrag pointing back to this piece; a missing joint is
        // skipped.
        if (p0)
        {
            p0.gameObject.AddComponent<DWPointDrag>().dWinfo = this;
        }
        if (p1)
        {
            p1.gameObject.AddComponent<DWPointDrag>().dWinfo = this;
        }
    }

    /// <summary>
    /// 计算构建与当前附着墙体x的位置关系
    /// </summary>
    ///<param name="lastEdge">上一次附着的墙体</param>
    ///<param name="curEdge">当前附着的墙体</param>
    public bool CalcHole(DHEdge lastEdge, DHEdge curEdge)
    {
        // Leaving an edge, or being detached: the piece is dropped from the old edge and every
        // wall mesh of it is rebuilt without the opening, which counts as success.
        if (curEdge == null || lastEdge != curEdge)
        {
            lastEdge.dws.Remove(this);
            for (int i = 0; i < lastEdge.wallEdges.Count; i++)
            {
                lastEdge.wallEdges[i].ReMesh(this, false);
            }
            return true;
        }

        // Still on the same edge: the opening is cut only when the position passes ChecklLegal,
        // otherwise it is removed from that edge.
        if (ChecklLegal(lastEdge))
        {
            lastEdge.dws.Add(this);
            for (int i = 0; i < lastEdge.wallEdges.Count; i++)
            {
                lastEdge.wallEdges[i].ReMesh(this, true);
            }
            return true;
        }
        else
        {
            lastEdge.dws.Remove(this);
            for (int i = 0; i < lastEdge.wallEdges.Count; i++)
            {
                lastEdge.wallEdges[i].ReMesh(this, false);
            }
            return false;
        }
    }

    /// <summary>
    /// A wall hole's opening (this, under the hole): the hole's width wide and its height high from the floor up,
    /// cut into the wall e as a door's is (the hole turns red where it can't be); the wall it leaves closes.
    /// </summary>
    public void SetHole(DHEdge e)
    {
        // Without Init the renderer and its original colour come from the parent.
        if (meshRenderer == null)
        {
            meshRenderer = transform.parent.GetComponent<Renderer>();
            oriCol = meshRenderer.materials[1].color;
        }
        // On the floor, so that doors and holes keep apart as doors do.
        transform.position = Vector3.Scale(transform.parent.position, new Vector3(1, 0, 1));
        // The parent's scale is the hole size, so a scale of (1.2, 2.1, z) gives HalfLentgh 0.6
        // and Height 2.1.
        HalfLentgh = transform.parent.localScale.x / 2;
        Height = transform.parent.localScale.y;
        // The old wall is closed before the new one is cut.
        if (wall != null && wall != e)
            CalcHole(wall, null);
        wall = e;
        if (e != null)
            CalcHole(e, e);
    }

    /// <summary>
    /// 检测位置是否合法
    /// </summary>
    /// <param name="e">当前附着的墙</param>
    /// <returns>是否可以放置</returns>
    bool ChecklLegal(DHEdge e)
    {
        // Minimum centre-to-end distance is half the opening, the gap and half a wall thickness;
        // with HalfLentgh 0.45 and wallWidth 0.12 that is 0.45 + 0.02 + 0.06 = 0.53.
        float minDistance = HalfLentgh + gap + DHConfig.wallWidth / 2;
        // Both distances are measured in plan, from each edge end to the piece's x/z position.
        if (e.p1.Distance(transform.position.x, transform.position.z) < minDistance
            || e.p2.Distance(transform.position.x, transform.position.z) < minDistance)
        {
            //off-legth
            if (AnalyticGeometry2D.Point.Distance(e.p1, e.p2) < minDistance * 2 && !SetLength(AnalyticGeometry2D.Point.Distance(e.p1, e.p2) - gap * 4 - DHConfig.wallWidth))
            {
                meshRenderer.materials[1].color = new Color32(250, 0, 0, 255);
                return false;
            }
            // Shrunk to fit the short wall: checked again at its new length.
            if (AnalyticGeometry2D.Point.Distance(e.p1, e.p2) < minDistance * 2)
                return ChecklLegal(e);
            meshRenderer.materials[1].color = new Color32(250, 0, 0, 255);
            return false;
        }
        // Two openings on the same edge clash when their centres are closer than their half
        // lengths plus gap, e.g. 0.45 + 0.4 + 0.02 = 0.87.
        foreach (DWinfo d in e.dws)
        {
            if (!d.Equals(this) && Vector3.Distance(transform.position, d.transform.position) < HalfLentgh + d.HalfLentgh + gap)
            {
                meshRenderer.materials[1].color = new Color32(250, 0, 0, 255);return false;
            }
        }
        // Passing every check restores the original colour, clearing any earlier red.
        meshRenderer.materials[1].color = oriCol;
        return true;
    }
    /// <summary>
    /// 获取 构建物 在墙体 中生成的 顶点
    /// </summary>
    public Vector3[] GetPoly(DHEdge edge)
    {

        float w = 0f;
        // Thickness is half the attached wall's width, or half the piece's own width when
        // unattached.
        if (wall == null)
        {
            w = width / 2 ;
        }
        else
        {
            w = wall.width / 2 ;
        }
        Vector3 p = (p1.position + p0.position) / 2;
        // Corners are in edge-local coordinates: x/z are offset from the edge centre, and y runs
        // from -halfHeight, so with halfHeight 1.4, heightFromGround 0.9 and Height 1.2 the
        // opening spans -0.5 to 0.7.
        Vector3 minPos = new Vector3(p.x + edge.normal.normalized.x * w - edge.xCenter, -edge.halfHeight + heightFromGround, p.z + edge.normal.normalized.y * w - edge.zCenter);
        Vector3 maxPos = new Vector3(p.x + edge.normal.normalized.x * w - edge.xCenter, Height - edge.halfHeight + heightFromGround, p.z + edge.normal.normalized.y * w - edge.zCenter);
        Vector3 moveDir = new Vector3(edge.p2.x - edge.p1.x, 0, edge.p2.y - edge.p1.y);
        // Order is bottom and top at the p2 side, then top and bottom at the p1 side, shifted
        // along the edge by HalfLentgh each way.
        return new Vector3[] {
            minPos + moveDir.normalized*HalfLentgh,
            maxPos+moveDir.normalized*HalfLentgh,
            maxPos-moveDir.normalized*HalfLentgh,
            minPos-moveDir.normalized*HalfLentgh
        };
    }
    /// <summary>
    /// 设置宽度
    /// </summary>
    /// <param name="e"></param>
    public void SetWidth(DHEdge e)
    {
        // width is stored even for "pw", so GetPoly and later calls see the wall's thickness.
        width = e.width;
        Vector3 dir = new Vector3(e.normal.normalized.x * width / 2, 0, e.normal.normalized.y * width / 2);
        if (name0 == "pw")
        {
            //都是用相同的宽度和拖拽点，只有墙洞的厚度与附着墙相同
            return;
        }
        // The dummies are set on both faces of the wall at each joint, half the width along the
        // edge normal.
        v1.transform.position = p0.position - dir;
        v2.transform.position = p1.position - dir;
        v3.transform.position = p1.position + dir;
        v4.transform.position = p0.position + dir;
        if (dwOBJ == null)
            return;
        Vector3 size = GetComponent<BoxCollider>().size;
        // The z scale works out to width / collider size.z, e.g. 0.12 / 0.24 = 0.5.
        dwOBJ.transform.localScale = new Vector3(dwOBJ.transform.localScale.x, dwOBJ.transform.localScale.y, dwOBJ.transform.localScale.z * width / (dwOBJ.transform.localScale.z * size.z));
    }
    /// <summary>
    /// 设置长度
    /// </summary>
    /// <param name="l"></param>
    public bool SetLength(float l)
    {
        // DWPointDrag.Check decides whether the length is allowed for this name0; when it refuses,
        // nothing changes and false is returned.
        if (DWPointDrag.Check(name0,l))
        {
            Vector3 size = GetComponent<BoxCollider>().size;
            GetComponent<BoxCollider>().size = new Vector3(l, size.y, size.z);
            if (dwOBJ != null)
            {
                Vector3 scale = dwOBJ.transform.localScale;
                // The model is scaled by new over old length, so this must run before HalfLentgh
                // is updated.
                dwOBJ.transform.localScale = new Vector3(scale.x * l / (HalfLentgh * 2), scale.y, scale.z);
            }
            HalfLentgh = l / 2;

            Vector3 cenPoint = (p0.position + p1.position) / 2;
            // The joints keep their directions from the midpoint and sit HalfLentgh away, so the
            // piece stretches symmetrically.
            p0.position = cenPoint + (p0.position - cenPoint).normalized * HalfLentgh;
            p1.position = cenPoint + (p1.position - cenPoint).normalized * HalfLentgh;
            if (holeFrame != null)
            {
                Vector3 frameSize = holeFrame.GetComponent<BoxCollider>().size;
                // Frame and hole box get scale l / frame size.x times this transform's x scale,
                // e.g. 0.9 / 1.0 × 1 = 0.9.
                float frameScale = l / frameSize.x * transform.localScale.x;
                holeFrame.transform.localScale = new Vector3(frameScale, holeFrame.transform.localScale.y, holeFrame.transform.localScale.z);
                if(holeObj)
                holeObj.transform.localScale = new Vector3(frameScale, holeObj.transform.localScale.y, holeObj.transform.localScale.z);
            }
            return true;
        }
        else
        {
           return false;
        }
    }
    /// <summary>
    /// 设置高度
    /// </summary>
    /// <param name="h"></param>
    public void SetHeight(float h)
    {
        if (holeFrame != null)
        {
            Vector3 size = holeFrame.GetComponent<BoxCollider>().size;

            // Same rule as SetLength on the y axis: h / frame size.y times this transform's y
            // scale.
            float scale = h / size.y * transform.localScale.y;
            holeFrame.transform.localScale = new Vector3(holeFrame.transform.localScale.x, scale, holeFrame.transform.localScale.z);
            if(holeObj)
            holeObj.transform.localScale = new Vector3(holeObj.transform.localScale.x, scale, holeObj.transform.localScale.z);
        }
        Height = h;
    }



    /// <summary>
    /// 添加洞口
    /// </summary>
    Vector2[] GetHoulePointsV2()
    {
        Vector2 start = new Vector2(p0.position.x, p0.position.z);
        Vector2 end = new Vector2(p1.position.x, p1.position.z);
        Vector2 dir;
        if (wall == null)
        {
            // Rotating 90° about z turns the plan direction (x, y) into (-y, x), a perpendicular
            // of length half the wall thickness.
            dir = (Quaternion.Euler(0, 0, 90) * (Vector3)(end - start)).normalized * DHConfig.wallWidth / 2;
        }
        else
        {
            dir = (Quaternion.Euler(0, 0, 90) * (Vector3)(end - start)).normalized * wall.width / 2;
        }

        // Corner order is start and end on one face, then end and start on the other.
        return new Vector2[] { start + dir , end + dir , end - dir , start - dir};
    }
    public GameObject InitialHole(string name)
    {
        Vector2[] v2ds = GetHoulePointsV2();
        // The extruded hole box is kept as a hidden child of this piece.
        holeObj= MeshGenerator.O_Extrude(v2ds, 2.4f, DHConfig.wallMat3D, "holeBox");
        holeObj.SetActive(false);
        holeObj.transform.SetParent(transform);
        // Sixteen points in four quads: bottom, top, the p0-side end (corners 0 and 3) and the
        // p1-side end (corners 1 and 2).
        Vector3[] points = new Vector3[] {
               new Vector3(v2ds[0].x,heightFromGround,v2ds[0].y),   new Vector3(v2ds[1].x,heightFromGround,v2ds[1].y),   new Vector3(v2ds[2].x, heightFromGround, v2ds[2].y),   new Vector3(v2ds[3].x, heightFromGround, v2ds[3].y),
               new Vector3(v2ds[0].x, heightFromGround+Height,v2ds[0].y),   new Vector3(v2ds[1].x, heightFromGround+Height,v2ds[1].y),   new Vector3(v2ds[2].x, heightFromGround+Height,v2ds[2].y),   new Vector3(v2ds[3].x, heightFromGround+Height,v2ds[3].y),
               new Vector3(v2ds[0].x,heightFromGround,v2ds[0].y),   new Vector3(v2ds[3].x, heightFromGround,v2ds[3].y),   new Vector3(v2ds[3].x,heightFromGround+Height,v2ds[3].y),   new Vector3(v2ds[0].x, heightFromGround+Height, v2ds[0].y),
               new Vector3(v2ds[1].x, heightFromGround,v2ds[1].y),     new Vector3(v2ds[2].x, heightFromGround,v2ds[2].y),     new Vector3(v2ds[2].x, heightFromGround+Height, v2ds[2].y),     new Vector3(v2ds[1].x, heightFromGround+Height,v2ds[1].y)
            };
        holeFrame = CreateFrame(points, name + "holeFrame");
        // The frame hangs under the parent rather than this piece and sits on the wall layer.
        holeFrame.transform.SetParent(transform.parent);
        holeFrame.layer = LyMgr.L_WallLayer;
        return holeFrame;
    }

    GameObject CreateFrame(Vector3[] points, string name)
    {
        GameObject frame = new GameObject(name);
        GameObject bottomFace = new GameObject(name + "0"); GameObject topFace = new GameObject(name + "1");
        GameObject p0Face = new GameObject(name + "2"); GameObject p1Face = new GameObject(name + "3");

        // The points are re-centred in place, so the caller's array is changed.
        Vector3 center = AnalyticGeometry3D.CalcCenter(points);
        for (int i = 0; i < points.Length; i++)
        {
            points[i] = points[i] - center;
        }
        // The frame is placed at the centre in plan but at heightFromGround in y, and each face is
        // shifted by center.y - heightFromGround, so vertices regain their original heights.
        frame.transform.Translate(center.x, heightFromGround, center.z);

        #region
        Mesh meshWall1 = new Mesh
        {
            vertices = new Vector3[] { points[0], points[1], points[2], points[3] },
            triangles = new int[] { 0, 1, 2, 0, 2, 3 }
        };
        meshWall1.RecalculateBounds();
        meshWall1.RecalculateNormals();
        meshWall1.RecalculateTangents();
        bottomFace.AddComponent<MeshFilter>().sharedMesh = meshWall1;
        bottomFace.AddComponent<MeshCollider>().sharedMesh = meshWall1;
        bottomFace.AddComponent<MeshRenderer>().material = DHConfig.wallMat3D;
        bottomFace.transform.SetParent(frame.transform, false);
        bottomFace.transform.Translate(0, center.y - heightFromGround, 0);
        bottomFace.tag = "FLOOR";
        #endregion

        #region
        Mesh meshWall2 = new Mesh
        {
            vertices = new Vector3[] { points[4], points[5], points[6], points[7] },
            triangles = new int[] { 2, 1, 0, 3, 2, 0 }
        };
        meshWall2.RecalculateBounds();
        meshWall2.RecalculateNormals();
        meshWall2.RecalculateTangents();
        topFace.AddComponent<MeshFilter>().sharedMesh = meshWall2;
        topFace.AddComponent<MeshCollider>().sharedMesh = meshWall2;
        topFace.AddComponent<MeshRenderer>().material = DHConfig.wallMat3D;
        topFace.transform.SetParent(frame.transform, false);
        topFace.transform.Translate(0, center.y - heightFromGround, 0);
        topFace.tag = "WALL";
        #endregion

        #region
        Mesh meshWall3 = new Mesh
        {
            vertices = new Vector3[] { points[8], points[9], points[10], points[11] },
            triangles = new int[] { 0, 1, 2, 0, 2, 3 }
        };
        meshWall3.RecalculateBounds();
        meshWall3.RecalculateNormals();
        meshWall3.RecalculateTangents();
        p0Face.AddComponent<MeshFilter>().sharedMesh = meshWall3;
        p0Face.AddComponent<MeshCollider>().sharedMesh = meshWall3;
        p0Face.AddComponent<MeshRenderer>().material = DHConfig.wallMat3D;
        p0Face.transform.SetParent(frame.transform, false);
        p0Face.transform.Translate(0, center.y - heightFromGround, 0);
        p0Face.tag = "WALL";
        #endregion

        #region
        Mesh meshWall4 = new Mesh
        {
            vertices = new Vector3[] { points[12], points[13], points[14], points[15] },
            triangles = new int[] { 2, 1, 0, 3, 2, 0 }
        };
        meshWall4.RecalculateBounds();
        meshWall4.RecalculateNormals();
        meshWall4.RecalculateTangents();
        p1Face.AddComponent<MeshFilter>().sharedMesh = meshWall4;
        p1Face.AddComponent<MeshCollider>().sharedMesh = meshWall4;
        p1Face.AddComponent<MeshRenderer>().material = DHConfig.wallMat3D;
        p1Face.transform.SetParent(frame.transform, false);
        p1Face.transform.Translate(0, center.y - heightFromGround, 0);
        p1Face.tag = "roof";
        #endregion
        BoxCollider boxCollider = frame.AddComponent<BoxCollider>();
        boxCollider.center = new Vector3(0, Height / 2, 0);
        // The collider is as long as corners 0 to 1 and as deep as 1 to 2, centred half the height
        // up, and starts disabled.
        boxCollider.size = new Vector3(Vector3.Distance(points[0], points[1]), Height, Vector3.Distance(points[1], points[2]));
        boxCollider.enabled = false;
        return frame;
    }

    void OnMouseDown()
    {
        // Clicks over UI are ignored.
        if (EventSystem.current.IsPointerOverGameObject())
        {
            return;
        }
        CameraCtr.freezeCam = true;
        // Only an already selected piece starts a move, passing FixDW the plan offset from the hit
        // point to the parent's position.
        if (selected != this)
            return;
        RaycastHit hit;
        Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, float.PositiveInfinity);
        SystemEvt.StartCoroutineAction(DWMng.FixDW(this, new AnalyticGeometry2D.Point(transform.parent.position.x - hit.point.x, transform.parent.position.z - hit.point.z)));
    }

    private void OnMouseDrag()
    {
        CameraCtr.freezeCam = true;
    }

    void OnMouseUp()
    {
        if (EventSystem.current.IsPointerOverGameObject())
        {
            return;
        }
        Selecte();
    }

    void Selecte()
    {
        // Clicking the selected piece while not dragging deselects it; during a drag it is
        // selected again.
        if (this == selected && DWMng.drag == false)
        {
            selected.UnSelecte();
            return;
        }
        else if (selected != null && DWMng.drag == false)
        {
            selected.UnSelecte();
        }
        OpenUI();
        selected = this;
        p0.gameObject.SetActive(true);
        p1.gameObject.SetActive(true);
        meshRenderer.materials[1].color = new Color32(178, 194, 234, 255);
    }

    public void UnSelecte()
    {
        selected = null;
        p0.gameObject.SetActive(false);
        p1.gameObject.SetActive(false);
        meshRenderer.materials[1].color = oriCol;
        CloseUI();
    }

    public static void UnSelecteDW()
    {
        if (selected != null)
            selected.UnSelecte();
    }

    void OpenUI()
    {
        // No menu during a drag or while the piece is not attached.
        if (DWMng.drag || curAttach == null )
        {
            return;
        }
        // The menu opens near the cursor, offset by (100, 30), with rotate and delete callbacks.
        CommInter.OnOpenWindow(PanelName.UIMenu, new UIMenuData(new EnumList.TipsData(json), OnRotate, OnDel, null, ShareFunction.TurnToUGUI(Input.mousePosition + new Vector3(100, 30, 0))), true, null, UIManager.UITrasType.DefUI);
    }
    void CloseUI()
    {
        CommInter.OnCloseWindow(PanelName.UIMenu, true);
    }

    public void OnDel()
    {
        // The wall is closed before the piece goes away.
        if (wall != null)
            CalcHole(wall, null);
        DWMng.dwObjs.Remove(this);
        // Destroying the parent also destroys this piece, whose OnDestroy removes it from both
        // edges' dws lists.
        DestroyImmediate(transform.parent.gameObject);
        CloseUI();
    }

    void OnRotate()
    {
        // A half turn about y flips which side of the wall the piece faces.
        gameObject.transform.parent.Rotate(0, 180, 0);
    }


    private void OnDestroy()
    {
        // Runs whenever the piece is destroyed, so the menu is closed and no edge keeps a
        // reference to this piece.
        CloseUI();
        if (wall != null)
            wall.dws.Remove(this);
        if (curAttach != null)
            curAttach.dws.Remove(this);
    }
}
