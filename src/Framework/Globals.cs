using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using script.loginRegister;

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

    /// <summary>
    /// Empties the scene before another order or floor is loaded: walls, rooms, regions, finishes, doors and windows,
    /// holes, structures and models. The saved floors (OrderMgr.FloorLayer*) stay, so JieGouList starts anew.
    /// </summary>
    public static void CleanScenes()
    {
        ModelSelect.UnSelect();
        DWinfo.UnSelecteDW();
        EditRegion.DeleteAll();
        Alchemy.MatData.yzInfo.Clear();
        DrawHouseUnit.unique.Clear();
        HouseMng.Clear();
        DWMng.dwObjs.Clear();
        JieGouAddHole.CleanData();
        JieGouMgr.CleanData();
        JieGouMgr.JieGouList = new Dictionary<string, JieGouOrderInfo>();
        if (DownAssetController.Model)
            UnityEngine.Object.Destroy(DownAssetController.Model);
        AllModelInfoList.Clear();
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

    /// <summary>Takes the saved order into the render panel; the renderer isn't rebuilt, so no panel is created.</summary>
    public static void InitialRender()
    {
    }
}

public static class RenderSet
{
    /// <summary>The render panel's plane; the renderer isn't rebuilt.</summary>
    public static void CreateRenderPlane()
    {
    }
}

/// <summary>
/// 效果图列表: the order's pictures (the plan snapshot of the last save), each uploaded to the order; a click on
/// a picture enlarges it until Escape.
/// </summary>
public class RenderTexList : MonoBehaviour
{
    public RawImage picture;
    public Button upload;
    public Text status;
    public RawImage bigTexture;

    private static RenderTexList list;

    private void Start()
    {
        list = this;
        upload.onClick.AddListener(() =>
        {
            if (CommonUtils.CADtex)
                StartCoroutine(ShareFunction.UpRenderTextureToIXVOVIK("1", LoginSucces.OrderID, CommonUtils.CADtex, "0"));
        });
        UIEventTriggerListener.Get(picture.gameObject).onClick = go =>
        {
            bigTexture.texture = picture.texture;
            bigTexture.gameObject.SetActive(true);
            EnumList._viewTex = EnumList.ViewTex.YES;
        };
    }

    private void Update()
    {
        picture.texture = CommonUtils.CADtex;
    }

    /// <summary>The picture at listIndex is on the service under imageId.</summary>
    public static void Done(string listIndex, string imageId)
    {
        if (list)
            list.status.text = "已上传 " + imageId;
    }

    public static void CloseBigTexture()
    {
        if (list)
            list.bigTexture.gameObject.SetActive(false);
        EnumList._viewTex = EnumList.ViewTex.NO;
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

/// <summary>
/// 楼层数据管理: deleting a floor drops its saved data (with its doors and windows), moves the floors above it one down,
/// and shows floor 1.
/// </summary>
public static class FloorLayerDataMgr
{
    public static IEnumerator mDelFloorLayer(string floorID, RegainHouseMgr.LayerType type)
    {
        // A number that isn't a floor deletes nothing. Another floor shown is kept first, so it moves down with the others.
        if (int.Parse(floorID) < 1 || int.Parse(floorID) > Message_Deal.floorMaxID)
            yield break;
        if (floorID != OrderMgr.floorID && DrawHouseUnit.unique.regions.Count != 0)
            yield return OrderMgr.SaveOrder();
        for (int i = int.Parse(floorID); i <= Message_Deal.floorMaxID; i++)
        {
            string key = "FloorLayer" + i, next = "FloorLayer" + (i + 1);
            OrderMgr.FloorLayerHouseData.Remove(key);
            object house;
            if (OrderMgr.FloorLayerHouseData.TryGetValue(next, out house))
            {
                ((Dictionary<string, object>)house)["FloorLayer"] = i.ToString();
                OrderMgr.FloorLayerHouseData.Add(key, house);
            }
            // The goods and the doors and windows of a floor are tagged with it.
            foreach (var floors in new[] { OrderMgr.FloorLayerGoodsData, DWMng.floorRecords })
            {
                floors.Remove(key);
                object goods;
                if (floors.TryGetValue(next, out goods))
                    floors.Add(key, ((string)goods).Replace("\"" + next + "\"", "\"" + key + "\""));
            }
        }
        Message_Deal.floorMaxID = Math.Max(1, Message_Deal.floorMaxID - 1);
        yield return RegainHouseMgr.mGetFloorIDdata("1", type);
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
