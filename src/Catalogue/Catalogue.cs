using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 公共数据
/// </summary>
public static class CommData
{
    /// <summary>
    /// 商品类别 (line goods); the values are the catalogue's type codes.
    /// </summary>
    public enum CateGoryType
    {
        crownMouldingID = 71,
        decorativeLineID = 72
    }

    /// <summary>The key of the service's model file downloads.</summary>
    public static string key = "7f3c9a1e5b2d8046c1e9f0a3b7d25e64";

    /// <summary>The model picked for replacement.</summary>
    public static GameObject m_seleObject;
}

/// <summary>
/// The web service's model files are AES encrypted (ECB, PKCS7, key = the UTF-8 bytes of the key string).
/// </summary>
public static class AESEncryption
{
    public static byte[] AESDecrypt(byte[] data, string key)
    {
        using (var aes = Aes.Create())
        {
            aes.Key = Encoding.UTF8.GetBytes(key);
            return aes.DecryptEcb(data, PaddingMode.PKCS7);
        }
    }
}

/// <summary>
/// 当前商品信息
/// </summary>
public class CurrentGoodInfo
{
    public Vector3 size;
    public JsonData json;
    public string type;
    public Texture m_texture;
}

/// <summary>
/// 模型信息: the goods data on every placed model.
/// </summary>
public class ModelInfo : MonoBehaviour
{
    public CurrentGoodInfo info;
}

public static class AxisConversion
{
    /// <summary>
    /// Puts the model under a new root whose pivot is its reference point for the layer (top centre for
    /// ceiling items, back centre for wall items, bottom centre for the others), with a box fitting it.
    /// </summary>
    public static GameObject ResetCenterPosition(GameObject obj, string layer)
    {
        var renderers = obj.GetComponentsInChildren<Renderer>();
        var bounds = renderers.Length == 0 ? new Bounds(obj.transform.position, Vector3.zero) : renderers[0].bounds;
        foreach (var r in renderers)
            bounds.Encapsulate(r.bounds);
        var pivot = bounds.center;
        if (layer == "2" || layer == "61")
            pivot.y = bounds.max.y;
        else if (layer == "3" || layer == "62")
            pivot.z = bounds.min.z;
        else
            pivot.y = bounds.min.y;
        var root = new GameObject(obj.name);
        root.transform.position = pivot;
        obj.transform.SetParent(root.transform, true);
        var box = root.AddComponent<BoxCollider>();
        box.center = bounds.center - pivot;
        box.size = bounds.size;
        return root;
    }
}

public static class ReceiveMessage
{
    /// <summary>The size of the main canvas.</summary>
    public static Vector2 m_CanvasSizeDelta = new Vector2(1280, 720);

    /// <summary>
    /// Finishes a placed model: its layer follows its layer code (ceiling, wall or floor furniture) and a
    /// click selects it.
    /// </summary>
    public static void SetCompont(GameObject obj, string layer, bool restore)
    {
        string name = layer == "2" || layer == "61" ? "Jiaju_roof" : layer == "3" || layer == "62" ? "Jiaju_wall" : "Jiaju_floor";
        foreach (var t in obj.GetComponentsInChildren<Transform>(true))
            t.gameObject.layer = LayerMask.NameToLayer(name);
        if (!obj.GetComponent<ObjectDrag>())
            obj.AddComponent<ObjectDrag>();
    }
}

/// <summary>
/// 模型下载: models placed by goods id.
/// </summary>
public static class Model
{
    /// <summary>Restores a saved model; the restore is told when it is done, whether it loaded or not.</summary>
    public static IEnumerator DownGood(GoodData good, Transform parent, bool restore)
    {
        yield return Load(int.Parse(good.goodID), obj =>
        {
            obj.transform.position = good.position;
            obj.transform.eulerAngles = good.angle;
            obj.transform.localScale = good.scale;
        });
        Alchemy.UFrame.IsWaitForProgressEvt?.Invoke(++RegainHouseMgr.count, RegainHouseMgr.toltal);
    }

    /// <summary>Replaces a placed model by the goods, in the same place.</summary>
    public static void Repalce(GameObject old, int goodsId)
    {
        script.OverrideModelToolPlaneController.sType = script.OverrideModelToolPlaneController.ToolSelect.None;
        SystemEvt.StartCoroutineAction(Load(goodsId, obj =>
        {
            obj.transform.position = old.transform.position;
            obj.transform.rotation = old.transform.rotation;
            ModelSelect.UnSelect();
            DataMgr.AllModelInfoList.Remove(old);
            UnityEngine.Object.Destroy(old);
        }));
    }

    /// <summary>
    /// Gets the goods' data from the service and, for goods with a model (may 1), its model file (decrypted as the
    /// service sends it); made gets the data and the model to instantiate. Nothing happens when a request fails.
    /// </summary>
    public static IEnumerator Download(int id, Action<JsonData, UnityEngine.Object> made)
    {
        var info = new WWW(script.common.IUrl.goods_info + id);
        yield return info;
        if (info.error != null)
            yield break;
        JsonData json = JsonMapper.ToObject(info.text);
        if (json["code"].ToString() != "200" || json["data"]["may"].ToString() != "1")
            yield break;
        var www = new WWW(json["data"]["pc"].ToString());
        yield return www;
        if (www.error != null)
            yield break;
        var bundle = AssetBundle.LoadFromMemory(AESEncryption.AESDecrypt(www.bytes, CommData.key));
        made(json["data"], bundle.mainAsset);
        bundle.Unload(false);
    }

    /// <summary>Loads the goods' model as the catalogue does, without the follower, and places it.</summary>
    private static IEnumerator Load(int id, Action<GameObject> place)
    {
        JsonData data = null;
        GameObject obj = null;
        yield return Download(id, (d, model) =>
        {
            data = d;
            obj = AxisConversion.ResetCenterPosition((GameObject)UnityEngine.Object.Instantiate(model), d["layer"].ToString());
        });
        if (obj == null)
            yield break;
        obj.transform.SetParent(ShareFunction.CreateModelParent());
        var goods = new CurrentGoodInfo { size = obj.GetComponent<BoxCollider>().size, json = data, type = data["type"].ToString() };
        yield return DownAssetController.LoadImage(data["img"].ToString(), goods, obj);
        obj.name = ShareFunction.GetGUID() + "&" + data["id"];
        obj.tag = "model";
        place(obj);
        ReceiveMessage.SetCompont(obj, data["layer"].ToString(), true);
        DataMgr.AllModelInfoList.Add(obj);
    }
}

/// <summary>
/// 功能接口: the tool panels' entry points.
/// </summary>
public static class FunctionInterFace
{
    /// <summary>The door and window toggles' kinds, and the catalogue goods each places.</summary>
    private static readonly string[] doorWindowTypes = { "41", "42", "43", "51", "52", "53" };
    private static readonly int[] doorWindowGoods = { 3001, 3002, 3003, 3101, 3102, 3103 };

    public static void CreatDoorWindow(GameObject toggle, int index)
    {
        UIEventTriggerListener.Get(toggle).onDown = go => DWMng.CreateDW(doorWindowGoods[index], doorWindowTypes[index]);
    }

    public static void CreatJieGou(GameObject toggle, int index)
    {
        UIEventTriggerListener.Get(toggle).onDown = go => JieGouMgr.CreateJieGou((JieGouMgr.JieGouType)index);
    }

    /// <summary>Fills the catalogue's goods grid from a goods list address.</summary>
    public static IEnumerator RefreshSpeciesList(string url, int index)
    {
        var www = new WWW(url);
        yield return www;
        var grid = GameObject.Find("UIRoot/Canvas/Catalogue/Goods").transform;
        foreach (Transform item in grid)
            UnityEngine.Object.Destroy(item.gameObject);
        if (www.error != null)
            yield break;
        JsonData json = JsonMapper.ToObject(www.text);
        if (json["code"].ToString() != "200")
            yield break;
        UICommSliderPanel.totalPage = int.Parse(json["total_page"].ToString());
        for (int i = 0; i < json["data"].Count; i++)
        {
            JsonData row = json["data"][i];
            var item = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("UI/Item/GoodsItem"), grid);
            item.name = row["goods_id"].ToString();
            var manager = item.GetComponent<DownAssetManager>();
            manager.type = row["type"].ToString();
            manager.jsonData = row;
            manager.commingType = EnumList.m_commType;
            SystemEvt.StartCoroutineAction(Thumbnail(row["img"].ToString(), item.transform.Find("frame").GetComponent<RawImage>()));
        }
    }

    /// <summary>Fills the catalogue's goods grid with a category's goods (the current page; a keyword searches).</summary>
    public static IEnumerator RefreshSpeciesList(string categoryId, Transform parent, EnumList.OnGoodsClass goodsClass, string keyword)
    {
        return RefreshSpeciesList(string.IsNullOrEmpty(keyword)
            ? string.Format(script.common.IUrl.GoodsByCate, categoryId, UICommSliderPanel.pageIndex)
            : string.Format(script.common.IUrl.serach, keyword, categoryId), 0);
    }

    private static IEnumerator Thumbnail(string url, RawImage frame)
    {
        var www = new WWW(url);
        yield return www;
        if (www.error == null && frame)
            frame.texture = www.texture;
    }
}

namespace script
{
    /// <summary>
    /// 模型工具条: the tool chosen for the selected model.
    /// </summary>
    public static class OverrideModelToolPlaneController
    {
        public enum ToolSelect
        {
            None,
            TiHuanModel,
            FanZhuan,
            XuanZhuan,
            Del,
            Copy
        }

        public static ToolSelect sType = ToolSelect.None;

        public static Action<string, string> SelectType;

        /// <summary>The object the tool bar acts on.</summary>
        public static GameObject selectObj;

        public static void GetSelectObj(GameObject obj)
        {
            selectObj = obj;
        }

        public static void SetNull()
        {
            selectObj = null;
        }
    }
}

namespace GameTool
{
    /// <summary>
    /// 操作工具: the move tool on the selected model: pressing on it and dragging moves it over the floor (x and z
    /// follow the pointer, y stays); enterTool holds from the press to the release.
    /// </summary>
    public static class GameToolCtr
    {
        public enum GameToolState
        {
            CLOSE,
            MOVE,
            ROTATE
        }

        public static GameToolState gameTool = GameToolState.CLOSE;

        public static bool enterTool;

        public static Transform target;

        public static void ActiveTool(Transform t = null)
        {
            target = t;
            gameTool = GameToolState.CLOSE;
            enterTool = false;
        }

        public static void FirstSort()
        {
            if (!target)
                target = null;
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            float enter;
            if (Input.GetMouseButtonDown(0) && target && target.CompareTag("model") && !ShareFunction.CheckGuiRaycastObjects()
                && target.GetComponent<Collider>().Raycast(ray, out hit, Mathf.Infinity))
                enterTool = true;
            if (!Input.GetMouseButton(0))
                enterTool = false;
            if (enterTool && new Plane(Vector3.up, Vector3.zero).Raycast(ray, out enter))
                target.position = new Vector3(ray.GetPoint(enter).x, target.position.y, ray.GetPoint(enter).z);
        }
    }
}

/// <summary>合并网格 (on selected models)</summary>
public class ComebinMesheDemo : MonoBehaviour
{
}

/// <summary>可拖动墙面 (a wall-face item: the follower and the move tool leave it)</summary>
public class TuoDongQiangMian : MonoBehaviour
{
}

/// <summary>
/// Custom cabinets, made by a cabinet designer this program does not hold: there are none in the scene.
/// </summary>
public static class CabinetData
{
    public class Cabinet
    {
        public int offground;
    }

    public static Dictionary<string, Cabinet> CabinetObjsDic = new Dictionary<string, Cabinet>();

    public static void RemoveValue(string objName)
    {
        CabinetObjsDic.Remove(objName);
    }
}

public static class ClosetScale
{
    public static int offGround;
}

public enum BoxType
{
    None,
    Frame,
    ClosetFloor,
    ClosetCeil,
    KitchenBox,
    KitchenCeil
}

public class BoxData
{
    public BoxType type;
}

namespace Alchemy
{
    public static class ClosetTools
    {
        /// <summary>The scene's custom cabinets as JSON (there are none).</summary>
        public static string AddCabinetJsonDataToServer()
        {
            return JsonMapper.ToJson(CabinetData.CabinetObjsDic.Keys);
        }

        public static BoxData GetData(GameObject obj)
        {
            return new BoxData();
        }
    }
}
