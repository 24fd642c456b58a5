using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 描边类型
/// </summary>
public class StrokeMgr
{
    public enum GLType
    {
        STROKE,
        STROKE_RAY_INPUT_DRAGPOINT
    }

    public enum CabinetType
    {
        HOME_DESIGN,
        HOME_CUSTOMIZATION
    }

    public enum DrawLineWay
    {
        BorderCenter,
        Vertex
    }
}

/// <summary>
/// 描边: draws the outline of its object while enabled. On the selected structure whose helpers show it also
/// draws the rotation guide and the measuring lines from its four sides to the walls, each length (mm) in its
/// input box.
/// </summary>
public class OpenGLOutLine : MonoBehaviour
{
    public bool m_type;
    public StrokeMgr.GLType MGLType;
    public StrokeMgr.CabinetType CabinetType;

    private void OnRenderObject()
    {
        var box = GetComponent<BoxCollider>();
        bool rays = MGLType == StrokeMgr.GLType.STROKE_RAY_INPUT_DRAGPOINT && gameObject == ModelSelect.lastEelecObj
            && MBaseEvent.visibleEngine == MEventType.EngineType.JIEGOU;
        GL.PushMatrix();
        GL.MultMatrix(transform.localToWorldMatrix);
        GL.Begin(GL.LINES);
        for (int i = 0; i < 4; i++)
        {
            GL.Vertex(box.center + Vector3.Scale(box.size / 2, Quaternion.Euler(0, 90 * i, 0) * new Vector3(-1, 1, 1)));
            GL.Vertex(box.center + Vector3.Scale(box.size / 2, Quaternion.Euler(0, 90 * i + 90, 0) * new Vector3(-1, 1, 1)));
        }
        if (rays)
            JieGouMgr.mRoation(transform);
        GL.End();
        GL.PopMatrix();
        if (!rays || JieGouRayline.cancleUpdate == JieGouRayline.CancleUpdate.close)
            return;
        GL.Begin(GL.LINES);
        // forward, right, back, left, as the inputs
        for (int i = 0; i < 4; i++)
        {
            Vector3 dir = Quaternion.Euler(0, 90 * i, 0) * Vector3.forward;
            Vector3 from = transform.TransformPoint(box.center + Vector3.Scale(box.size / 2, dir));
            RaycastHit hit;
            if (Physics.Raycast(from, transform.TransformDirection(dir), out hit, float.PositiveInfinity, 1 << LayerMask.NameToLayer("WallLayer")))
            {
                GL.Vertex(from);
                GL.Vertex(hit.point);
                JieGouRayline.inputList[i].transform.localPosition = ShareFunction.TurnToUGUI(Camera.main.WorldToScreenPoint((from + hit.point) / 2));
                JieGouRayline.inputList[i].GetComponent<InputField>().text = Mathf.RoundToInt(hit.distance * 1000).ToString();
            }
        }
        GL.End();
    }
}

public class MEventType
{
    public enum EngineType
    {
        NONE,
        JIEGOU
    }

    public enum GLType
    {
        NONE,
        RAY_DIS
    }

    public enum EventType
    {
        MOUSE_DRAG,
        MOUSE_UP,
        NUM_TWO
    }

    public static GLType gLType;
}

/// <summary>
/// 编辑引擎事件: the helpers of the structure tools (outlines, measuring lines, handles) and the wall
/// snapping of holes.
/// </summary>
public class MBaseEvent
{
    public static MBaseEvent Instane = new MBaseEvent();

    public float distance;
    public GameObject CubeObj;
    public int CubeID;
    private float wallWidth;

    /// <summary>The engine whose helpers show (NONE: none).</summary>
    public static MEventType.EngineType visibleEngine;

    /// <summary>
    /// Shows the helpers of one engine (hiding the others), or hides them: for structures the selected one's
    /// outline, its measuring lines and inputs, its handles; the hole handles hide either way.
    /// </summary>
    public void mVisibleCtr(MEventType.EngineType type, bool visible = false)
    {
        visibleEngine = visible ? type : MEventType.EngineType.NONE;
        bool show = visibleEngine == MEventType.EngineType.JIEGOU;
        JieGouRayline.InitMgr(show);
        foreach (var handle in JieGouRayline.dragList)
            handle.SetActive(show);
        if (JieGouMgr.mTrans)
            JieGouMgr.mTrans.parent.gameObject.SetActive(show);
        DragRectMgr.VisibleCtr(false);
        if (ModelSelect.lastEelecObj && ModelSelect.lastEelecObj.GetComponent<OpenGLOutLine>())
            ModelSelect.lastEelecObj.GetComponent<OpenGLOutLine>().enabled = show;
    }

    /// <summary>
    /// Puts obj on the centre line of the first wall whose axis passes within distance of its side at pos,
    /// turned along that wall (local x), keeps that wall's id and opens the wall there; false when no wall is
    /// that near (the wall obj stood on closes).
    /// </summary>
    public bool mAttach(GameObject obj, MEventType.EventType type, Vector3 pos)
    {
        foreach (DHEdge wall in DrawHouseUnit.unique.allEdges.Values)
        {
            Vector3 a = new Vector3(wall.p1.x, pos.y, wall.p1.y);
            Vector3 along = new Vector3(wall.p2.x, pos.y, wall.p2.y) - a;
            float t = Vector3.Dot(pos - a, along) / along.sqrMagnitude;
            if (t >= 0 && t <= 1 && Vector3.Distance(a + along * t, pos) < wall.width / 2 + distance)
            {
                obj.transform.position = a + along * t;
                obj.transform.rotation = Quaternion.LookRotation(Vector3.Cross(along, Vector3.up));
                CubeID = wall.GetHashCode();
                wallWidth = wall.width;
                obj.GetComponentInChildren<DWinfo>().SetHole(wall);
                return true;
            }
        }
        obj.GetComponentInChildren<DWinfo>().SetHole(null);
        return false;
    }

    /// <summary>An attached hole: its width and height, as deep as its wall.</summary>
    public void ScaleCtr(GameObject obj, Vector3 defaultSize)
    {
        obj.transform.localScale = new Vector3(defaultSize.x, defaultSize.y, wallWidth);
    }

    public void mBound(GameObject obj, MEventType.EventType type)
    {
        DragRectMgr.GetTwoBoundPos(obj);
    }
}

/// <summary>
/// 结构件拖动: dragging a structure in the plan moves it on the floor (snapping to near walls), dragging one of
/// its handles resizes it; a beam spans its room when dropped from the toolbar or after a move.
/// </summary>
public class JieGouDrag : MonoBehaviour
{
    private Vector3 offset;

    private void Start()
    {
        if (ModelSelect.lastEelecObj == gameObject)
            JieGouMgr.ScaleMgr(transform, new RaycastHit());
    }

    private void OnMouseDown()
    {
        offset = transform.position - Camera.main.ScreenToWorldPoint(Input.mousePosition);
    }

    private void OnMouseDrag()
    {
        if (EventSystem.current.IsPointerOverGameObject() || EnumList.mType != EnumList.ViewType.TwoD)
            return;
        CameraCtr.freezeCam = true;
        if (JieGouMgr.dragType == JieGouMgr.DragType.DRAG_POINT)
            JieGouRayline.OnDrag(gameObject);
        else
            JieGouMgr.SetPosition(gameObject, offset);
    }

    private void OnMouseUp()
    {
        JieGouMgr.ScaleMgr(transform, new RaycastHit());
    }
}

/// <summary>
/// 八个拖拽点: the resize handles round the selected structure.
/// </summary>
public static class MergeDrag
{
    /// <summary>Handle "0".."7" on the top face: -x +z, 0 +z, +x +z, +x 0, +x -z, 0 -z, -x -z, -x 0.</summary>
    private static readonly Vector3[] corners =
    {
        new Vector3(-1, 1, 1), new Vector3(0, 1, 1), new Vector3(1, 1, 1), new Vector3(1, 1, 0),
        new Vector3(1, 1, -1), new Vector3(0, 1, -1), new Vector3(-1, 1, -1), new Vector3(-1, 1, 0)
    };
    private static GameObject target;
    private static Transform points;

    /// <summary>The helpers' UI under the canvas, made once: the rotation handle and the four distance inputs.</summary>
    public static void CreateParentTran(ClickModeType mode)
    {
        if (JieGouMgr.mTrans)
            return;
        var ui = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("JieGou/JieGouUI"), CommonUtils.SetCanvas());
        JieGouMgr.mTrans = ui.transform.Find("rotation");
        UIEventTriggerListener.Get(JieGouMgr.mTrans.gameObject).onDown = go => JieGouMgr.mState = 1;
        foreach (var input in ui.GetComponentsInChildren<InputField>(true))
        {
            JieGouRayline.inputList.Add(input.gameObject);
            input.onEndEdit.AddListener(text =>
            {
                JieGouRayline.keyModel = JieGouRayline.KeyModel.enter;
                JieGouRayline.InputValue(text, input.name, StrokeMgr.CabinetType.HOME_DESIGN, StrokeMgr.DrawLineWay.BorderCenter);
            });
        }
    }

    /// <summary>The eight resize handles (made once) go round target.</summary>
    public static void CreateEightPoints(ClickModeType mode, GameObject target)
    {
        MergeDrag.target = target;
        if (!points)
            points = new GameObject("JieGouDragPoints").transform;
        for (int i = JieGouRayline.dragList.Count; i < corners.Length; i++)
        {
            var handle = GameObject.CreatePrimitive(PrimitiveType.Cube);
            handle.name = i.ToString();
            handle.transform.SetParent(points);
            handle.transform.localScale = Vector3.one * 0.15f;
            handle.AddComponent<JieGouDragPointMgr>();
            handle.AddComponent<JieGouDrag>();
            JieGouRayline.dragList.Add(handle);
        }
        MergeDragUpdate();
    }

    /// <summary>Each frame: the handles stay on their structure; the rotation handle follows the mouse while dragged.</summary>
    public static void MergeDragUpdate()
    {
        if (JieGouMgr.mState == 1)
        {
            JieGouMgr.mTrans.localPosition = ShareFunction.TurnToUGUI(Input.mousePosition);
            if (!Input.GetMouseButton(0))
                JieGouMgr.mState = 0;
        }
        if (!target)
            return;
        var box = target.GetComponent<BoxCollider>();
        for (int i = 0; i < JieGouRayline.dragList.Count; i++)
            JieGouRayline.dragList[i].transform.position = target.transform.TransformPoint(box.center + Vector3.Scale(box.size / 2, corners[i]));
    }
}

/// <summary>
/// 结构属性面板: the selected structure's size (mm) and its delete button.
/// </summary>
public class ModelAttribute_Struc : MonoBehaviour
{
    public enum runingEndType
    {
        none,
        finish
    }

    public enum UseFunc
    {
        Slider,
        Scale
    }

    public static runingEndType runingEnd;
    public static UseFunc useFunc;
    private static ModelAttribute_Struc panel;

    public Text sizeText;
    public Button delBtn;

    private void Start()
    {
        delBtn.onClick.AddListener(JieGouMgr.DelObj);
        runingEnd = runingEndType.finish;
    }

    /// <summary>Shows the panel with the selected structure's width x depth x height.</summary>
    public static void GetModelSize(AttrNameType type)
    {
        if (!panel)
        {
            panel = Instantiate(Resources.Load<GameObject>("UI/ModelAttribute_Struc"), CommonUtils.SetCanvas()).GetComponent<ModelAttribute_Struc>();
            panel.name = "ModelAttribute_Struc";
        }
        panel.gameObject.SetActive(true);
        var obj = ModelSelect.lastEelecObj;
        Vector3 size = Vector3.Scale(obj.GetComponent<BoxCollider>().size, obj.transform.lossyScale) * 1000;
        panel.sizeText.text = type + " " + Mathf.RoundToInt(size.x) + " x " + Mathf.RoundToInt(size.z) + " x " + Mathf.RoundToInt(size.y);
    }
}

/// <summary>
/// 洞口边界点
/// </summary>
public static class DragRectMgr
{
    public static List<GameObject> BoundList;

    /// <summary>The two end handles (made when first needed) on the top ends of the hole.</summary>
    public static void GetTwoBoundPos(GameObject hole)
    {
        if (BoundList == null || BoundList.Count == 0)
            BoundList = new List<GameObject> { GameObject.CreatePrimitive(PrimitiveType.Cube), GameObject.CreatePrimitive(PrimitiveType.Cube) };
        for (int i = 0; i < 2; i++)
        {
            BoundList[i].transform.localScale = Vector3.one * 0.1f;
            BoundList[i].transform.position = hole.transform.TransformPoint(new Vector3(i - 0.5f, 0.5f, 0));
        }
    }

    public static void VisibleCtr(bool visible)
    {
        JieGouAddHole.VisibleCtr(visible);
    }
}

namespace script.common
{
    /// <summary>
    /// 吸附: snaps an object onto the walls near it.
    /// </summary>
    public static class AttachMgr
    {
        /// <summary>
        /// The structures' snapping (walls within 0.3 on any side, by JieGouAttachMgr): the first call gives obj
        /// its side anchors.
        /// </summary>
        public static void AttachCtr(GameObject obj, int layerMask, Vector3 dir, bool allSides, float maxDistance)
        {
            if (!obj.transform.Find("8"))
                JieGouMgr.BuildEmpty(obj);
            JieGouAttachMgr.SetObjPos(obj);
        }

        /// <summary>Turns obj about the vertical so that its side facing dir lies flat on the wall hit.</summary>
        public static void SetAnagle(RaycastHit hit, GameObject obj, Vector3 dir, bool flag)
        {
            obj.transform.rotation = Quaternion.FromToRotation(dir, -hit.normal) * obj.transform.rotation;
        }
    }
}
