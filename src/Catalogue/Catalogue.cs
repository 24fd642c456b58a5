using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using LitJson;
using UnityEngine;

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
    public static GameObject ResetCenterPosition(GameObject obj, string layer)
    {
        throw new NotImplementedException("Catalogue and furniture: browse, place, select, edit");
    }
}

public static class ReceiveMessage
{
    /// <summary>The size of the main canvas.</summary>
    public static Vector2 m_CanvasSizeDelta = new Vector2(1280, 720);

    public static void SetCompont(GameObject obj, string layer, bool restore)
    {
        throw new NotImplementedException("Catalogue and furniture: browse, place, select, edit");
    }
}

/// <summary>
/// 模型下载: models placed by goods id.
/// </summary>
public static class Model
{
    public static IEnumerator DownGood(GoodData good, Transform parent, bool restore)
    {
        throw new NotImplementedException("Save designs as orders, reopen them, floors");
    }

    public static void Repalce(GameObject old, int goodsId)
    {
        throw new NotImplementedException("Catalogue and furniture: browse, place, select, edit");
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

    public static IEnumerator RefreshSpeciesList(string url, int index)
    {
        throw new NotImplementedException("Catalogue and furniture: browse, place, select, edit");
    }

    public static IEnumerator RefreshSpeciesList(string categoryId, Transform parent, EnumList.OnGoodsClass goodsClass, string keyword)
    {
        throw new NotImplementedException("Catalogue and furniture: browse, place, select, edit");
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

        private static GameObject selectObj;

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
    /// 操作工具: the object the move tool acts on (no gizmo is shown here, so it is never entered).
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
        }

        public static void FirstSort()
        {
            if (!target)
                target = null;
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
