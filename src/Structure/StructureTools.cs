using System;
using System.Collections.Generic;
using UnityEngine;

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
/// 描边: draws the outline of its object while enabled.
/// </summary>
public class OpenGLOutLine : MonoBehaviour
{
    public bool m_type;
    public StrokeMgr.GLType MGLType;
    public StrokeMgr.CabinetType CabinetType;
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

    /// <summary>The engine whose helpers show (NONE: none).</summary>
    public static MEventType.EngineType visibleEngine;

    /// <summary>Shows the helpers of one engine (hiding the others), or hides them.</summary>
    public void mVisibleCtr(MEventType.EngineType type, bool visible = false)
    {
        visibleEngine = visible ? type : MEventType.EngineType.NONE;
    }

    public bool mAttach(GameObject obj, MEventType.EventType type, Vector3 pos)
    {
        throw new NotImplementedException("Structures, wall holes and measuring lines");
    }

    public void ScaleCtr(GameObject obj, Vector3 defaultSize)
    {
        throw new NotImplementedException("Structures, wall holes and measuring lines");
    }

    public void mBound(GameObject obj, MEventType.EventType type)
    {
        throw new NotImplementedException("Structures, wall holes and measuring lines");
    }
}

/// <summary>结构件拖动</summary>
public class JieGouDrag : MonoBehaviour
{
}

/// <summary>
/// 八个拖拽点: the resize handles round the selected structure.
/// </summary>
public static class MergeDrag
{
    public static void CreateParentTran(ClickModeType mode)
    {
        throw new NotImplementedException("Structures, wall holes and measuring lines");
    }

    public static void CreateEightPoints(ClickModeType mode, GameObject target)
    {
        throw new NotImplementedException("Structures, wall holes and measuring lines");
    }

    public static void MergeDragUpdate()
    {
        throw new NotImplementedException("Structures, wall holes and measuring lines");
    }
}

/// <summary>
/// 结构属性面板
/// </summary>
public static class ModelAttribute_Struc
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

    public static void GetModelSize(AttrNameType type)
    {
        throw new NotImplementedException("Structures, wall holes and measuring lines");
    }
}

/// <summary>
/// 洞口边界点
/// </summary>
public static class DragRectMgr
{
    public static List<GameObject> BoundList;

    public static void GetTwoBoundPos(GameObject hole)
    {
        throw new NotImplementedException("Structures, wall holes and measuring lines");
    }

    public static void VisibleCtr(bool visible)
    {
        throw new NotImplementedException("Structures, wall holes and measuring lines");
    }
}

namespace script.common
{
    /// <summary>
    /// 吸附: snaps an object onto the walls near it.
    /// </summary>
    public static class AttachMgr
    {
        public static void AttachCtr(GameObject obj, int layerMask, Vector3 dir, bool allSides, float maxDistance)
        {
            throw new NotImplementedException("Structures, wall holes and measuring lines");
        }

        public static void SetAnagle(RaycastHit hit, GameObject obj, Vector3 dir, bool flag)
        {
            throw new NotImplementedException("Structures, wall holes and measuring lines");
        }
    }
}
