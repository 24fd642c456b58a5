using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

namespace script.loginRegister
{
    /// <summary>
    /// 登录信息: the session (token; null until someone signs in) and the order being edited ("" for a new one).
    /// </summary>
    public static class LoginSucces
    {
        public static string tokens;
        public static string OrderID = "";
        public static string uid;

        public static bool Saved()
        {
            return !string.IsNullOrEmpty(OrderID);
        }
    }
}

/// <summary>
/// 数据管理: the placed models and the order records built from them.
/// </summary>
public static class DataMgr
{
    public static List<GameObject> AllModelInfoList = new List<GameObject>();
    public static Dictionary<string, List<OrderModelData>> OrderModelData = new Dictionary<string, List<OrderModelData>>();
    public static Dictionary<string, List<GoodsInfo>> sameIDList = new Dictionary<string, List<GoodsInfo>>();

    /// <summary>Empties the scene before another order is loaded.</summary>
    public static void CleanScenes()
    {
        throw new NotImplementedException("Save designs as orders, reopen them, floors");
    }
}

/// <summary>
/// 读取本地JSON
/// </summary>
public static class ReadJSON
{
    /// <summary>
    /// Reads the local JSON data at start. The program keeps none: its data comes from the web service.
    /// </summary>
    public static void GetData()
    {
    }

    /// <summary>Whether data is an object holding the key.</summary>
    public static bool ContainsKey(JsonData data, string key)
    {
        return data != null && data.IsObject && ((IDictionary)data).Contains(key);
    }
}

public static class ColorMgr
{
    /// <summary>户型截图的背景色</summary>
    public static Color capColor = Color.white;

    /// <summary>结构件的颜色</summary>
    public static Color cubeColor = new Color(0.85f, 0.85f, 0.85f, 1f);
}

/// <summary>
/// 渲染面板
/// </summary>
public static class XuanRanPanel
{
    public static bool isCreateRenderingPanel;

    public static void InitialRender()
    {
        throw new NotImplementedException("Save designs as orders, reopen them, floors");
    }
}

public static class RenderSet
{
    public static void CreateRenderPlane()
    {
        throw new NotImplementedException("Save designs as orders, reopen them, floors");
    }
}

public static class RenderTexList
{
    public static void Done(string listIndex, string imageId)
    {
        throw new NotImplementedException("Save designs as orders, reopen them, floors");
    }

    public static void CloseBigTexture()
    {
        throw new NotImplementedException("Tracing image, VR and quitting");
    }
}

/// <summary>
/// 渲染控制 (a render session; none runs unless it is started).
/// </summary>
public class RenderCtrl : MonoBehaviour
{
    public static RenderCtrl rendCtrl;

    private void Awake()
    {
        rendCtrl = this;
    }

    /// <summary>Ends the render session.</summary>
    public IEnumerator EndRend()
    {
        rendCtrl = null;
        Destroy(gameObject);
        yield return null;
    }
}

public static class DelegateFunc
{
    public delegate bool FllowMouse();

    public static Action ActiveMgr;
}

public static class MainFrame
{
    public enum HistroyType
    {
        Default,
        Undo,
        Redo
    }

    public static HistroyType histroyType = HistroyType.Default;
}

/// <summary>
/// 衣柜视图控制: whether the pointer is in the closet editor's own view (there is no closet editor here).
/// </summary>
public static class YiGuiViewCtr
{
    public static bool InCamerAre()
    {
        return false;
    }
}

/// <summary>触屏拖动手势 (no touches here)</summary>
public class DragInfo
{
    public Vector2 delta;
}

/// <summary>触屏缩放手势 (no touches here)</summary>
public class PinchInfo
{
    public float magnitude;
}

public static class Gesture
{
    public static Action<DragInfo> onDraggingE;

    public static void RemoveDraggingEvent(Action<DragInfo> handler)
    {
        onDraggingE -= handler;
    }
}

public class JieGouOrderInfo
{
    public string px, py, pz, rx, ry, rz, sx, sy, sz, goodID, jiegouType;
}

public static class FloorLayerDataMgr
{
    public static IEnumerator mDelFloorLayer(string floorID, RegainHouseMgr.LayerType type)
    {
        throw new NotImplementedException("Save designs as orders, reopen them, floors");
    }
}

/// <summary>
/// 历史记录 (undo records).
/// </summary>
public static class HistroyRecodMgr
{
    public enum MgrType
    {
        build,
        delete,
        modify
    }

    public static List<HistroyData> HistroyRecodList = new List<HistroyData>();

    public static void RecodData(string objName, GameObject obj, JsonData json, string type, string face, Vector3 position, Vector3 scale, Vector3 euler, string key, MgrType mgrType)
    {
        HistroyRecodList.Add(new HistroyData
        {
            objName = objName, obj = obj, json = json, type = type, face = face, position = position, scale = scale, euler = euler, key = key, mgrType = mgrType
        });
    }
}

public class HistroyData
{
    public string objName;
    public GameObject obj;
    public JsonData json;
    public string type;
    public string face;
    public Vector3 position;
    public Vector3 scale;
    public Vector3 euler;
    public string key;
    public HistroyRecodMgr.MgrType mgrType;
}
