/*
 * Runs an interactive wall-drawing mode on a Unity floor plane, built on a region base class that
 * keeps points, edges, regions and outline regions. SetActive subscribes methods of the shared
 * `unique` instance to per-frame, mouse-move, keypad and GL draw events, and unsubscribes them on
 * exit. Each frame a floor raycast is snapped by Attach into secHitPoint; a left click fixes the
 * first point or adds a wall from fstHitPoint to secHitPoint, and a typed length adds a wall along
 * the last mouse direction. Edge and point events create or destroy scene objects, then CalcHouse
 * groups rooms under outlines and rebuilds the dimension-line vertices that the GL methods draw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Alchemy.WallLine2D;
using AnalyticGeometry2D;
using UnityEngine;
using UnityEngine.EventSystems;

public class DrawHouseUnit : RegionAlgorism.Region
{
    /// <summary>
    /// Wall-length input field shared across activations; SetActive creates it only when null, and
    /// CancelDraw destroys it and sets it back to null.
    /// </summary>
    public static GameObject inputRect = null;

    /// <summary>
    /// SetActive acts only on a real change of this flag, so calling it twice with the same value
    /// cannot subscribe the handlers twice.
    /// </summary>
    public static bool Active { get; private set; } = false;

    /// <summary>
    /// Single instance whose methods are hooked to the static events; CheckIndex and CheckRoomPoly
    /// also read their data from it rather than from `this`.
    /// </summary>
    public static DrawHouseUnit unique = new DrawHouseUnit();

    /// <summary>
    /// DrawInput component of inputRect: UpdataInputUI writes the measured length into it and
    /// OnInput parses it back.
    /// </summary>
    public static DrawInput input = null;


    /// <summary>
    /// None makes Update return at once; Free enables click drawing; Rect only lets EveryFrame
    /// track the cursor, since the click handler acts on Free alone.
    /// </summary>
    public Enums.DrawType drawType = Enums.DrawType.None;

    /// <summary>
    /// Vertex pairs for GL.LINES, built once in the constructor and drawn by DrawGrid.
    /// </summary>
    private Vector3[] gridPoint;
    /// <summary>
    /// Vertex pairs rebuilt by CalcHouse; Clear sets it to null so DrawSizeLine draws nothing.
    /// </summary>
    private Vector3[] sizeLinePoint;

    /// <summary>
    /// Key is the offset wall loop of one outline region, value the offset loops of the rooms
    /// placed under it; enumeration order supplies the x index used by CheckIndex and
    /// CheckRoomPoly.
    /// </summary>
    public readonly Dictionary<List<DHEdge>, List<List<DHEdge>>> houseData = new Dictionary<List<DHEdge>, List<List<DHEdge>>>();

    /// <summary>
    /// Start of the wall being drawn; null while no wall is in progress.
    /// </summary>
    private DHPoint fstHitPoint = null;
    /// <summary>
    /// Live, snapped cursor point, rewritten every frame by EveryFrame.
    /// </summary>
    private DHPoint secHitPoint = null;
    /// <summary>
    /// Snap result of the latest frame; DrawHight draws its guide lines from it.
    /// </summary>
    public ClassDef.AttachPoint attachPoint = null;


    /// <summary>
    /// Size-line vertices of the preview wall, filled by DrawGLLine; UpdataInputUI places the input
    /// field at sl[6], so at least seven entries are needed.
    /// </summary>
    private Vector3[] sl;

    /// <summary>
    /// Set on any mouse move; OnInput takes a new direction only when it is true, so repeated Enter
    /// presses without moving keep drawing in the same direction.
    /// </summary>
    private bool mouseMoved = false;
    private Vector2 inputDirection = Vector2.zero;


    /// <summary>
    /// Tolerance passed to Attach for the axis snap.
    /// </summary>
    public static readonly float axiskValue = 0.1f;
    /// <summary>
    /// Tolerance for the point snap: 0.1 × √2 ≈ 0.1414, the diagonal of a square with side
    /// axiskValue.
    /// </summary>
    public static readonly float pointValue = axiskValue * 1.4142135f;

    //画墙鼠标靠在起始点时击打击次数
    private static EnumList.ClickTimes clickTimes = EnumList.ClickTimes.zero;
    /// <summary>
    /// Far-off position where the input field is parked while no preview wall exists.
    /// </summary>
    private static Vector3 min = new Vector3(-99999, -99999, -99999);



    #region 构造函数
    /// <summary>
    /// Maps each plan point to its marker object, so DelPointHdl can destroy the right one.
    /// </summary>
    Dictionary<DHPoint, GameObject> points = new Dictionary<DHPoint, GameObject>();
    private Dictionary<AnalyticGeometry2D.Edge, GameObject> walls = new Dictionary<AnalyticGeometry2D.Edge, GameObject>();
    /// <summary>
    /// Builds the background grid once and binds the base-class add/delete events to handlers that
    /// keep scene objects in step with the geometry.
    /// </summary>
    public DrawHouseUnit()
    {
        DHConfig.Initial();

        List<Vector3> temp = new List<Vector3>();
        const int length = 60;
        // Grid half-extent 60 at spacing 0.5 gives 60*2/0.5 = 240 steps, so 241 positions from -60
        // to +60 inclusive; the double "* 2" encodes exactly that.
        const int lineCount = length * 2 * 2 + 1;
        // Each iteration adds two segments: one along z at x, and one along x at z = x.
        for (int i = 0; i < lineCount; i++)
        {
            const float space = 0.5f;
            // Example: i = 0 gives x = -60, i = 120 gives x = 0, and i = 240 gives x = 60.
            float x = i * space - length;
            temp.Add(new Vector3(x, -0.1f, length));
            temp.Add(new Vector3(x, -0.1f, -length));
            temp.Add(new Vector3(length, -0.1f, x));
            temp.Add(new Vector3(-length, -0.1f, x));
        }
        gridPoint = temp.ToArray();

        // These bindings make every geometry change in the base class create or remove the
        // matching GameObjects.
        AddPointEvt = AddPointHdl;
        DelPointEvt = DelPointHdl;
        AddEdgeEvt = AddEdgeHdl;
        DelEdgeEvt = DelEdgeHdl;
    }
    #endregion

    #region 生命周期函数
    /// <summary>
    /// Turns drawing mode on or off; only the false-to-true and true-to-false transitions do
    /// anything.
    /// </summary>
    public static void SetActive(bool b)
    {
        if (!Active && b){
            Active = b;
            unique.drawType = Enums.DrawType.Free;

            HouseMng.SetRoomUIActive(true);

            MouseController.SetMouseCursor(CoordinateTrans.cursor[1], EnumList.MouseStyle.Draw);

            //墙长数字输入框
            if (inputRect == null)
                inputRect = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("WallLine2D/InputField"));
            // Reparented and rescaled on every activation, including when an existing field is
            // reused.
            inputRect.transform.SetParent(CommonUtils.SetCanvas());
            inputRect.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
            inputRect.name = "input_rect";
            input = inputRect.GetComponent<DrawInput>();
            // The 3D house is hidden while the plan is being drawn.
            HouseMng.GetHouse3D().gameObject.SetActive(false);

            // Activation always starts with no first point chosen.
            clickTimes = EnumList.ClickTimes.zero;

            SystemEvt.updateEvt += unique.Update;
            // Assigned with = rather than +=, so it replaces any earlier highlight handler;
            // deactivation sets it back to null.
            Alchemy.UFrame.AttachHltEvt = unique.DrawHight;
            Alchemy.UFrame.DrawHouseLineEvt += unique.DrawGLLine;

            // Both mouse-move handlers are added here and must be removed in the same pairs below,
            // or they would fire after exit.
            SystemEvt.OnMouseMove += unique.UpdataInputUI;
            SystemEvt.OnMouseMove += unique.CheckMoseMove;
            // Enter and Space both commit a typed length.
            SystemEvt.KeypadEnterDown += unique.OnInput;
            SystemEvt.KeypadSpaceDown += unique.OnInput;
        }
        else if (Active && !b){
            Active = b;

            unique.drawType = Enums.DrawType.None;

            SystemEvt.updateEvt -= unique.Update;
            Alchemy.UFrame.AttachHltEvt = null;
            Alchemy.UFrame.DrawHouseLineEvt -= unique.DrawGLLine;

            SystemEvt.OnMouseMove -= unique.UpdataInputUI;
            SystemEvt.OnMouseMove -= unique.CheckMoseMove;
            SystemEvt.KeypadEnterDown -= unique.OnInput;
            SystemEvt.KeypadSpaceDown -= unique.OnInput;

            // Runs after drawType was set to None above and overrides it: Edit in the 2D view,
            // None otherwise.
            unique.CancelDraw();
        }
    }
    #endregion

    #region 交互逻辑
    /// <summary>
    /// Ends the current wall chain and destroys the input field, so the next activation
    /// instantiates a fresh one.
    /// </summary>
    private void CancelDraw()
    {
        drawType = EnumList.mType == EnumList.ViewType.TwoD ? Enums.DrawType.Edit : Enums.DrawType.None;
        clickTimes = EnumList.ClickTimes.zero;
        fstHitPoint = null;
        secHitPoint = null;
        attachPoint = null;

        // Uses Unity's object truth test, so an already destroyed field also counts as absent.
        if (inputRect){
            UnityEngine.Object.Destroy(inputRect);
            inputRect = null;
        }

        MouseController.SetMouseCursor(null, EnumList.MouseStyle.None);
        MouseController.FinishOperate();
    }
    #endregion

    #region 输入处理
    /// <summary>
    /// Per-frame entry point; clicks over UI elements are ignored so they do not place walls.
    /// </summary>
    private void Update()
    {
        if (drawType == Enums.DrawType.None) return;

        if (Input.GetMouseButtonDown(0) && !EventSystem.current.IsPointerOverGameObject())
        {
            _LeftMouseButtonDown();
        }
        if (Input.GetMouseButtonUp(1) && !EventSystem.current.IsPointerOverGameObject())
        {
            _RightMouseButtonUp();
        }
        // Runs after the click handlers, so a click uses the secHitPoint computed in the previous
        // frame.
        EveryFrame();
    }
    /// <summary>
    /// 左键按下
    /// </summary>
    private void _LeftMouseButtonDown()
    {
        RaycastHit hitInfo;
        // Only hits on the floor layer count; a click that misses the floor does nothing.
        if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hitInfo, float.PositiveInfinity, 1 << LyMgr.L_FloorLayer))
        {
            switch (drawType)
            {
                case Enums.DrawType.Free:
                    {
                        switch (clickTimes)
                        {
                            // First click only fixes the snapped start point; no wall exists yet.
                            case EnumList.ClickTimes.zero:
                                clickTimes = EnumList.ClickTimes.once;
                                // The local name shadows the attachPoint field; fstHitPoint, null
                                // after CancelDraw or a right-click reset, is passed as the
                                // reference point.
                                var attachPoint = Attach(new DHPoint(hitInfo.point.x, hitInfo.point.z), axiskValue, pointValue, this.fstHitPoint);
                                if (attachPoint == null)
                                    this.fstHitPoint = new DHPoint(hitInfo.point.x, hitInfo.point.z);
                                else
                                    this.fstHitPoint = new DHPoint(attachPoint.p);
                                break;
                            case EnumList.ClickTimes.once:
                                // A wall is added only when both ends exist and are different
                                // objects; a click before the first frame update has set
                                // secHitPoint does nothing.
                                if (this.fstHitPoint != null && this.secHitPoint != null && this.fstHitPoint != this.secHitPoint)
                                {
                                    List<AnalyticGeometry2D.Edge> edges = new List<AnalyticGeometry2D.Edge>();
                                    edges.Add(new DHEdge(this.fstHitPoint, this.secHitPoint, DHConfig.wallWidth, this));
                                    AddEdges(edges);

                                    // Rebuilds rooms, house data and dimension lines right after
                                    // the new edge is added.
                                    CalcHouse();

                                    // The end becomes the next start and clickTimes stays once, so
                                    // consecutive clicks draw a connected polyline.
                                    this.fstHitPoint = secHitPoint;
                                }
                                break;
                            default: break;
                        }
                    }
                    break;
                default: break;
            }
        }
    }
    /// <summary>
    /// 右键抬起
    /// </summary>
    private void _RightMouseButtonUp()
    {
        // The first right click abandons the current chain but stays in drawing mode; a right
        // click with no chain leaves the mode.
        if (clickTimes == EnumList.ClickTimes.once)
        {
            clickTimes = EnumList.ClickTimes.zero;
            this.fstHitPoint = null;
            this.secHitPoint = null;
            this.attachPoint = null;
        }
        else
            SetActive(false);
    }
    private void EveryFrame()
    {
        // F3 toggles the base-class axisAttach flag each time it is pressed.
        if (Input.GetKeyDown(KeyCode.F3))
            axisAttach = !axisAttach;

        if (drawType == Enums.DrawType.Free || drawType == Enums.DrawType.Rect)
        {
            RaycastHit hitInfo;
            if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hitInfo, float.PositiveInfinity, 1 << LayerMask.NameToLayer("FloorLayer")))
            {
                // Snaps the cursor relative to the current start point and keeps the result in the
                // field so DrawHight can show it.
                attachPoint = Attach(new DHPoint(hitInfo.point.x, hitInfo.point.z), axiskValue, pointValue, this.fstHitPoint);
                if (attachPoint == null)
                    this.secHitPoint = (new DHPoint(hitInfo.point.x, hitInfo.point.z));
                else
                    this.secHitPoint = new DHPoint(attachPoint.p);
            }
        }
    }
    #endregion

    /// <summary>
    /// Resets the base geometry and removes all drawn objects.
    /// </summary>
    public override void Clear()
    {
        base.Clear();
        sizeLinePoint = null;

        // Point and wall objects are parented to the draft, so destroying it removes them; the
        // dictionaries are emptied afterwards.
        if (HouseMng.GetDraft2D())  UnityEngine.Object.Destroy(HouseMng.GetDraft2D().gameObject);
        if (HouseMng.GetHouse3D()) UnityEngine.Object.Destroy(HouseMng.GetHouse3D().gameObject);

        points.Clear();
        walls.Clear();
        houseData.Clear();
    }

    /// <summary>
    /// Ignores sampleEdge and always builds a DHEdge with the configured wall width; with `as`, a
    /// point that is not a DHPoint arrives as null.
    /// </summary>
    protected override void AddEdge(AnalyticGeometry2D.Point p1, AnalyticGeometry2D.Point p2, AnalyticGeometry2D.Edge sampleEdge)
    {
        AddNonCrossEdge(new DHEdge(p1 as DHPoint, p2 as DHPoint, DHConfig.wallWidth, this));
    }
    #region 刷新数据

    /// <summary>
    /// Rebuilding each dictionary from its own pairs re-hashes every key, so lookups work for keys
    /// whose hash changed after insertion; sortedVectors is then refilled from all edges.
    /// </summary>
    public override void RefreshHashTable()
    {
        allPoints = new Dictionary<AnalyticGeometry2D.Point, AnalyticGeometry2D.Point>(allPoints.ToArray());
        allEdges = new Dictionary<AnalyticGeometry2D.Edge, AnalyticGeometry2D.Edge>(allEdges.ToArray());
        walls = new Dictionary<AnalyticGeometry2D.Edge, GameObject>(walls.ToArray());
        points = new Dictionary<DHPoint, GameObject>(points.ToArray());
        sortedVectors.Clear();
        foreach (var edge in allEdges)
        {
            AddVector(edge.Value);
        }
    }

    /// <summary>
    /// Deletes one wall, removes endpoints no edge links any more, recolours the rest, then
    /// recomputes regions and house data.
    /// </summary>
    public void DelWall(DHEdge e)
    {
        DelEdge(e);

        // linkedEdges is read after DelEdge, so a count of zero means the point is now isolated.
        if (((DHPoint)e.p1).linkedEdges.Count == 0)
            DelPoint(e.p1);
        else
            ((DHPoint)e.p1).pInfo.CheckColor();


        if (((DHPoint)e.p2).linkedEdges.Count == 0)
            DelPoint(e.p2);
        else
            ((DHPoint)e.p2).pInfo.CheckColor();


        // Regions must be recomputed first, because CalcHouse reads regions and outlineRegions.
        ReCalcRegion();
        CalcHouse();
    }

    public void ReCalcRegion()
    {
        CalcWeges();
        //房间的WL类型判定
        CalcRegion();
    }

    /// <summary>
    /// Rebuilds houseData from the current regions, refreshes the houses, then computes the
    /// dimension-line vertices for every outline.
    /// </summary>
    public void CalcHouse()
    {
        //分配墙位置
        houseData.Clear();

        // One key per outline region, built from its offset wall loop.
        for (int i = 0; i < outlineRegions.Count; i++)
        {
            houseData.Add(Polygon.T_WallOffset(outlineRegions[i], allEdges), new List<List<DHEdge>>());
        }

        // With a single outline every room goes under it without a containment test.
        if (houseData.Count == 1)
        {
            Dictionary<List<DHEdge>, List<List<DHEdge>>>.Enumerator eDic = houseData.GetEnumerator();
            eDic.MoveNext();

            for (int i = 0; i < regions.Count; i++)
            {
                eDic.Current.Value.Add(Polygon.T_WallOffset(regions[i], allEdges));
            }
        }
        else
        {
            // With several outlines a room is added under each outline whose polygon contains it,
            // so it can land under more than one outline or none.
            for (int i = 0; i < regions.Count; i++)
            {
                List<DHEdge> i_t = Polygon.T_WallOffset(regions[i], allEdges);

                Dictionary<List<DHEdge>, List<List<DHEdge>>>.Enumerator eDic = houseData.GetEnumerator();
                while (eDic.MoveNext())
                {
                    if (Polygon.Contains(eDic.Current.Key, i_t)) eDic.Current.Value.Add(i_t);
                }
            }
        }


        // Called only after houseData is complete.
        HouseMng.RefreshHouses();


        #region 尺寸线数据
        // Local list that shadows the field; the field is replaced only at the end.
        List<Vector3> sizeLinePoint = new List<Vector3>();
        for (int i = 0; i < outlineRegions.Count; i++)
        {
            List<AnalyticGeometry2D.Edge> edges = new List<AnalyticGeometry2D.Edge>();
            //找到Ymax、Ymin、XMax、XMin
            float xMax = outlineRegions[i][0].x, xMin = outlineRegions[i][0].x, yMax = outlineRegions[i][0].y, yMin = outlineRegions[i][0].y;
            // Collects the bounding box and the closing edges; (j + 1) % Count wraps the last
            // vertex to the first, e.g. with 4 vertices j = 3 pairs with 0.
            for (int j = 0; j < outlineRegions[i].Count; j++)
            {
                xMax = Mathf.Max(xMax, outlineRegions[i][j].x);
                xMin = Mathf.Min(xMin, outlineRegions[i][j].x);
                yMax = Mathf.Max(yMax, outlineRegions[i][j].y);
                yMin = Mathf.Min(yMin, outlineRegions[i][j].y);
                edges.Add(new AnalyticGeometry2D.Edge(outlineRegions[i][j], outlineRegions[i][(j + 1) % outlineRegions[i].Count]));
            }
            // Example: xMax 5 with slOffset 1.7 puts the right overall dimension line at x = 6.7.
            float xMax_t = xMax + DHConfig.slOffset, xMin_t = xMin - DHConfig.slOffset;
            float yMax_t = yMax + DHConfig.slOffset, yMin_t = yMin - DHConfig.slOffset;
            //给出尺寸线数据
            //外部尺寸线，长度等于边的长度+偏移量,边界线偏移量
            //x轴负半轴线
            Vector3 xOutMinP1 = new Vector3(xMin_t, -0.1f, yMin), xOutMinP2 = new Vector3(xMin_t, -0.1f, yMax);
            // Each dimension line is six vertices, three GL line pairs: the main segment plus a
            // tick of half-length slct1 across each end.
            sizeLinePoint.Add(xOutMinP1);
            sizeLinePoint.Add(xOutMinP2);
            sizeLinePoint.Add(new Vector3(xMin_t - DHConfig.slct1, -0.1f, yMin));
            sizeLinePoint.Add(new Vector3(xMin_t + DHConfig.slct1, -0.1f, yMin));
            sizeLinePoint.Add(new Vector3(xMin_t - DHConfig.slct1, -0.1f, yMax));
            sizeLinePoint.Add(new Vector3(xMin_t + DHConfig.slct1, -0.1f, yMax));
            // A UI label is created for each main segment from the same two endpoints.
            HouseMng.CreateSizeLineUI(xOutMinP1, xOutMinP2);
            //x轴正半轴线
            Vector3 xOutMaxP1 = new Vector3(xMax_t, -0.1f, yMin), xOutMaxP2 = new Vector3(xMax_t, -0.1f, yMax);
            sizeLinePoint.Add(xOutMaxP1);
            sizeLinePoint.Add(xOutMaxP2);
            sizeLinePoint.Add(new Vector3(xMax_t - DHConfig.slct1, -0.1f, yMin));
            sizeLinePoint.Add(new Vector3(xMax_t + DHConfig.slct1, -0.1f, yMin));
            sizeLinePoint.Add(new Vector3(xMax_t - DHConfig.slct1, -0.1f, yMax));
            sizeLinePoint.Add(new Vector3(xMax_t + DHConfig.slct1, -0.1f, yMax));
            HouseMng.CreateSizeLineUI(xOutMaxP1, xOutMaxP2);






            //y轴负半轴线
            Vector3 yOutMinP1 = new Vector3(xMax, -0.1f, yMin_t), yOutMinP2 = new Vector3(xMin, -0.1f, yMin_t);
            // Horizontal dimension lines run from xMax to xMin at the offset y.
            sizeLinePoint.Add(yOutMinP1);
            sizeLinePoint.Add(yOutMinP2);
            sizeLinePoint.Add(new Vector3(xMax, -0.1f, yMin_t - DHConfig.slct1));
            sizeLinePoint.Add(new Vector3(xMax, -0.1f, yMin_t + DHConfig.slct1));
            sizeLinePoint.Add(new Vector3(xMin, -0.1f, yMin_t - DHConfig.slct1));
            sizeLinePoint.Add(new Vector3(xMin, -0.1f, yMin_t + DHConfig.slct1));
            HouseMng.CreateSizeLineUI(yOutMinP1, yOutMinP2);
            //y轴正半轴线
            Vector3 yOutMaxP1 = new Vector3(xMax, -0.1f, yMax_t), yOutMaxP2 = new Vector3(xMin, -0.1f, yMax_t);
            sizeLinePoint.Add(yOutMaxP1);
            sizeLinePoint.Add(yOutMaxP2);
            sizeLinePoint.Add(new Vector3(xMax, -0.1f, yMax_t - DHConfig.slct1));
            sizeLinePoint.Add(new Vector3(xMax, -0.1f, yMax_t + DHConfig.slct1));
            sizeLinePoint.Add(new Vector3(xMin, -0.1f, yMax_t - DHConfig.slct1));
            sizeLinePoint.Add(new Vector3(xMin, -0.1f, yMax_t + DHConfig.slct1));
            HouseMng.CreateSizeLineUI(yOutMaxP1, yOutMaxP2);




            //遍历边来给出内部四角
            for (int j = 0; j < edges.Count; j++)
            {
                //如果x值相同，肯定是竖着的墙
                if (edges[j].p1.x == edges[j].p2.x)
                {
                    // Exact float comparisons mean edges that are neither vertical nor horizontal
                    // get no inner dimension; a downward edge is measured near the right outer
                    // line, an upward one near the left.
                    if (edges[j].p1.y > edges[j].p2.y)
                    {
                        // Ends are trimmed by half the wall width, e.g. p1.y 4, p2.y 0 and width
                        // 0.2 give a line from 3.9 to 0.1.
                        Vector3 innerOutMinP1 = new Vector3(xMax_t - DHConfig.InnerOutsideDis, -0.1f, edges[j].p1.y - DHConfig.wallWidth / 2f);
                        Vector3 innerOutMinP2 = new Vector3(xMax_t - DHConfig.InnerOutsideDis, -0.1f, edges[j].p2.y + DHConfig.wallWidth / 2f);
                        sizeLinePoint.Add(innerOutMinP1); sizeLinePoint.Add(innerOutMinP2);
                        HouseMng.CreateSizeLineUI(innerOutMinP1, innerOutMinP2);
                        sizeLinePoint.Add(new Vector3(xMax_t - DHConfig.InnerOutsideDis - DHConfig.slct2, -0.1f, edges[j].p1.y - DHConfig.wallWidth / 2f));
                        sizeLinePoint.Add(new Vector3(xMax_t - DHConfig.InnerOutsideDis + DHConfig.slct2, -0.1f, edges[j].p1.y - DHConfig.wallWidth / 2f));
                        sizeLinePoint.Add(new Vector3(xMax_t - DHConfig.InnerOutsideDis - DHConfig.slct2, -0.1f, edges[j].p2.y + DHConfig.wallWidth / 2f));
                        sizeLinePoint.Add(new Vector3(xMax_t - DHConfig.InnerOutsideDis + DHConfig.slct2, -0.1f, edges[j].p2.y + DHConfig.wallWidth / 2f));

                    }
                    else
                    {
                        Vector3 innerOutMaxP1 = new Vector3(xMin_t + DHConfig.InnerOutsideDis, -0.1f, edges[j].p1.y + DHConfig.wallWidth / 2f);
                        Vector3 innerOutMaxP2 = new Vector3(xMin_t + DHConfig.InnerOutsideDis, -0.1f, edges[j].p2.y - DHConfig.wallWidth / 2f);
                        sizeLinePoint.Add(innerOutMaxP1); sizeLinePoint.Add(innerOutMaxP2);
                        HouseMng.CreateSizeLineUI(innerOutMaxP1, innerOutMaxP2);
                        sizeLinePoint.Add(new Vector3(xMin_t + DHConfig.InnerOutsideDis - DHConfig.slct2, -0.1f, edges[j].p1.y + DHConfig.wallWidth / 2f));
                        sizeLinePoint.Add(new Vector3(xMin_t + DHConfig.InnerOutsideDis + DHConfig.slct2, -0.1f, edges[j].p1.y + DHConfig.wallWidth / 2f));
                        sizeLinePoint.Add(new Vector3(xMin_t + DHConfig.InnerOutsideDis - DHConfig.slct2, -0.1f, edges[j].p2.y - DHConfig.wallWidth / 2f));
                        sizeLinePoint.Add(new Vector3(xMin_t + DHConfig.InnerOutsideDis + DHConfig.slct2, -0.1f, edges[j].p2.y - DHConfig.wallWidth / 2f));
                    }
                    continue;
                }
                //如果y值相同，肯定是横着的墙
                else if (edges[j].p1.y == edges[j].p2.y)
                {
                    // A right-to-left edge is measured above the bottom outer line, a
                    // left-to-right edge below the top one, with ends trimmed by half the wall
                    // width.
                    if (edges[j].p1.x > edges[j].p2.x)
                    {
                        Vector3 innerOutMinP1 = new Vector3(edges[j].p1.x - DHConfig.wallWidth / 2f, -0.1f, yMin_t + DHConfig.InnerOutsideDis);
                        Vector3 innerOutMinP2 = new Vector3(edges[j].p2.x + DHConfig.wallWidth / 2f, -0.1f, yMin_t + DHConfig.InnerOutsideDis);
                        sizeLinePoint.Add(innerOutMinP1); sizeLinePoint.Add(innerOutMinP2);
                        HouseMng.CreateSizeLineUI(innerOutMinP1, innerOutMinP2);
                        sizeLinePoint.Add(new Vector3(edges[j].p1.x - DHConfig.wallWidth / 2f, -0.1f, yMin_t + DHConfig.InnerOutsideDis - DHConfig.slct2));
                        sizeLinePoint.Add(new Vector3(edges[j].p1.x - DHConfig.wallWidth / 2f, -0.1f, yMin_t + DHConfig.InnerOutsideDis + DHConfig.slct2));
                        sizeLinePoint.Add(new Vector3(edges[j].p2.x + DHConfig.wallWidth / 2f, -0.1f, yMin_t + DHConfig.InnerOutsideDis - DHConfig.slct2));
                        sizeLinePoint.Add(new Vector3(edges[j].p2.x + DHConfig.wallWidth / 2f, -0.1f, yMin_t + DHConfig.InnerOutsideDis + DHConfig.slct2));
                    }
                    else
                    {
                        Vector3 innerOutMaxP1 = new Vector3(edges[j].p1.x + DHConfig.wallWidth / 2f, -0.1f, yMax_t - DHConfig.InnerOutsideDis);
                        Vector3 innerOutMaxP2 = new Vector3(edges[j].p2.x - DHConfig.wallWidth / 2f, -0.1f, yMax_t - DHConfig.InnerOutsideDis);
                        sizeLinePoint.Add(innerOutMaxP1); sizeLinePoint.Add(innerOutMaxP2);
                        HouseMng.CreateSizeLineUI(innerOutMaxP1, innerOutMaxP2);
                        sizeLinePoint.Add(new Vector3(edges[j].p1.x + DHConfig.wallWidth / 2f, -0.1f, yMax_t - DHConfig.InnerOutsideDis - DHConfig.slct2));
                        sizeLinePoint.Add(new Vector3(edges[j].p1.x + DHConfig.wallWidth / 2f, -0.1f, yMax_t - DHConfig.InnerOutsideDis + DHConfig.slct2));
                        sizeLinePoint.Add(new Vector3(edges[j].p2.x - DHConfig.wallWidth / 2f, -0.1f, yMax_t - DHConfig.InnerOutsideDis - DHConfig.slct2));
                        sizeLinePoint.Add(new Vector3(edges[j].p2.x - DHConfig.wallWidth / 2f, -0.1f, yMax_t - DHConfig.InnerOutsideDis + DHConfig.slct2));
                    }
                    continue;
                }
            }
        }

        // Published for DrawSizeLine only after every outline is processed.
        this.sizeLinePoint = sizeLinePoint.ToArray();
        #endregion
    }
    #endregion

    #region 创建物体
    /// <summary>
    /// The base class creates points through this, so the DHPoint casts in the handlers succeed for
    /// its points.
    /// </summary>
    protected override AnalyticGeometry2D.Point NewPoint(AnalyticGeometry2D.Point p)
    {
        return new DHPoint(p.x, p.y);
    }

    protected override void AddPoint(AnalyticGeometry2D.Point p)
    {
        // The cast throws InvalidCastException if a point that is not a DHPoint is passed in.
        base.AddPoint((DHPoint)p);
    }
    #endregion

    #region 添加移除的事件

    void AddPointHdl(AnalyticGeometry2D.Point point)
    {
        CreatePoint(point as DHPoint);
    }
    void DelPointHdl(AnalyticGeometry2D.Point p)
    {
        if (points.ContainsKey(p as DHPoint)){
            UnityEngine.Object.Destroy(points[p as DHPoint]);
            points.Remove(p as DHPoint);
        }
    }

    /// <summary>
    /// Builds the wall object first, then records the edge on both endpoints and recolours their
    /// markers.
    /// </summary>
    void AddEdgeHdl(AnalyticGeometry2D.Edge edge)
    {
        CreateWall(edge as DHEdge);

        (edge.p1 as DHPoint).linkedEdges.Add(edge);
        (edge.p2 as DHPoint).linkedEdges.Add(edge);
        (edge.p1 as DHPoint).pInfo.CheckColor();
        (edge.p2 as DHPoint).pInfo.CheckColor();
    }
    /// <summary>
    /// Unlinks the edge from both endpoints and destroys its wall object if it has one.
    /// </summary>
    void DelEdgeHdl(AnalyticGeometry2D.Edge edge)
    {
        (edge.p1 as DHPoint).linkedEdges.Remove(edge);
        (edge.p2 as DHPoint).linkedEdges.Remove(edge);
        if (walls.ContainsKey(edge))
        {
            UnityEngine.Object.Destroy(walls[edge]);
            walls.Remove(edge);
        }
    }
    #endregion

    /// <summary>
    /// Plan (x, y) maps to world (x, pointHight, y); the name uses the current count, so names can
    /// repeat after deletions.
    /// </summary>
    private void CreatePoint(DHPoint point)
    {
        GameObject p = UnityEngine.Object.Instantiate(Resources.Load("Model/Point1") as GameObject);
        p.name = "Point" + points.Count;
        p.transform.localPosition = new Vector3(point.x, DHConfig.pointHight, point.y);
        p.layer = LyMgr.L_WallLayer;
        p.tag = "WALL";
        p.transform.SetParent(HouseMng.GetDraft2D());
        // Links marker and point both ways, so the point can recolour its marker and the marker
        // knows its point and owner.
        p.AddComponent<PointUnit>().p = point;
        point.pInfo = p.GetComponent<PointUnit>();

        p.GetComponent<PointUnit>().DHUnit = this;

        points.Add(point, p);
    }
    private void CreateWall(DHEdge edge)
    {
        // Takes the first quad footprint of the wall, drops the world y, and extrudes it to
        // wallHeight.
        Vector3[] qPoints = AnalyticGeometry2D.Edge.GetQuad(edge.p1, edge.p2, DHConfig.wallWidth, 0)[0];
        Vector2[] v2 = new Vector2[qPoints.Length];
        for (int i = 0; i < qPoints.Length; i++)
        {
            v2[i] = new Vector2(qPoints[i].x, qPoints[i].z);
        }

        GameObject w = MeshGenerator.O_Extrude(v2, DHConfig.wallHeight, DHConfig.wallMat2D, "Wall" + walls.Count);
        edge.instanceObj = w;
        w.layer = LayerMask.NameToLayer("WallLayer");
        w.tag = "WALL";
        w.transform.SetParent(HouseMng.GetDraft2D());
        // Links wall object and edge both ways, with the region stored as owner.
        w.AddComponent<EdgeUnit>().e = edge;

        w.GetComponent<EdgeUnit>().region = this;

        walls.Add(edge, w);
    }

    /// <summary>
    /// Half of the larger side of the bounding rect, e.g. a 20 × 12 rect gives 10.
    /// </summary>
    public float OrthographicSize()
    {
        var rect = Rect();
        return Math.Max(rect.height, rect.width) / 2f;
    }

    #region GL绘画
    /// <summary>
    /// Returns the index of the first region containing the point's (x, z), or -1 if none does or
    /// regions is null.
    /// </summary>
    public int CheckWhichRoomIn(Vector3 point)
    {
        if (regions == null) return -1;
        for (int i = 0; i < regions.Count; i++)
        {
            if (Polygon.Contains(regions[i], new AnalyticGeometry2D.Point(point.x, point.z))) return i;
        }
        return -1;
    }
    /// <summary>
    /// Returns (outline index, room index) of the first room under a containing outline that holds
    /// the point, or null.
    /// </summary>
    public AnalyticGeometry2D.Point CheckIndex(Vector3 point)
    {
        int x = 0;
        foreach (var item in unique.houseData)
        {
            if (Polygon.Contains(item.Key, point))
            {
                for (int y = 0; y < item.Value.Count; y++)
                {
                    if (Polygon.Contains(item.Value[y], point)) return new AnalyticGeometry2D.Point(x, y);
                }
            }
            x++;
        }

        return null;
    }

    /// <summary>
    /// Same search as CheckIndex, but also returns the room's vertices, taken as p1 of each edge in
    /// loop order.
    /// </summary>
    public List<AnalyticGeometry2D.Point> CheckRoomPoly(Vector3 point, out AnalyticGeometry2D.Point index)
    {
        int x = 0;
        foreach (var item in unique.houseData)
        {
            if (Polygon.Contains(item.Key, point))
            {
                for (int y = 0; y < item.Value.Count; y++)
                {
                    if (Polygon.Contains(item.Value[y], point))
                    {
                        index = new AnalyticGeometry2D.Point(x, y);

                        List<AnalyticGeometry2D.Point> final = new List<AnalyticGeometry2D.Point>(item.Value[y].Count);
                        for (int i = 0; i < item.Value[y].Count; i++)
                        {
                            final.Add(item.Value[y][i].p1);
                        }
                        return final;
                    }
                }
            }
            x++;
        }

        index = null;
        return null;
    }

    /// <summary>
    /// GL callback: draws the preview wall quad and its size line while a segment exists, otherwise
    /// parks the input field off screen.
    /// </summary>
    public void DrawGLLine()
    {
        if (fstHitPoint != null && secHitPoint != null && !fstHitPoint.Equals(secHitPoint))
        {
            Vector3[] quad = AnalyticGeometry2D.Edge.GetQuad(fstHitPoint, secHitPoint, DHConfig.wallWidth, 0)[0];
            // sl is computed here at draw time, so UpdataInputUI uses the value from the last
            // draw.
            sl = DHEdge.GetSizeLine(fstHitPoint, secHitPoint, 0);

            DHConfig.matDrawLine.SetPass(0);

            GL.PushMatrix();
            GL.Begin(GL.QUADS);
            for (int i = 0; i < quad.Length; i++)
            {
                GL.Vertex(quad[i]);
            }
            GL.End();

            DHConfig.sizeLineMat.SetPass(0);
            GL.Begin(GL.LINES);
            for (int i = 0; i < sl.Length - 1; i++)
            {
                GL.Vertex(sl[i]);
            }
            GL.End();
            GL.PopMatrix();
        }
        else
        {
            inputRect.transform.position = min;
        }

    }

    /// <summary>
    /// On mouse move, puts the input field at sl[6] in screen space and shows the preview length.
    /// </summary>
    private void UpdataInputUI()
    {
        if (sl == null)
        {
            inputRect.transform.position = min;
        }
        else
        {
            if (fstHitPoint != null && secHitPoint != null && !fstHitPoint.Equals(secHitPoint))
            {
                inputRect.transform.localPosition = ShareFunction.TurnToUGUI(Camera.main.WorldToScreenPoint(sl[6]));
                // Plan length × 1000, rounded: a distance of 3.2456 shows as 3246.
                input.text = ((int)Math.Round(1000 * AnalyticGeometry2D.Point.Distance(fstHitPoint, secHitPoint))).ToString();
                input.SelectALL();
            }
        }
    }

    private void CheckMoseMove()
    {
        mouseMoved = true;
    }

    /// <summary>
    /// Commits a typed length: a wall of that length from fstHitPoint along the last mouse
    /// direction.
    /// </summary>
    private void OnInput()
    {
        if (fstHitPoint != null && secHitPoint != null && !fstHitPoint.Equals(secHitPoint))
        {
            if (mouseMoved)
            {
                inputDirection = new Vector2(secHitPoint.x - fstHitPoint.x, secHitPoint.y - fstHitPoint.y);
                mouseMoved = false;
            }

            float length;
            // inputDirection stays zero until a mouse move has been seen with a segment present.
            if (inputDirection != Vector2.zero && float.TryParse(input.text, out length))
            {
                // Typed value is divided by 1000 back to plan units; text that is not a number draws
                // nothing.
                inputDirection = inputDirection.normalized * (length / 1000f);

                // Example: direction (3, 4) and text 2500 give (0.6, 0.8) × 2.5 = (1.5, 2.0) added
                // to the start.
                var temp = new DHPoint(fstHitPoint.x + inputDirection.x, fstHitPoint.y + inputDirection.y);

                // Snaps the computed end with no reference point; if it snaps, the wall ends at
                // the snapped position instead.
                var attachPoint = Attach(temp, axiskValue, pointValue);

                if (attachPoint == null)
                {
                    List<AnalyticGeometry2D.Edge> edge = new List<AnalyticGeometry2D.Edge>();
                    edge.Add(new DHEdge(fstHitPoint, temp, DHConfig.wallWidth, this));
                    AddEdges(edge);
                    // The end becomes the next start, so repeated input continues the chain; the
                    // scaled direction is normalised again next time.
                    fstHitPoint = temp;
                }
                else
                {
                    List<AnalyticGeometry2D.Edge> edge = new List<AnalyticGeometry2D.Edge>();
                    edge.Add(new DHEdge(fstHitPoint, new DHPoint(attachPoint.p), DHConfig.wallWidth, this));
                    AddEdges(edge);
                    fstHitPoint = new DHPoint(attachPoint.p);
                }
                CalcHouse();
            }

        }
        // Runs even when nothing was drawn, so the text stays selected for the next entry.
        input.SelectALL();
    }

    //画网格线
    public void DrawGrid()
    {
        // Draws the prebuilt grid vertex pairs as lines with the grid material.
        DHConfig.gridMat.SetPass(0);

        GL.PushMatrix();
        GL.Begin(GL.LINES);
        for (int i = 0; i < gridPoint.Length; i++)
        {
            GL.Vertex(gridPoint[i]);
        }
        GL.End();
        GL.PopMatrix();
    }

    //画尺寸线线
    public void DrawSizeLine()
    {
        // Nothing is drawn until CalcHouse has run, or after Clear.
        if (sizeLinePoint == null) return;

        DHConfig.sizeLineMat.SetPass(0);

        GL.PushMatrix();
        GL.Begin(GL.LINES);
        for (int i = 0; i < sizeLinePoint.Length; i++)
        {
            GL.Vertex(sizeLinePoint[i]);
        }
        GL.End();
        GL.PopMatrix();
    }


    //画辅助线
    public void DrawHight()
    {
        // X draws a line along x through the snapped plan y (world z), Y a line along z through
        // its x, XY both; lines span ±10000 at height 0.01.
        if (attachPoint == null) return;
        // A snap to a point (onPoint) draws no guide line.
        if (attachPoint.onPoint) return;

        if (attachPoint.Axis == Enums.Axis.X)
        {
            DHConfig.matAttackLine.SetPass(0);

            GL.PushMatrix();
            GL.Begin(GL.LINES);
            GL.Vertex3(-10000, 0.01f, attachPoint.p.y);
            GL.Vertex3(10000, 0.01f, attachPoint.p.y);
            GL.End();
            GL.PopMatrix();
        }
        else if (attachPoint.Axis == Enums.Axis.Y)
        {
            DHConfig.matAttackLine.SetPass(0);

            GL.PushMatrix();
            GL.Begin(GL.LINES);
            GL.Vertex3(attachPoint.p.x, 0.01f, -10000);
            GL.Vertex3(attachPoint.p.x, 0.01f, 10000);
            GL.End();
            GL.PopMatrix();
        }
        else if (attachPoint.Axis == Enums.Axis.XY)
        {
            DHConfig.matAttackLine.SetPass(0);

            GL.PushMatrix();
            GL.Begin(GL.LINES);
            GL.Vertex3(-10000, 0.01f, attachPoint.p.y);
            GL.Vertex3(10000, 0.01f, attachPoint.p.y);
            GL.Vertex3(attachPoint.p.x, 0.01f, -10000);
            GL.Vertex3(attachPoint.p.x, 0.01f, 10000);
            GL.End();
            GL.PopMatrix();

        }
    }
    #endregion
}
