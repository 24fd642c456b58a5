/*
 * Keeps every placed piece under one shared parent object and manages the pieces from creation to
 * removal. CreateJieGou checks the view type and sends the request either to DWMng.WallHole or to
 * CreateBuJian. CreateBuJian instantiates a prefab under the parent. It then either starts the
 * UpdatePosition coroutine, which makes the piece follow the mouse over the floor until the button
 * is released, or passes the piece to RegainHouseMgr. ScaleMgr stretches a beam between the walls
 * it faces, mRoation turns the selected piece toward a screen handle, and JieGouObjOrder copies
 * each piece's transform into JieGouList. CreateJieGouParent adds MergeDrag.MergeDragUpdate to
 * SystemEvt.updateEvt, and CleanData removes it again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GameTool;

/// <summary>
///  结构体管理
/// </summary>
public class JieGouMgr
{
    /// <summary> 拖拽点类型 </summary>
    public enum DragType
    {
        DRAG_POINT,
        NONE
    }
    /// <summary> 结构体种类 </summary>
    public enum JieGouType
    {
        zhuzi,
        hengliang,
        ditai, 
        hole,
        none
    }

    /// <summary>
    /// ScaleMgr sets this to z itself before it branches on the value.
    /// </summary>
    public static PingXingAxis _pingXingAxis = PingXingAxis.none;
    public static GameObject JieGouParent; //结构体 父物体
    /// <summary>
    /// Holds transforms saved by JieGouObjOrder, keyed by the child index written as a string.
    /// </summary>
    public static Dictionary<string, JieGouOrderInfo> JieGouList = new Dictionary<string, JieGouOrderInfo>();  //添加到结构体数据

    /// <summary>
    /// Holds the running UpdatePosition drag, so the coroutine can stop itself when the piece is
    /// dropped over GUI.
    /// </summary>
    private static Coroutine coro;
    public static DragType dragType = DragType.NONE;
    public static Transform mTrans;
    /// <summary>
    /// At 0, ScaleMgr fits beams and mRoation places its handle. At 1, mRoation turns the selected
    /// piece toward the handle instead.
    /// </summary>
    public static int mState = 0;

    /// <summary>
    /// Does nothing unless a parent exists. Destroying the parent takes every piece under it, and
    /// the MergeDragUpdate handler is removed so that a later parent can add it once again.
    /// dragList is cleared here without any Destroy calls.
    /// </summary>
    public static void CleanData()
    {
        if (JieGouParent)
        {
            JieGouRayline.dragList.Clear();
            GameObject.Destroy(JieGouParent);
            SystemEvt.updateEvt -= MergeDrag.MergeDragUpdate;
        }
    }

    /// <summary>
    /// Returns at once when there is no parent, so a call made before any piece exists leaves
    /// JieGouList unchanged.
    /// </summary>
    public static void JieGouObjOrder()
    {
        if (!JieGouParent)
            return;
        int childCount = JieGouParent.transform.childCount;
        // The key is the child index, not a running count, so children without JieGouInfo leave
        // gaps. For children zhuzi0, a helper object and hengliang2, the keys are "0" and "2".
        for (int i = 0; i < childCount; i++)
        {
            Transform childTrans = JieGouParent.transform.GetChild(i);
            JieGouOrderInfo jieGouInfo;
            if (childTrans.GetComponent<JieGouInfo>())
            {
                jieGouInfo = new JieGouOrderInfo();
                // Position and rotation are read in world space and scale in local space, and all
                // of them are stored as strings.
                jieGouInfo.px = childTrans.position.x.ToString();
                jieGouInfo.py = childTrans.position.y.ToString();
                jieGouInfo.pz = childTrans.position.z.ToString();
                jieGouInfo.rx = childTrans.eulerAngles.x.ToString();
                jieGouInfo.ry = childTrans.eulerAngles.y.ToString();
                jieGouInfo.rz = childTrans.eulerAngles.z.ToString();
                jieGouInfo.sx = childTrans.localScale.x.ToString();
                jieGouInfo.sy = childTrans.localScale.y.ToString();
                jieGouInfo.sz = childTrans.localScale.z.ToString();
                if (childTrans.GetComponent<JieGouInfo>())
                    jieGouInfo.goodID = childTrans.GetComponent<JieGouInfo>().goodID;
                // The type is read from the name that CreateBuJian gave the piece. A name
                // containing none of the three words leaves jiegouType at its default.
                if (childTrans.name.Contains("zhuzi"))
                {
                    jieGouInfo.jiegouType = "zhuzi";
                }
                else if (childTrans.name.Contains("hengliang"))
                {
                    jieGouInfo.jiegouType = "hengliang";
                }
                else if (childTrans.name.Contains("ditai"))
                {
                    jieGouInfo.jiegouType = "ditai";
                }
                // Keys that already exist are skipped, not overwritten, so a second call keeps the
                // values from the first call for those indices.
                if (!JieGouList.ContainsKey(i.ToString()))
                    JieGouList.Add(i.ToString(), jieGouInfo);
            }
        }
    }

    /// <summary>
    /// 创建结构体
    /// </summary>
    /// <param name="type"></param>
    public static void CreateJieGou(JieGouType type)
    {
        // Creation is only allowed when EnumList.mType is TwoD. Any other value leaves the scene
        // unchanged.
        if (EnumList.mType!=EnumList.ViewType.TwoD)
        {
            return;
        }
        // This is closed while the new piece is being placed; UpdatePosition opens it again once
        // the mouse button is released.
        JieGouRayline.cancleUpdate = JieGouRayline.CancleUpdate.close;
        MEventType.gLType = MEventType.GLType.RAY_DIS;
        MBaseEvent.Instane.mVisibleCtr(MEventType.EngineType.JIEGOU);
        // hole goes to DWMng.WallHole. Every other value, none included, is turned into a prefab
        // path under Resources/JieGou by its enum name.
        if (type == JieGouType.hole)
        {
            DWMng.WallHole();
        }
        else
        {
            CreateBuJian(type.ToString());
        }
    }

    /// <summary> 创建结构体部件 </summary>
    public static void CreateBuJian(string name)
    {
        // The parent is created on first use, so the first piece also triggers the MergeDragUpdate
        // subscription.
        if (!JieGouParent)
        {
            CreateJieGouParent();
        }

        GameObject piece = GameObject.Instantiate(Resources.Load<GameObject>("JieGou/" + name));
        Resources.UnloadUnusedAssets();

        // childCount is read before SetParent, so the suffix is the new piece's own child index.
        // With three pieces already present, a new zhuzi becomes zhuzi3.
        piece.name = name + JieGouParent.transform.childCount;
        piece.transform.SetParent(JieGouParent.transform);
        piece.layer = LayerMask.NameToLayer("JieGou");
        piece.tag = "JieGou";
        // The prefab must carry a BoxCollider and a Renderer. size records the collider's world
        // bounds at spawn time, before any scaling.
        piece.AddComponent<JieGouInfo>().size = piece.GetComponent<BoxCollider>().bounds.size;
        piece.AddComponent<OpenGLOutLine>().enabled = false;
        piece.GetComponent<OpenGLOutLine>().m_type = true;
        piece.GetComponent<OpenGLOutLine>().MGLType = StrokeMgr.GLType.STROKE_RAY_INPUT_DRAGPOINT;
        piece.GetComponent<OpenGLOutLine>().CabinetType = StrokeMgr.CabinetType.HOME_DESIGN;//线框类型
        piece.GetComponent<Renderer>().material.SetColor("_Color", ColorMgr.cubeColor);
        // The MeshCollider is added next to the BoxCollider, and the placing, snapping and scaling
        // code keeps reading the BoxCollider.
        piece.AddComponent<MeshCollider>();

        // While restoring is closed, the piece becomes the selection and follows the mouse.
        // Otherwise RegainHouseMgr applies stored data, and the count it receives is taken after
        // parenting, so it equals the child index plus one.
        if (RegainHouseMgr.backmgr == RegainHouseMgr.BackMgr.close)
        {
            ModelSelect.lastEelecObj = piece;
            coro = SystemEvt.StartCoroutineCorouDelgate(UpdatePosition(piece));
        }
        else
        {
            RegainHouseMgr.SetJieGouInfo(piece, JieGouParent.transform.childCount);
        }
    }

    /// <summary>
    /// 构建8个空的物体作为墙壁的吸附目标
    /// </summary>
    /// <param name="obj"></param>
    public static void BuildEmpty(GameObject obj){
        // Adds nine empty children named "0" to "8" on the horizontal plane through the world
        // bounds centre. Seen from above, "0" to "7" go clockwise from the -x/+z corner,
        // alternating corners and edge midpoints, and "8" is the centre. mGetWorldPos uses the
        // same numbering for the drag handles.
        Vector3 center = obj.GetComponent<BoxCollider>().bounds.center; //中心点
        Vector3 size = obj.GetComponent<BoxCollider>().bounds.size;
        Vector3 c0 = center + new Vector3(-size.x / 2, 0, size.z / 2);
        Vector3 c1 = center + new Vector3(size.x / 2, 0, size.z / 2);
        Vector3 c2 = center + new Vector3(size.x / 2, 0, -size.z / 2);
        Vector3 c3 = center + new Vector3(-size.x / 2, 0, -size.z / 2);
        Vector3 c4 = center + new Vector3(0, 0, size.z / 2);
        Vector3 c5 = center + new Vector3(size.x / 2, 0, 0);
        Vector3 c6 = center + new Vector3(0, 0, -size.z / 2);
        Vector3 c7 = center + new Vector3(-size.x / 2, 0, 0);
        // The order of this array matters, because each child is named after its index in it.
        Vector3[] poses = new Vector3[]{c0,c4,c1,c5,c2,c6,c3,c7,center};
        for (int i = 0; i < poses.Length; i++)
        {
            GameObject child = new GameObject();
            child.transform.SetParent(obj.transform);
            child.transform.position = poses[i];
            child.name = i.ToString();
        }
    }


    //拖拽结构体
    static IEnumerator UpdatePosition(GameObject obj)
    {
        // While the left button is held, the piece is moved to the cursor once per frame after
        // rendering.
        while (Input.GetMouseButton(0))
        {
            yield return Message_Deal.IEwaitForEndOfFrame;
            SetPosition(obj,Vector3.zero);
        }
        yield return Input.GetMouseButtonUp(0);
        // Dropping the piece over GUI cancels the placement and destroys it. Otherwise MergeDrag
        // builds its handle parent and eight points around the piece.
        if (ShareFunction.CheckGuiRaycastObjects())
        {
            SystemEvt.StopCoroutineCorouDelgate(coro);
            GameObject.Destroy(obj);
        }
        else
        {
            MergeDrag.CreateParentTran(ClickModeType.JieGou);
            MergeDrag.CreateEightPoints(ClickModeType.JieGou, obj);
        }
        yield return null;
        // The checks stop a repeated run from adding these components twice.
        if (!obj.GetComponent<JieGouDrag>())
        {
            obj.AddComponent<JieGouDrag>();
        }
        if (!obj.GetComponent<ObjectDrag>())
        {
            obj.AddComponent<ObjectDrag>();
        }

        // Placement is finished here, so the line update closed in CreateJieGou is reopened and
        // the UI is shown.
        EnumList.onHovel = EnumList.OnHovel.yes;
        JieGouRayline.cancleUpdate = JieGouRayline.CancleUpdate.open;
        MBaseEvent.Instane.mVisibleCtr(MEventType.EngineType.JIEGOU,true);
        SystemEvt.StopCorouttineAction(UpdatePosition(obj));
    }

    /// <summary> 设置位置 </summary>
    public static void SetPosition(GameObject obj, Vector3 offset)
    {
        // The ray is cast only against FloorLayer, so the piece stays where it is while the cursor
        // is off the floor.
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, float.PositiveInfinity, 1 << LayerMask.NameToLayer("FloorLayer")))
        {
            Vector3 size = obj.GetComponent<BoxCollider>().bounds.size;
            Vector3 res = hit.point + offset;
            // The height is replaced by half the collider height, so a centred piece rests on y =
            // 0; a piece 2.8 tall gets y = 1.4. Any y in offset is discarded.
            res.y = size.y / 2;
            obj.transform.position = res;
            Debug.Log(res.y);
            // AttachCtr receives the wall layer mask and the piece's forward axis on every cursor
            // move.
            script.common.AttachMgr.AttachCtr(obj, 1 << LayerMask.NameToLayer("WallLayer"),
                obj.transform.forward, true, 0.3f);
        }
    }

    /// <summary>
    /// 横梁两个为一组，进行横梁的方向和尺寸判断
    /// </summary>
    /// <param name="trans"></param>
    public static void ScaleMgr(Transform trans, RaycastHit hit)
    {
        // Only beams are fitted, and only while mState is 0. The incoming hit is overwritten by
        // the raycasts below and its value is never read.
        if (trans.name.Contains("hengliang") && mState == 0)
        {
            Vector3 start = Vector3.zero;
            Vector3 end = Vector3.zero;
            
            _pingXingAxis = PingXingAxis.z;
            if (_pingXingAxis == PingXingAxis.z)
            {
                // Rays start at the beam's current position and go both ways along its forward
                // axis to the nearest WallLayer collider.
                if (Physics.Raycast(trans.position, trans.forward, out hit, float.PositiveInfinity, 1 << LayerMask.NameToLayer("WallLayer")))
                {
                    start = hit.point;
                }
                if (Physics.Raycast(trans.position, -trans.forward, out hit, float.PositiveInfinity, 1 << LayerMask.NameToLayer("WallLayer")))
                {
                    end = hit.point;
                }
            }
            else if (_pingXingAxis == PingXingAxis.x)
            {
                if (Physics.Raycast(trans.position, trans.right, out hit, float.PositiveInfinity, 1 << LayerMask.NameToLayer("WallLayer")))
                {
                    start = hit.point;
                }
                if (Physics.Raycast(trans.position, -trans.right, out hit, float.PositiveInfinity, 1 << LayerMask.NameToLayer("WallLayer")))
                {
                    end = hit.point;
                }
            }

            // Vector3.zero stands for a missing hit, so the beam is fitted only when both walls
            // are found and the tool state is CLOSE.
            if (start != Vector3.zero && end != Vector3.zero && GameToolCtr.gameTool == GameToolCtr.GameToolState.CLOSE)
            {
                Vector3 scale = trans.localScale;
                float dis = Vector3.Distance(start, end);
                Vector3 mid = (start + end) / 2;
                // For example, wall hits at z = 0 and z = 4 give a length of 4 and a centre at z =
                // 2. With a wall height of 2.8 and a beam 0.4 tall, the beam's centre lands at 2.8
                // - 0.2 + 0.1 = 2.7.
                mid.y = DHConfig.wallHeight - trans.GetComponent<BoxCollider>().bounds.size.y/2+0.1f;
                // The distance goes straight into local z scale. The eight points are rebuilt
                // after scaling but before the move to mid.
                trans.localScale = new Vector3(scale.x, scale.y, dis);
                MergeDrag.CreateEightPoints(ClickModeType.JieGou, trans.gameObject);
                trans.position = mid;
                //横梁工具状态
                GameToolCtr.ActiveTool(trans);
                //UI判断是否在GUI上否
                if (ModelSelect.lastEelecObj.name.Contains("hengliang") && (EnumList.mType == EnumList.ViewType.TwoD) && !ShareFunction.CheckGuiRaycastObjects()
                    && ModelAttribute_Struc.runingEnd == ModelAttribute_Struc.runingEndType.finish)
                {
                    // useFunc is Scale only during the GetModelSize call and is set back to Slider
                    // afterwards.
                    ModelAttribute_Struc.useFunc = ModelAttribute_Struc.UseFunc.Scale;
                    ModelAttribute_Struc.GetModelSize(AttrNameType.struct_hengliang);
                    ModelAttribute_Struc.useFunc = ModelAttribute_Struc.UseFunc.Slider;
                }
            }
        }
    }

    //平行的轴向
    public enum PingXingAxis
    {
        x, z, none
    }

    /// <summary>
    /// 删除结构体
    /// </summary>
    public static void DelObj()
    {
        // Object.Destroy takes effect at the end of the frame, so the name checks below can still
        // read the selection.
        if (ModelSelect.lastEelecObj)
        {
            MonoBehaviour.print("删除结构体");
            GameObject.Destroy(ModelSelect.lastEelecObj);
            MBaseEvent.Instane.mVisibleCtr(MEventType.EngineType.NONE);
            // All three piece types close the same struct_zhuzi attribute panel.
            if (ModelSelect.lastEelecObj.name.Contains("zhuzi") || ModelSelect.lastEelecObj.name.Contains("hengliang") ||
                ModelSelect.lastEelecObj.name.Contains("ditai"))
            {
                CommonUtils.CloseAttr(AttrNameType.struct_zhuzi);
            }
        }
    }

    /// <summary> 创建父物体 </summary>
    public static void CreateJieGouParent()
    {
        // The null check keeps MergeDragUpdate from being added to updateEvt more than once;
        // CleanData removes it together with the parent.
        if (!JieGouParent)
        {
            JieGouParent = new GameObject("JieGouParent");
            SystemEvt.updateEvt += MergeDrag.MergeDragUpdate;
        }
    }
   
    #region 结构体旋转功能
    /// <summary> 结构体旋转调用入口 </summary>
    public static void mRoation(Transform terrian)
    {
        //安全校验.
        if (mTrans == null || !mTrans.name.Equals("rotation")) return;
        // Rotation only works in view type TwoD or Top, and only while the handle's parent is active.
        if (EnumList.mType != EnumList.ViewType.TwoD && EnumList.mType != EnumList.ViewType.Top) return;
        // The handle's parent must also be active. After that the selected object is either turned
        // (mState 1) or has its handle placed (any other state).
        if (!mTrans.parent.gameObject.activeSelf) return;

        Vector3 lastPoint = Vector3.zero;
        Vector3 stPoint = Vector3.zero;

        if (ModelSelect.lastEelecObj == null) return;
        GameObject obj = ModelSelect.lastEelecObj;
        // Turning: the handle's world position is converted to screen space through the UI camera,
        // then back to the world at depth 100 from the main camera. It is flattened to the
        // object's height and the object is made to face it. Afterwards lastPoint is converted
        // into terrian's local space for the GL line.
        if (mState == 1)
        {
            lastPoint = mTrans.position;
            var uiCamera = GameObject.Find("UIRoot").transform.Find("UI Camera").GetComponent<Camera>();
            lastPoint = RectTransformUtility.WorldToScreenPoint(uiCamera, lastPoint);
            lastPoint = Camera.main.ScreenToWorldPoint(new Vector3(lastPoint.x, lastPoint.y, 100));

            lastPoint.y = obj.transform.position.y;

            //获得朝向. 
            obj.transform.LookAt(lastPoint);
            // Only rotation about y is kept: x and z are zeroed, and the -90 turns the LookAt
            // result by a quarter turn.
            Vector3 angles = obj.transform.eulerAngles;
            //--05/06 增加新模型 因为资源的南北方轴向(-z, x),朝向需要作额外的+90度; 
            obj.transform.eulerAngles = new Vector3(0, angles.y - 90, 0);

            //--获得本地坐标下的世界坐标;
            lastPoint = terrian.transform.InverseTransformPoint(lastPoint);
        }
        else
        {
            // Placing: the handle point sits on the top face, five half-widths along local x from
            // the collider centre, which is 5 local units out when the half-width is 1. It is then
            // converted from world to screen to UGUI coordinates.
            Vector3 center = obj.GetComponent<BoxCollider>().center;      //local
            Vector3 half_size = obj.GetComponent<BoxCollider>().size / 2;      //local

            lastPoint = new Vector3(center.x + 5 * half_size.x, center.y + half_size.y, center.z);
            stPoint = new Vector3(center.x + half_size.z, center.y + half_size.y, center.z);

            //获得旋转点的本地坐标下的世界坐标
            Vector3 templateWPos = obj.transform.TransformPoint(lastPoint);
            //注意: P'（x,y,z） 就是P经过沿Y轴，和Z轴位移后的坐标。 
            //以下叫完成旋转点坐标 转屏幕可视坐标，并赋值到旋转模板上, (具有实际意义)
            mTrans.transform.localPosition = ShareFunction.TurnToUGUI(Camera.main.WorldToScreenPoint(templateWPos));
        }
        // These GL calls only draw when made between GL.Begin and GL.End. In the turning branch,
        // stPoint stays at Vector3.zero.
        GL.Color(Color.blue);
        GL.Vertex(lastPoint);
        GL.Vertex(stPoint);
    }
    #endregion
}
