/*
 * Lets the user split one surface object's polygon into pieces by drawing lines and rectangles on
 * a flattened copy of it, then puts the result back onto the surface. EditeRegion opens a region,
 * building and registering it in allEdRegions on first use. SetActive hooks up mouse, key and
 * render events, and Done unhooks them and moves the drawn pieces back along the surface normal.
 * Clicks in OnObjClick become edges; AddEdges and ReBuildPolyTree update the region's graph and
 * polygon tree, and ReEntity redraws one edge object per stored edge and one plane object per tree
 * polygon. The drawing state (drawType, click points, snap point) is static and shared by all
 * regions, while curEditRg holds the region being edited. GetSaveData and Restore turn each
 * region's edges into point pairs and back.
 */
using AnalyticGeometry2D;
using ClassDef;
using DG.Tweening;
using Enums;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;


public class EditRegion : RegionAlgorism.Region
{

     
    /// <summary>
    /// Only Create calls this. The polygon is flattened into a 2D local frame (x, z) centred on the
    /// surface. When withOutline is false the outline edges are not registered, so the caller has to
    /// supply every edge itself, as Restore does.
    /// </summary>
    private EditRegion(PolygonInfo info, bool withOutline )
    {
        outPoly.Clear();
      
        polygonInfo = info;
        keyObj = info.gameObject;
        // Centre of the 3D outline; subtracting it below moves the surface to the local origin
        // before it is rotated.
        origCenter = AnalyticGeometry3D.CalcCenter(info.polygon.ToArray());
        origNormal = info.polyNormal;
        Debug.Log(origNormal);
        key = info.name;

        oLayer = info.gameObject.layer;
        oTag = info.gameObject.tag;

        #region  转金贝 
        Material orogMat = info.GetComponent<MeshRenderer>().material;
        List<Vector3> localPolygon = new List<Vector3>(this.polygonInfo.polygon);
        for (int i = 0; i < localPolygon.Count; i++)
        {
            localPolygon[i] -= origCenter;
        }

        //把墙先转平，从而定面
        Quaternion toUp;
        // Turns the surface normal onto world up, so after this step every outline point lies in a
        // horizontal plane and its x and z become the 2D coordinates.
        toUp = Quaternion.FromToRotation(origNormal, Vector3.up);
        for (int i = 0; i < localPolygon.Count; i++)
        {
            localPolygon[i] = toUp * localPolygon[i];
        }
        //把墙然后把他起始边与前平面对齐
        Vector3 starts = localPolygon[1] - localPolygon[0];
        // For walls the first edge (point 0 to point 1) is also turned to face +z, so a wall's 2D
        // frame does not depend on which way the wall faced in the world.
        Quaternion toForward;
        // When the edge already points exactly along -z, it is opposite to the target and
        // FromToRotation has no single axis to turn about, so a fixed half turn about y is used
        // instead, which maps -z onto +z.
        if (starts.normalized == -Vector3.forward)
        {
            toForward = new Quaternion(0, 1, 0, 0);
        }
        else
        {
            toForward = Quaternion.FromToRotation(starts, Vector3.forward);
        }

        for (int i = 0; i < localPolygon.Count; i++)
        {
            // Only walls get the second rotation; floors and other surfaces keep their orientation
            // once they are laid flat.
            if (oTag == "WALL")
            {
                localPolygon[i] = toForward * localPolygon[i];
            }
            // The 2D point takes x and z, because flattening has moved the normal direction into
            // y.
            outPoly.Add(new AnalyticGeometry2D.Point(localPolygon[i].x, localPolygon[i].z));
        }
        // flatRot must be exactly the rotation the points went through, since Done uses its
        // inverse to stand the pieces back up on the surface.
        flatRot = oTag == "WALL" ? toForward * toUp : toUp;
        #endregion


        // The outline is reversed whenever its signed area is positive, so every outline reaches
        // the graph with the same winding, whatever order the surface listed its points in.
        if (Polygon.Area(outPoly) > 0)
        {
            outPoly.Reverse();
        }

        // Closes the ring by repeating the first point. InitialRegion walks Count - 1 pairs, so
        // this extra point is what makes the last outline edge: a square of 4 corners becomes 5
        // points and 4 edges.
        if (outPoly[0] != outPoly[outPoly.Count - 1])
        {
            outPoly.Add(outPoly[0]);
        }

        polyTreeRoot = new PolyTreeNode();
        if (withOutline)
        {
            InitialRegion(outPoly);
        }

        // Container for every object the region draws; Delete destroys it, and everything under it
        // goes with it.
        parent = new GameObject("EditRegion_" + key).transform;
        parent.SetParent(info.gameObject.transform); //指定GG层级
        parent.position = new Vector3(0, 0.01f, 0);

    }

    public Transform parent;  //每次编辑的区域的父子结构

    /// <summary>
    /// Changed only through SetActive and Done, and SetActive acts only when the requested state
    /// differs from this one.
    /// </summary>
    public bool Active { get; private set; }


    /// <summary>
    /// Compared in Equals and hashed together with key and Active.
    /// </summary>
    private readonly GameObject keyObj;   //当前编辑的墙id
    private readonly Vector3 origCenter;
    private readonly Vector3 origNormal;
    private readonly Quaternion flatRot;  //把面转平的旋转
    public readonly string key;           //当前编辑的墙名

    /// <summary>
    /// The surface object's layer when the region was built; Done and CreatExtrude give objects
    /// this layer so they fall outside the edit-only camera mask.
    /// </summary>
    private readonly int oLayer;
    private readonly string oTag;

    private readonly PolygonInfo polygonInfo;   //当前编辑的平面
    private EnumList.ClickTimes clickTimes;
    /// <summary>
    /// The surface outline in the flattened 2D frame, closed so its last point equals its first;
    /// clicks outside it are rejected.
    /// </summary>
    public readonly List<AnalyticGeometry2D.Point> outPoly = new List<AnalyticGeometry2D.Point>();



    /// <summary>
    /// Root of the polygon tree; DrawPlane renders each polygon in it as one piece, starting with
    /// the full outline that InitialRegion adds.
    /// </summary>
    private readonly PolyTreeNode polyTreeRoot = new PolyTreeNode();

    /// <summary>
    /// Objects attached to the region, keyed by name; adding another object with the same name
    /// destroys the earlier one.
    /// </summary>
    public readonly Dictionary<string, GameObject> createdObjs = new Dictionary<string, GameObject>();


    public HashSet<GameObject> planeObjs = new HashSet<GameObject>();
    /// <summary>
    /// Current edge objects; each redraw replaces the whole set.
    /// </summary>
    private HashSet<GameObject> lineObjs = new HashSet<GameObject>(); //记录所有edge的对象



    #region 初始化
    /// <summary>
    /// Registers every outline segment as an outLine edge. An endpoint already in allPoints is
    /// swapped for the stored instance, so consecutive edges share one point object rather than
    /// equal copies, and the last edge ends on the same instance the first edge starts from.
    /// </summary>
    private void InitialRegion(List<AnalyticGeometry2D.Point> outPoly)
    {
        for (int i = 0; i < outPoly.Count - 1; i++)
        {
            EdPoint p1 = new EdPoint(outPoly[i].x, outPoly[i].y);
            EdPoint p2 = new EdPoint(outPoly[i + 1].x, outPoly[i + 1].y);

            if (allPoints.ContainsKey(p1))
            {
                p1 = (EdPoint)allPoints[p1];
            }
            else
            {
                allPoints.Add(p1, p1);
            }


            if (allPoints.ContainsKey(p2))
            {
                p2 = (EdPoint)allPoints[p2];
            }
            else
                allPoints.Add(p2, p2);

            EdEdge edge = new EdEdge(p1, p2, Enums.EdgeType.outLine);
            AddNonCrossEdge(edge);
        }


        // The whole outline becomes the first polygon in the tree, which DrawPlane later renders
        // as a single initial piece.
        polyTreeRoot.childs.Add(new PolyTreeNode(new List<AnalyticGeometry2D.Point>(outPoly)));   //第一个墙

    }

    /// <summary>
    /// Uses the same point reuse as InitialRegion, and does it before AddNonCrossEdge so the new
    /// edge joins existing vertices. Wedges and then regions are recalculated afterwards, in that
    /// order.
    /// </summary>
    public void AddNonCrossEdgeAndCalcRegion(EdEdge edge)
    {
        if (allPoints.ContainsKey(edge.p1))
        {
            edge.p1 = allPoints[edge.p1];
        }
        else
        {

            allPoints.Add(edge.p1, edge.p1);
        }

        if (allPoints.ContainsKey(edge.p2))
        {
            edge.p2 = allPoints[edge.p2];
        }
        else
        {
            allPoints.Add(edge.p2, edge.p2);
        }
        AddNonCrossEdge(edge);
        CalcWeges();
        CalcRegion();
    }
    #endregion


    #region 开启或关闭一个编辑区域
    public static EditRegion
        EditeRegion(GameObject obj)
    {

        // A PlaneEditor on obj means obj is one of a region's own plane pieces, so clicking a
        // piece reopens that piece's region rather than building a region from the piece itself.
        PlaneEditor pe = obj.GetComponent<PlaneEditor>();
        if (pe)
        {
            pe.editRegion.SetActive(true);
            return pe.editRegion;
        }
        else if (allEdRegions.ContainsKey(obj.name))
        {
            // Otherwise a region already registered under the object's name is reopened, so a
            // surface keeps one region and its edges across openings.
            allEdRegions[obj.name].SetActive(true);
            return allEdRegions[obj.name];
        }

        // A new region is built only when neither case applies. Create returns null for an object
        // without PolygonInfo, and that null is passed back to the caller.
        EditRegion er = EditRegion.Create(obj);

        if (er != null)
            er.SetActive(true);
        return er;
    }

    /// <summary>
    /// Set by Initial and cleared by Done; OnBtnRect and OnBtnExtrude clear the stored action while
    /// it is null.
    /// </summary>
    public static EditRegion curEditRg = null;
    /// <summary>
    /// Every region, keyed by its surface object's name. GetSaveData writes this key, and Restore
    /// finds the object again by it.
    /// </summary>
    public static Dictionary<string, EditRegion> allEdRegions = new Dictionary<string, EditRegion>();


    /// <summary>
    /// allEdRegions.Add throws if a region with this object's name is already registered;
    /// EditeRegion checks for that before it gets here.
    /// </summary>
    private static EditRegion Create(GameObject obj, bool withOutline = true)
    {
        PolygonInfo info = obj.GetComponent<PolygonInfo>();
        if (info == null)
        {
            Debug.Log("No info..");
            return null;
        }

        EditRegion region = new EditRegion(info,withOutline);
        allEdRegions.Add(obj.name, region);
        return region;
    }

    /// <summary>
    /// Acts only on a change of state. Activating an inactive region hooks it up, and deactivating
    /// an active one runs Done; any other call does nothing, so repeated SetActive(true) calls
    /// cannot subscribe the handlers twice. The regain parameter is not read.
    /// </summary>
    private void SetActive(bool b, bool regain = false)
    {
        if (!this.Active && b)
        {
            this.Active = b;
            // Initial resets parent to the flat pose near the origin before ReEntity rebuilds the
            // edge and plane objects under it.
            Initial();
            ReEntity();
            //绘图相关
            MessageInterface<MessageDef.IsPavingMethodMode>.Dispatch(new MessageDef.IsPavingMethodMode() { arg_type = Enums.PavingMethodType.Tiling });
            MessageInterface<MessageDef.IsPavingMethodMode>.msgHandler += new MessageInterface<MessageDef.IsPavingMethodMode>.MessageHandle(Tile.SetActive);


            // Done removes each handler added here, and the two lists must stay in step, or a
            // closed region keeps reacting to input and rendering.
            MessageInterface<MessageDef.OnEditorInput>.msgHandler += OnInputMsg;

            SystemEvt.LeftMouseBtnDown += _LeftMouseButtonDown;
            SystemEvt.LeftMouseBtnUp += _LeftMouseButtonUp;
            SystemEvt.RightMouseBtnDown += _RightMouseButtonDown;
            Alchemy.UFrame.OnPostREvt += DrawHight;
            SystemEvt.updateEvt += this.EveryFrame;
            InitCamera();

            MessageInterface<MessageDef.OnCutting>.Dispatch(new MessageDef.OnCutting() { arg_ison = true});

            // PinHuaMgr objects and attached objects move to the edit layer, the only layer
            // InitCamera leaves visible; Done moves them back.
            if (PinHuaMgr.pinHuaObjParent != null)
            {
                PinHuaMgr.SetLayer(LyMgr.L_EditRegion);
            }

            foreach (var kv in createdObjs)
            {
                kv.Value.layer = LyMgr.L_EditRegion;
            }
        }
        else if (this.Active && !b) Done();
    }

    /// <summary>
    /// Puts parent back at the flat pose near the origin, undoing Done's placement on the surface,
    /// and makes this the current region.
    /// </summary>
    private void Initial()
    {
        parent.position = new Vector3(0, 0.01f, 0);
        parent.localRotation = Quaternion.identity;
        EditRegion.curEditRg = this;
    }

    /// <summary>
    /// Clears the editor button and then closes the region; the region stays in allEdRegions so it
    /// can be reopened.
    /// </summary>
    public void OnDownEditeBtn()
    {
        CommonUtils.SetEditorButton(false, null);
        Done();

    }

    private void Done()
    {
        // 记录最原始的三要素，平面中心位置，平面方向向量，与平面上一点向上向量
        this.Active = false;

        // CancelDraw runs first so any half-drawn line or rectangle preview is dropped before the
        // handlers go.
        CancelDraw();

        MessageInterface<MessageDef.IsPavingMethodMode>.Dispatch(new MessageDef.IsPavingMethodMode() { arg_type = Enums.PavingMethodType.none });
        // A new delegate to the same static method still removes the one added in SetActive,
        // because delegate removal matches on target and method.
        MessageInterface<MessageDef.IsPavingMethodMode>.msgHandler -= new MessageInterface<MessageDef.IsPavingMethodMode>.MessageHandle(Tile.SetActive);


        //清除面线
        foreach (GameObject obj in lineObjs)
        {
            GameObject.Destroy(obj);
        }
        lineObjs.Clear();
        foreach (GameObject planeObj in planeObjs)
        {
            // Plane pieces go back to the surface's original layer, and each gets an ObjectMeta if
            // it has none.
            planeObj.layer = oLayer;
            if (planeObj.GetComponent<ObjectMeta>() == null)
                planeObj.AddComponent<ObjectMeta>();
        }


        PlaneEditor.UnSelecteEditPlane();

        foreach (var co in createdObjs)
        {
            co.Value.layer = oLayer;
        }

        PinHuaMgr.SetLayer(LyMgr.L_FloorLayer);

        parent.position = this.origCenter + polygonInfo.transform.position + origNormal.normalized * 0.005f; //加偏移值避免Z-fight;
        // The inverse of the constructor's flattening; pieces then face along the normal.
        parent.localRotation = Quaternion.Inverse(flatRot);
        CommonUtils.OnInputAllDestroy();

        MessageInterface<MessageDef.OnEditorInput>.msgHandler -= OnInputMsg;
        
        Alchemy.UFrame.OnPostREvt -= DrawHight;

        SystemEvt.updateEvt -= this.EveryFrame;
        
        SystemEvt.LeftMouseBtnDown -= _LeftMouseButtonDown;
        SystemEvt.LeftMouseBtnUp -= _LeftMouseButtonUp;
        SystemEvt.RightMouseBtnDown -= _RightMouseButtonDown;

        MessageInterface<MessageDef.OnCutting>.Dispatch(new MessageDef.OnCutting() { arg_ison = false });

        curEditRg = null;

    }

    /// <summary>
    /// Reparents obj under the region and files it by name; an earlier object with the same name is
    /// destroyed and replaced, so names work as unique slots.
    /// </summary>
    public void AddObj(GameObject obj)
    {
        obj.transform.SetParent(this.parent);
        if (createdObjs.ContainsKey(obj.name))
        {
            GameObject.Destroy(createdObjs[obj.name]);
            createdObjs.Remove(obj.name);
        }
        obj.layer = LyMgr.L_EditRegion;
        createdObjs.Add(obj.name, obj);
    }





    #endregion


    #region 画图
    //画图专用----------------------------start---------------------------

    private void InitCamera()
    {
        //F锁定镜头角度
        Camera.main.cullingMask = 1 << LayerMask.NameToLayer("EditRegion");
        // The camera now shows only the EditRegion layer and looks straight down on the outline
        // centre at its current height, with 2D x as world x and 2D y as world z. The two camera
        // controllers are switched off so the view stays fixed while drawing.
        AnalyticGeometry2D.Point center = Polygon.CalcCenter(outPoly);
        CameraCtr.Top(new Vector3(center.x, CameraCtr.target.position.y, center.y));
        Camera.main.GetComponent<Camera3D>().enabled = false;
        Camera.main.GetComponent<CameraMY>().enabled = false;

        EnumList.mType = EnumList.ViewType.TwoD;
    }


    /// <summary>
    /// Builds one thin quad object, lineWidth wide, for an edge. GetQuad returns two quads: the
    /// first is rendered and the second goes to the MeshCollider so clicks can hit the edge. Both
    /// are shifted by the visible quad's centre so the object's transform sits on the edge, lifted
    /// to y 0.05, above the plane pieces at 0.01. The index list 0,1,2,2,3,0 splits the four
    /// corners into two triangles.
    /// </summary>
    private UnityEngine.GameObject DrawEdge(EdEdge edge)
    {
        GameObject go = new GameObject("edges");
        List<Vector3[]> points = AnalyticGeometry2D.Edge.GetQuad(edge.p1, edge.p2, lineWidth, 0);
        Vector3[] v = points[0];
        Vector3[] pointsForClick = points[1];
        //去中心点
        Vector3 center = AnalyticGeometry3D.CalcCenter(v);

        for (int i = 0; i < v.Length; i++)
        {
            v[i] = v[i] - center;
            pointsForClick[i] = pointsForClick[i] - center;

        }
        center = new Vector3(center.x, 0.05f, center.z);
        go.transform.position = center;
        go.layer = LyMgr.L_EditRegion;
        go.tag = "EditRegion_Edge";
        MeshRenderer gomr = go.AddComponent<MeshRenderer>();
        gomr.material = GameObject.Instantiate(Resources.Load<Material>("Materials/Gizm"));

        Mesh mesh = new Mesh() { vertices = v, triangles = new int[] { 0, 1, 2, 2, 3, 0 } };

        mesh.RecalculateBounds();
        mesh.RecalculateNormals();

        MeshFilter go_mf = go.AddComponent<MeshFilter>();
        MeshCollider meshCol = go.AddComponent<MeshCollider>();
        Mesh mesh2 = new Mesh() { vertices = pointsForClick, triangles = new int[] { 0, 1, 2, 2, 3, 0 } };
        mesh2.RecalculateBounds();
        mesh2.RecalculateNormals();
        meshCol.sharedMesh = mesh2;

        go_mf.mesh = mesh;
        // EdgeEditor gets references back to the edge and to this region, which is how a clicked
        // edge object reaches the data it draws.
        go.AddComponent<EdgeEditor>().edge = edge;
        go.GetComponent<EdgeEditor>().editRegion = this;
        go.transform.parent = parent;
        lineObjs.Add(go);

        return go;
    }


    /// <summary>
    /// Scratch lists that are reused and emptied at the end of each refresh.
    /// </summary>
    List<GameObject> linesToDel = new List<GameObject>();
    List<GameObject> planesToDel = new List<GameObject>();

    /// <summary>
    /// Old planes are collected before DrawPlane adds the new ones, so only the earlier set is
    /// destroyed afterwards. Resetting planeNum restarts names at key_ER_Plane_0 in tree order on
    /// each redraw, which lets MatData.yzInfo entries stored under a piece's name find that piece
    /// again.
    /// </summary>
    private void RefreshAllPlaneObjs()
    {
        
        planeNum = 0;

        foreach (GameObject obj in planeObjs)
        {
            planesToDel.Add(obj);
        }
        DrawPlane(polyTreeRoot);
        //2、移除之前的对象
        for (int i = 0; i < planesToDel.Count; i++)
        {
            GameObject.Destroy(planesToDel[i]);
            planeObjs.Remove(planesToDel[i]);
        }
        planesToDel.Clear();

    }
    //平面 piece
    private void DrawPlane(PolyTreeNode _polyTree)
    {
        // Walks the tree depth first. A node with a polygon becomes one plane object with each
        // entry of its holesHash cut out, and then its children are drawn the same way; a node
        // without a polygon draws nothing, but its children are still visited.
        if (_polyTree.poly != null && _polyTree.poly.Count != 0)
        {
            List<List<AnalyticGeometry2D.Point>> holesPy = new List<List<AnalyticGeometry2D.Point>>();
            foreach (var info in _polyTree.holesHash)
            {
                holesPy.Add(info.Value);
            }

            bool isBodaDefault = false;
            if (holesPy.Count != 0)
            {
                // The edge between the first two points of the first hole is looked up in
                // allEdges, and the piece gets the boda texture when that stored edge is a
                // bodaLine.
                EdEdge testEdge = new EdEdge(holesPy[0][0], holesPy[0][1], Enums.EdgeType.normal);

                if (((EdEdge)allEdges[testEdge]).type == Enums.EdgeType.bodaLine)
                {
                    isBodaDefault = true;
                }
            }

            var plane = MeshGenerator.T_Plane(_polyTree.poly, holesPy, 0.01f, false, key + "_ER_Plane_" + planeNum++, DHConfig.wallMat3D);
            plane.layer = LyMgr.L_EditRegion;
            plane.tag = "EditRegion_PL";

            PlaneEditor ppe = plane.AddComponent<PlaneEditor>();
            ppe.editRegion = this;
            ppe.outPoly = _polyTree.poly;

            ppe.holes = holesPy;
            plane.transform.parent = parent;
            planeObjs.Add(plane);


            YZInfo myYZ; List<Texture> texs;

            // Materials are chosen in this order: a boda hole edge; a material saved under the
            // piece's own name; the surface's material saved under key, copied into a new YZInfo
            // for the piece; otherwise a default with no texture. In the last two cases, a first
            // edge of type yaoLine applies the yao texture first.
            if (isBodaDefault)//edge的是波打
            {
                texs = new List<Texture>(); texs.Add(DHConfig.bodaTex);
                myYZ = new YZInfo(texs, plane, YZ_type.ProgramTex, AlignmentType.LeftUp, 0f, 0f, 0f, 1f, 0.6f, 0.6f, null);

                myYZ.texturIds = new List<string>() { DHConfig.defaultBodaID.ToString() };
                myYZ.matInfo.programMapType = ProgramMapType.WuFengZhiPu;
                HouseDeco.SetMat(myYZ, plane);

            }
            else if (MatData.yzInfo.ContainsKey(plane.name))//yzinfo是相关贴图和parent的记录，负责地面的平铺信息
            {
                MatData.yzInfo[plane.name].thisObj = plane;
                HouseDeco.SetMat(MatData.yzInfo[plane.name], plane);
            }
            else if (MatData.yzInfo.ContainsKey(this.key))//每个面是独立的，然后记录都集中在父平面上
            {
                var edgeType = ((EdEdge)allEdges[new EdEdge(_polyTree.poly[0], _polyTree.poly[1], Enums.EdgeType.normal)]).type;
                if (edgeType == Enums.EdgeType.yaoLine)//如果当前是腰线 显示藏蓝色
                {
                    texs = new List<Texture>(); texs.Add(DHConfig.yaoTex);
                    var yztemp = new YZInfo(texs, plane, YZ_type.ProgramTex, AlignmentType.LeftUp, 0f, 0f, 0f, 1f, 0.6f, 0.6f, null);
                    yztemp.texturIds = new List<string>() { DHConfig.defaultYaoID.ToString() };
                    yztemp.matInfo.programMapType = ProgramMapType.WuFengZhiPu;
                    HouseDeco.SetMat(yztemp, plane);
                }

                YZInfo inherited = new YZInfo(plane, MatData.yzInfo[this.key]);
                HouseDeco.SetMat(inherited, plane);
            }
            else//不是波打也渲染
            {
                var edgeType = ((EdEdge)allEdges[new EdEdge(_polyTree.poly[0], _polyTree.poly[1], Enums.EdgeType.normal)]).type;
                if (edgeType == Enums.EdgeType.yaoLine)//如果当前是腰线
                {
                    texs = new List<Texture>(); texs.Add(DHConfig.yaoTex);
                    var yztemp = new YZInfo(texs, plane, YZ_type.ProgramTex, AlignmentType.LeftUp, 0f, 0f, 0f, 1f, 0.6f, 0.6f, null);
                    yztemp.texturIds = new List<string>() { DHConfig.defaultYaoID.ToString() };
                    yztemp.matInfo.programMapType = ProgramMapType.WuFengZhiPu;
                    HouseDeco.SetMat(yztemp, plane);
                    
                }
                HouseDeco.SetMat(new YZInfo(null, plane, YZ_type.ProgramTex, AlignmentType.LeftUp, 0f, 0f, 0f, 1f, 0.6f, 0.6f, null), null);
            }
           

            // Read after the material is set, so the PlaneEditor keeps the materials the piece
            // received here.
            ppe.origMats = plane.GetComponent<MeshRenderer>().materials;
        }
        if (_polyTree.childs != null)
        {
            for (int i = 0; i < _polyTree.childs.Count; i++)
            {
                DrawPlane(_polyTree.childs[i]);
            }
        }
    }





    /// <summary>
    /// Casts the ray against all layers and passes any hit to OnObjClick; presses over UI are
    /// ignored.
    /// </summary>
    void _LeftMouseButtonDown()
    {
        if (ShareFunction.CheckGuiRaycastObjects()) return;//UI判断
        RaycastHit hit;
        //方便射击对其他层使用 注意m_defaultLayer=-1
        if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit,float.PositiveInfinity))
        {
            OnObjClick(hit);
        }
    }
    void _LeftMouseButtonUp()
    {
        if (ShareFunction.CheckGuiRaycastObjects()) return;//UI判断
        // Selection toggles only when nothing is being drawn and the press did not just select
        // furniture. The ray uses the camera's culling mask, and only hits tagged EditRegion_PL
        // count: clicking the selected piece unselects it, and clicking another piece selects that
        // one.
        if (!HouseDeco.selecFlag && (drawType == DrawType.None))//不是选中家具后不是绘制就每次都清楚
        {
            RaycastHit hit;
            if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, float.MaxValue, CameraCtr.cam.cullingMask)
                && hit.collider.CompareTag("EditRegion_PL")) //射线检测的时候忽略比较远的平面
            {

                PlaneEditor editor = hit.collider.GetComponent<PlaneEditor>();
                if (PlaneEditor.selectedPlane == editor) editor.UnSelecte();
                else editor.Selected();
            }
        }
        // Reset on every release, so the flag only suppresses the release that comes right after
        // it was set.
        HouseDeco.selecFlag = false;//每次抬起来都清空
    }
    void _RightMouseButtonDown()
    {
        CancelDraw();
    }
    /// <summary>
    /// Width of drawn edges and of the live drawing previews.
    /// </summary>
    static float lineWidth = 0.015f;
    /// <summary>
    /// Shared counter for plane names; RefreshAllPlaneObjs resets it to 0 before each redraw.
    /// </summary>
    static int planeNum = 0;

    // 静态量像C/C++里的全局变量，赋初值，只执行一次。
    // 实例量是类play里的成员变量，play的每个实例都要创建一个这个变量
    // 静态量必须由类名直接调用
    // 动态量必须用类的实例引用
    public static Enums.DrawType drawType = Enums.DrawType.None;
    //eedraw----------------------------start---------------------------
    //针对自由绘制 里面据吞掉边界外的点

    //方法一 自由绘制
    public static void OnToggFreeDraw()
    {
        // The tool is stored in SystemEvt.lastAction as well as run now.
        SystemEvt.lastAction = ToggFreeDraw;
        SystemEvt.lastAction?.Invoke();
    }

    /// <summary>
    /// Start point of the current line or rectangle, set by the first click.
    /// </summary>
    static EdPoint fstHitPoint = null;
    /// <summary>
    /// The live end point, which EveryFrame updates from the pointer while a tool is on.
    /// </summary>
    static EdPoint secHitPoint = null;

    /// <summary>
    /// Picks the rectangle tool only while a region is being edited; otherwise it clears the stored
    /// action, so the Invoke does nothing.
    /// </summary>
    public static void OnBtnRect()
    {
        if (curEditRg == null) SystemEvt.lastAction = null;
        else SystemEvt.lastAction = ToggRect;
        SystemEvt.lastAction?.Invoke();
    }


    /// <summary>
    /// Only clears the stored action when no region is open; otherwise it runs whichever action was
    /// stored last.
    /// </summary>
    public static void OnBtnExtrude()
    {
        if (curEditRg == null) SystemEvt.lastAction = null;
        SystemEvt.lastAction?.Invoke();
    }


    /// <summary>
    /// DrawGLLine is removed before it is added, so free drawing keeps at most one subscription
    /// however often it is toggled.
    /// </summary>
    static void ToggFreeDraw()
    {
        drawType = DrawType.Free; //drawType 表示当前的编辑状态
        CommonUtils.SetTips(true, "按<color='red'> F3 </color>打开或关闭轴吸附");
        Alchemy.UFrame.OnPostREvt -= DrawGLLine;
        Alchemy.UFrame.OnPostREvt += DrawGLLine;//绘制辅助线
        MouseController.SetMouseCursor(CoordinateTrans.cursor[1],EnumList.MouseStyle.Draw);//更换鼠标为绘制
    }

    /// <summary>
    /// Rectangle drawing has no line preview; its outline preview, DrawGLQuads, is subscribed on
    /// the first click.
    /// </summary>
    static void ToggRect()
    {
        drawType = DrawType.Rect;
        CommonUtils.SetTips(true, "按<color='red'> F3 </color>打开或关闭轴吸附");
        Alchemy.UFrame.OnPostREvt -= DrawGLLine;
        MouseController.SetMouseCursor(CoordinateTrans.cursor[1], EnumList.MouseStyle.Draw);
    }


    #endregion
    #region 绘制相关
    /// <summary>
    /// After rendering, draws the rubber-band line from the first click to the current pointer as
    /// one quad with immediate-mode GL.
    /// </summary>
    static void DrawGLLine()
    {
        if (fstHitPoint != null && secHitPoint != null)
        {
            Vector2 fstPos = new Vector2(fstHitPoint.x, fstHitPoint.y);
            Vector2 sndPos = new Vector2(secHitPoint.x, secHitPoint.y);
            Vector3[] line = AnalyticGeometry2D.Edge.GetQuad(fstPos, sndPos, lineWidth, 0)[0];
            DHConfig.matEdDrawLine.SetPass(0);
            GL.PushMatrix();
            GL.Begin(GL.QUADS);
            for (int i = 0; i < line.Length; i++)
            {
                GL.Vertex3(line[i].x, line[i].y, line[i].z);
            }
            GL.End();
            GL.PopMatrix();
        }
    }
    /// <summary>
    /// Previews the axis-aligned rectangle spanned by two opposite corners: with fst (0, 0) and sec
    /// (2, 1) the corners are (0,0), (2,0), (2,1), (0,1), and each side is drawn as a quad.
    /// </summary>
    static void DrawGLQuads()
    {
        if (fstHitPoint != null && secHitPoint != null)
        {
            Vector2[] poly = { new Vector2(fstHitPoint.x, fstHitPoint.y), new Vector2(secHitPoint.x, fstHitPoint.y), new Vector2(secHitPoint.x, secHitPoint.y), new Vector2(fstHitPoint.x, secHitPoint.y) };
            Vector3[] line1 = AnalyticGeometry2D.Edge.GetQuad(poly[0], poly[1], lineWidth, 0)[0];
            Vector3[] line2 = AnalyticGeometry2D.Edge.GetQuad(poly[1], poly[2], lineWidth, 0)[0];
            Vector3[] line3 = AnalyticGeometry2D.Edge.GetQuad(poly[2], poly[3], lineWidth, 0)[0];
            Vector3[] line4 = AnalyticGeometry2D.Edge.GetQuad(poly[3], poly[0], lineWidth, 0)[0];
            List<Vector3[]> lines = new List<Vector3[]>(4) { line1, line2, line3, line4 };
            DHConfig.matEdDrawLine.SetPass(0);
            GL.PushMatrix();
            GL.Begin(GL.QUADS);
            for (int i = 0; i < lines.Count; i++)
            {
                for (int j = 0; j < lines[i].Length; j++)
                {
                    GL.Vertex3(lines[i][j].x, lines[i][j].y, lines[i][j].z);
                }
            }
            GL.End();
            GL.PopMatrix();
        }
    }

    //绘制吸附点或吸附轴线
    static void DrawHight()
    {
        // Draws nothing without a snap result. A snap onto a point draws a square of side 2 ×
        // halfSize = 0.08 around that point and returns.
        if (attachPoint == null) return;
        if (attachPoint.onPoint)
        {
            Vector2[] box = { new Vector2(attachPoint.p.x + halfSize, attachPoint.p.y + halfSize), new Vector2(attachPoint.p.x + halfSize, attachPoint.p.y - halfSize), new Vector2(attachPoint.p.x - halfSize, attachPoint.p.y - halfSize), new Vector2(attachPoint.p.x - halfSize, attachPoint.p.y + halfSize) };
            List<Vector3[]> lines = new List<Vector3[]>(4);
            for (int i = 0; i < box.Length; i++)
            {
                lines.Add(AnalyticGeometry2D.Edge.GetQuad(box[i], box[(i + 1) % box.Length], 0.01f, 0)[0]);
            }
            DHConfig.matEdAttackPoint.SetPass(0);
            GL.PushMatrix();
            GL.Begin(GL.QUADS);
            foreach (Vector3[] quad in lines)
            {
                foreach (Vector3 corner in quad)
                {
                    GL.Vertex3(corner.x, corner.y, corner.z);
                }
            }
            GL.End();
            GL.PopMatrix();
            return;
        }

        // Otherwise the snap is onto an axis. X draws a line through the point's y (world z), Y
        // draws one through its x, and XY draws both, each reaching 10000 units either way.
        bool drawX = attachPoint.Axis == Enums.Axis.X || attachPoint.Axis == Enums.Axis.XY;
        bool drawY = attachPoint.Axis == Enums.Axis.Y || attachPoint.Axis == Enums.Axis.XY;
        if (!drawX && !drawY) return;

        DHConfig.matEdAttackLine.SetPass(0);
        GL.PushMatrix();
        GL.Begin(GL.LINES);
        if (drawX)
        {
            GL.Vertex(new Vector3(-10000f, 0.01f, attachPoint.p.y));
            GL.Vertex(new Vector3(10000f, 0.01f, attachPoint.p.y));
        }
        if (drawY)
        {
            GL.Vertex(new Vector3(attachPoint.p.x, 0.01f, -10000f));
            GL.Vertex(new Vector3(attachPoint.p.x, 0.01f, 10000f));
        }
        GL.End();
        GL.PopMatrix();
    }

    /// <summary>
    /// Half the side of the snap marker square.
    /// </summary>
    static float halfSize = 0.04f;
    /// <summary>
    /// axisValue and pointValue are passed to Attach on every snap query.
    /// </summary>
    static readonly float axisValue = 0.07f;
    static readonly float pointValue = 0.0994f;

    //更新一次，射线与平面求交一次
    static AttachPoint attachPoint = null;
    /// <summary>
    /// Per-frame handler while the region is active. F3 toggles axis snapping, L and R start free
    /// or rectangle drawing, and Space cancels a draw in progress. While a tool is on, the pointer
    /// ray sets attachPoint and secHitPoint: the snapped point when Attach finds one, relative to
    /// fstHitPoint, and the raw hit x, z otherwise.
    /// </summary>
    public void EveryFrame()
    {
        //绘图专用
        if (Input.GetKeyDown(KeyCode.F3))
            RegionAlgorism.Region.axisAttach = !RegionAlgorism.Region.axisAttach;

        if (Input.GetKeyDown(KeyCode.L))
        {
            OnToggFreeDraw();
        }
        //正交绘制快捷键 R
        if (Input.GetKeyDown(KeyCode.R))
        {
            OnBtnRect();
        }

        if (Input.GetKeyDown(KeyCode.Space))
        {
            if (drawType != DrawType.None)
                CancelDraw();

        }
        //绘制吸附点
        if (drawType == DrawType.Free || drawType == DrawType.Rect)
        {
            RaycastHit hit;
            if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, float.PositiveInfinity))
            {
                attachPoint = Attach(new EdPoint(hit.point.x, hit.point.z), axisValue, pointValue, fstHitPoint);
                if (attachPoint == null)
                {
                    secHitPoint = new EdPoint(hit.point.x, hit.point.z);
                }
                else
                {
                    secHitPoint = new EdPoint(attachPoint.p);
                }
                
            }
        }
    }

    /// <summary>
    /// Clicks count only inside the outline; outside it, a tip is shown if a tool is on.
    /// </summary>
    void OnObjClick(RaycastHit hit)
    {
        AnalyticGeometry2D.Point curPoint = new AnalyticGeometry2D.Point(hit.point.x, hit.point.z);
        if (!Polygon.Contains(outPoly, curPoint ))
        {
            if (EditRegion.drawType != DrawType.None)
                CommonUtils.SetTips(true, "请在区域内绘制");
            return;
        }
        switch (EditRegion.drawType)
        {
            // Free drawing: the first click sets the start point, snapped if possible. Each later
            // click adds an edge from the start to the current point and makes that point the new
            // start, so the clicks chain into a polyline until CancelDraw resets clickTimes. A
            // click on the start point itself adds nothing.
            case DrawType.Free:
                switch (clickTimes)
                {
                    case EnumList.ClickTimes.zero:
                        clickTimes = EnumList.ClickTimes.once;
                        AttachPoint ap = Attach(new EdPoint(hit.point.x, hit.point.z), axisValue, pointValue, fstHitPoint);
                        if (ap == null)
                        {
                            fstHitPoint = new EdPoint(hit.point.x, hit.point.z);
                        }
                        else
                        {
                            fstHitPoint = new EdPoint(ap.p);
                        }
                        break;
                    case EnumList.ClickTimes.once:
                        if (fstHitPoint != null&&secHitPoint != null&&!fstHitPoint.Equals(secHitPoint))//记录第二个点并画出边缘，记忆起来，作为一下边缘的起始点
                        {
                            EdPoint lastPoint = secHitPoint;

                            List<AnalyticGeometry2D.Edge> edges = new List<AnalyticGeometry2D.Edge>();
                            edges.Add(new EdEdge(fstHitPoint, lastPoint, Enums.EdgeType.normal));

                            if (AddEdges(edges)) ReBuildPolyTree();
                            ReEntity();
                            fstHitPoint = lastPoint;
                        }
                        break;
                    default:
                        break;
                }
                break;
            // Rectangle: the first click fixes one corner and starts the preview. The second
            // click, if RectLegal accepts the pair, adds the four sides as a closed loop and goes
            // back to zero clicks, so the next click starts a new rectangle with the tool still
            // on.
            case DrawType.Rect:
                switch (clickTimes)
                {
                    case EnumList.ClickTimes.zero:
                        clickTimes = EnumList.ClickTimes.once;
                        AttachPoint ap=Attach(new EdPoint(hit.point.x, hit.point.z), axisValue, pointValue);
                        if (ap == null) fstHitPoint = new EdPoint(hit.point.x, hit.point.z);
                        else fstHitPoint = new EdPoint(ap.p);
                        Alchemy.UFrame.OnPostREvt += DrawGLQuads;
                        break;
                    case EnumList.ClickTimes.once:
                        if (fstHitPoint!=null && secHitPoint!=null && fstHitPoint.RectLegal(secHitPoint))
                        {
                            clickTimes = EnumList.ClickTimes.zero;
                            EdPoint ep1 = new EdPoint(fstHitPoint.x, fstHitPoint.y);
                            EdPoint ep2 = new EdPoint(secHitPoint.x, fstHitPoint.y);
                            EdPoint ep3 = new EdPoint(secHitPoint.x, secHitPoint.y);
                            EdPoint ep4 = new EdPoint(fstHitPoint.x, secHitPoint.y);

                            // Repeating ep1 at the end closes the loop, so AddInsidePoly makes
                            // four edges from these five points.
                            List<EdPoint> tempList = new List<EdPoint>() { ep1, ep2, ep3, ep4, ep1 };

                            this.AddInsidePoly(tempList);

                            Alchemy.UFrame.OnPostREvt -= DrawGLQuads;
                            fstHitPoint = null;
                            secHitPoint = null;

                        }

                        break;
                    default:
                        break;
                }
                break;

        }


    }


    /// <summary>
    /// The base region creates its points through this, so every point in the graph is an EdPoint.
    /// </summary>
    protected override AnalyticGeometry2D.Point NewPoint(AnalyticGeometry2D.Point p)
    {
        return new EdPoint(p.x, p.y);
    }

    /// <summary>
    /// The cast throws InvalidCastException for a point that is not an EdPoint.
    /// </summary>
    protected override void AddPoint(AnalyticGeometry2D.Point p)
    {
        base.AddPoint((EdPoint)p);
    }

    public void ReBuildPolyTree()
    {
        polyTreeRoot.ReLoadAllPoly(this);
    }

    /// <summary>
    /// Turns a closed point list into n - 1 edges between consecutive points. The tree is rebuilt
    /// only when AddEdges returns true, but the objects are redrawn either way.
    /// </summary>
    public void AddInsidePoly(List<EdPoint> _poly)
    {
        List<AnalyticGeometry2D.Edge> insideTargetEdges = new List<AnalyticGeometry2D.Edge>(4);

        for (int i = 0; i < _poly.Count - 1; i++)
        {
            insideTargetEdges.Add(new EdEdge(_poly[i], _poly[i + 1], Enums.EdgeType.normal));
        }

        if (AddEdges(insideTargetEdges))
            ReBuildPolyTree();
        
        ReEntity();
    }

    /// <summary>
    /// Full recompute after the edges change wholesale: hash tables, then regions from the edges,
    /// then the tree, then the objects, each step working from the previous one's result.
    /// </summary>
    public void ReCalcRegion()
    {
        this.RefreshHashTable();
        this.CalcWithEdges();
        this.ReBuildPolyTree();
        ReEntity();
    }

    /// <summary>
    /// Edges are drawn first, then planes.
    /// </summary>
    public void ReEntity()
    {
        RefreshAllEdgesObjs();
        RefreshAllPlaneObjs();
    }



    /// <summary>
    /// Follows the same collect, draw, destroy pattern as the planes, with one object per entry in
    /// allEdges.
    /// </summary>
    void RefreshAllEdgesObjs()
    {
        CommonUtils.OnInputAllDestroy();
        //要删除的对象
        foreach (var obj in lineObjs)
        {
            linesToDel.Add(obj);
        }


        //画线
        foreach (var kv in allEdges)
        {
            DrawEdge((EdEdge)kv.Value);
        }


        //3、移除之前的对象
        for (int i = 0; i < linesToDel.Count; i++)
        {
            GameObject.Destroy(linesToDel[i]);
            lineObjs.Remove(linesToDel[i]);
        }
        linesToDel.Clear();
    }


    /// <summary>
    /// Called when the base region adds part of an edge. The new part keeps sampleEdge's type, so a
    /// boda or yao line split at a crossing keeps its type; without a sample it is normal.
    /// </summary>
    protected override void AddEdge(AnalyticGeometry2D.Point p1, AnalyticGeometry2D.Point p2, AnalyticGeometry2D.Edge sampleEdge)
    {
        EdEdge edge;
        if (sampleEdge == null)
        {
            edge = new EdEdge(p1, p2, Enums.EdgeType.normal);
        }
        else
        {
            edge = new EdEdge(p1, p2, ((EdEdge)sampleEdge).type);
        }
        AddNonCrossEdge(edge);

    }

    #region 取消绘制,清楚绘图
    /// <summary>
    /// Resets every static drawing field, which ends drawing for whichever region is open; Done, a
    /// right click and Space all come through here.
    /// </summary>
    void CancelDraw()
    {
        Debug.Log("结束绘制");
        drawType = DrawType.None;
        clickTimes = EnumList.ClickTimes.zero;
        fstHitPoint = null;
        secHitPoint = null;
        attachPoint = null;
        MouseController.SetMouseCursor(null, EnumList.MouseStyle.None);
        MouseController.FinishOperate();
        Alchemy.UFrame.OnPostREvt -= DrawGLQuads;
        Alchemy.UFrame.OnPostREvt -= DrawGLLine;
    }

    /// <summary>
    /// Also drops the MatData.yzInfo entry under each plane's name, so pieces rebuilt later under
    /// reused names do not pick up old materials.
    /// </summary>
    void ClearEdgesAndPlans()
    {

        foreach (GameObject obj in lineObjs)
        {
            GameObject.Destroy(obj);
        }
        foreach (GameObject obj in planeObjs)
        {
            if (MatData.yzInfo.ContainsKey(obj.name)) MatData.yzInfo.Remove(obj.name);
            GameObject.Destroy(obj);
        }
        lineObjs.Clear();
        planeObjs.Clear();
        CommonUtils.OnInputAllDestroy();
    }

    #endregion


    /// <summary>
    /// Extrudes the polygon, with its holes, to the given thickness and attaches it much as AddObj
    /// does, but on the surface's original layer and with local y set to 0. An existing object with
    /// the same generated name is destroyed and replaced.
    /// </summary>
    public GameObject CreatExtrude(List<AnalyticGeometry2D.Point> outPoly, List<List<AnalyticGeometry2D.Point>> holes, float _thicknes, Material mat = null, string name = "t_mesh")
    {
        GameObject go = MeshGenerator.T_Extrude(outPoly, holes, _thicknes, mat, "Extrude_" + name);
        go.layer = this.oLayer;
        go.transform.parent = parent;

        //force position y == 0
        go.transform.localPosition = new Vector3(go.transform.localPosition.x, 0, go.transform.localPosition.z);

        if (createdObjs.ContainsKey(go.name))
        {
            GameObject.Destroy(createdObjs[go.name]);
            createdObjs[go.name] = go;
        }
        else
        {
            createdObjs.Add(go.name, go);
        }
        return go;
    }

    /// <summary>
    /// Each edge is saved as two consecutive points, p1 then p2, both with the edge's type.
    /// </summary>
    public static Dictionary<string, List<PointInfo>> GetSaveData()
    {
        // Keyed by the allEdRegions key, the surface object's name. The points are in the region's
        // flattened 2D frame, as the edges hold them.
        Dictionary<string, List<PointInfo>> infos = new Dictionary<string, List<PointInfo>>();

        foreach (var editeregion in EditRegion.allEdRegions)
        {
            List<PointInfo> points = new List<PointInfo>();
            foreach (var edge in editeregion.Value.allEdges)
            {
                EdEdge _currentEdge = edge.Value as EdEdge;

                points.Add(new EdgePointInfo(edge.Value.p1, _currentEdge.type));
                points.Add(new EdgePointInfo(edge.Value.p2, _currentEdge.type));
            }
            infos.Add(editeregion.Key, points);
        }
        return infos;

    }

    //故意写成可以独立调用的方式
    public static void Restore(Dictionary<string, List<AnalyticGeometry2D.Point>> infos, Dictionary<string, List<Enums.EdgeType>> types)
    {
        // Each entry rebuilds the region of the object found under its name; a name with no
        // object, or an object without PolygonInfo, is skipped.
        foreach (var kv in infos)
        {
            //查找当前kv.key
            List<Transform> trans = new List<Transform>();
            ShareFunction.FindChild(HouseMng.Root(), new HashSet<string>() { kv.Key }, ref trans);
            if (trans.Count == 0) continue;

            // withOutline false skips the outline here. The saved list already contains those edges,
            // since GetSaveData wrote every edge.
            EditRegion er = EditRegion.Create(trans[0].gameObject,false);

            // Points are read in pairs: pair j is points 2j and 2j+1, typed by types[key][2j], and
            // with an odd count the last point has no partner and is dropped. After the edges are
            // added, the region is recomputed and Done places it back on the surface, inactive.
            if(er == null) continue;



            er.Initial();
            List<AnalyticGeometry2D.Edge> segsTemp = new List<AnalyticGeometry2D.Edge>();
            for (int j = 0, jMax = kv.Value.Count / 2; j < jMax; j++)
            {
                segsTemp.Add(new EdEdge(kv.Value[j * 2], kv.Value[j * 2 + 1], types[kv.Key][j * 2]));
            }
            er.AddEdges(segsTemp);
            er.ReCalcRegion();
            er.Done();
        }
    }

    //清除所有顶点和边信息
    public void Clear()
    {
        // Resets the region to its bare outline. The graph, the tree, the attached objects and the
        // drawn objects are removed, then InitialRegion re-adds the outline edges from the
        // still-closed outPoly and ReEntity draws the single full piece.
        Debug.Log("SSS");
        base.Clear();
        this.polyTreeRoot.Clear();
        foreach (var c in createdObjs)
        {
            GameObject.Destroy(c.Value);
        }
        createdObjs.Clear();

        ClearEdgesAndPlans();

        this.InitialRegion(this.outPoly);
        this.ReEntity();
    }

    //删除该编辑器
    private void Delete()
    {
        // SetActive(false) runs Done only if the region is active, detaching its handlers first;
        // destroying parent then removes any objects still under it.
        SetActive(false);
        base.Clear();
        ClearEdgesAndPlans();
        
        this.polyTreeRoot.Clear();
        
        foreach (var c in createdObjs)
        {
            GameObject.Destroy(c.Value);
        }
        createdObjs.Clear();

        if(parent != null) GameObject.Destroy(parent.gameObject);
    }

    /// <summary>
    /// The registry is cleared after the loop, because removing entries inside the foreach would
    /// break its enumeration. Unused assets are then unloaded and a garbage collection is forced.
    /// </summary>
    public static void DeleteAll()
    {
        foreach (var er in allEdRegions)
        {
            er.Value.Delete();
        }

        allEdRegions.Clear();
        
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }


    /// <summary>
    /// Subscribed in SetActive and removed in Done; with an empty body, editor input messages are
    /// ignored.
    /// </summary>
    private static void OnInputMsg(MessageDef.OnEditorInput arg)
    {
    }
    #endregion


    /// <summary>
    /// Two regions are equal when they share active state, surface object and key.
    /// </summary>
    public override bool Equals(object obj)
    {
        return obj is EditRegion region &&
               Active == region.Active &&
               EqualityComparer<GameObject>.Default.Equals(keyObj, region.keyObj) &&
               key == region.key;
    }

    /// <summary>
    /// Combines the same three fields that Equals compares, so equal regions give equal hashes.
    /// </summary>
    public override int GetHashCode()
    {
        int hashCode = -755378844;
        hashCode = hashCode * -1521134295 + Active.GetHashCode();
        hashCode = hashCode * -1521134295 + EqualityComparer<GameObject>.Default.GetHashCode(keyObj);
        hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(key);
        return hashCode;
    }
}

/// <summary>A saved point of an edit region's edge, with the edge's type.</summary>
public class EdgePointInfo : PointInfo
{
    /// <summary>
    /// The enum is stored by name, so EdgeType.bodaLine is saved as "bodaLine".
    /// </summary>
    public string type;

    public EdgePointInfo(AnalyticGeometry2D.Point p, Enums.EdgeType type) : base(p)
    {
        this.type = type.ToString();
    }
}
