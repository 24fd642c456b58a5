/*
 * Builds and uploads the design order: a top-down capture of the plan, the room data per floor,
 * the placed models grouped by id, cabinet data, and floor and wall material data. A one-minute
 * timer only arms a flag, and SaveAutoOrder turns that flag into a SaveOrder coroutine. SaveOrder
 * clears the shared DataMgr collections, takes the capture, builds the texts and hands them to
 * UpToService. UpToService posts three forms at once and reports progress and outcome through tips
 * and saveFailed. Room and goods data for each floor stay in two static dictionaries keyed
 * "FloorLayer" + floorID, so each save merges the current floor with floors saved earlier.
 */
using Alchemy;
using LitJson;
using script.common;
using script.loginRegister;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OrderMgr
{
    /// <summary>
    /// Pixel size of the plan capture that is sent as order_img.
    /// </summary>
    private static Vector2 size = new Vector2(752, 530);
    public static string CadData = null;
    /// <summary>
    /// 1000 * 60 = 60 000 ms, so the timer ticks once a minute.
    /// </summary>
    private static int distanceTime = 1000 * 60;
    public static System.Timers.Timer _time = new System.Timers.Timer(distanceTime);
    private static AutoSaveOrder autoSO = AutoSaveOrder.close;
    /// <summary>
    /// True only while CreatTopCAD is taking its capture.
    /// </summary>
    public static bool openSave = false;
    /// <summary>
    /// Set when the last save's upload failed (a network error or a refusal from the service).
    /// </summary>
    public static bool saveFailed = false;
    /// <summary>
    /// The current floor; it selects which "FloorLayer" entry a save overwrites.
    /// </summary>
    public static string floorID = "1";
    /// <summary>
    /// For each floor, the goods text of that floor alone, before it is merged with other floors.
    /// </summary>
    public static Dictionary<string, object> FloorLayerGoodsData = new Dictionary<string, object>();
    /// <summary>
    /// For each floor, the room detail dictionary built by Detail; all floors are serialized
    /// together.
    /// </summary>
    public static Dictionary<string, object> FloorLayerHouseData = new Dictionary<string, object>();
    /// <summary>
    /// 是否保存
    /// </summary>
    private enum AutoSaveOrder
    {
        close,
        open
    }

    public OrderMgr()
    {
    }
    /// <summary>
    /// 初始化
    /// </summary> 
    public static void InitMgr()
    {
        // Each call adds another handler. Elapsed is raised on a thread-pool thread, and the
        // handler only sets a flag; the Unity work starts from SaveAutoOrder.
        _time.Elapsed += new System.Timers.ElapsedEventHandler(SetDistanceTime);
        _time.Start();
    }

    /// <summary>
    /// 每隔一段时间保存一次
    /// </summary>
    /// <param name="source"></param>
    /// <param name="e"></param>
    static void SetDistanceTime(object source, System.Timers.ElapsedEventArgs e)
    { 
        // Auto-save is armed while the design is an order on the service, and is re-evaluated on every tick.
        if (LoginSucces.Saved())
            autoSO = AutoSaveOrder.open;
        else
            autoSO = AutoSaveOrder.close;
    }

    public static void SaveAutoOrder()
    {
        // Once armed, saves the order in a view other than the plan with at least one model placed.
        if (autoSO == AutoSaveOrder.open&& EnumList.mType != EnumList.ViewType.TwoD && DataMgr.AllModelInfoList.Count != 0)
        {
            // The flag is cleared before the save starts, so at most one save starts per arming.
            // For example, if the timer arms it and SaveAutoOrder is called every frame in 3D with
            // models placed, the first call saves and later calls do nothing until the next tick a
            // minute later.
            autoSO = AutoSaveOrder.close;
            SystemEvt.StartCoroutineAction(SaveOrder());
        }
    }
    /// <summary>
    /// 保存订单
    /// </summary>
    /// <returns></returns>
    public static IEnumerator SaveOrder()
    {
        Debug.Log("保存订单");
        // Reset at the start so the flag reflects only this save's upload.
        saveFailed = false;
        // With no plan points there is nothing to save, and no tip has been shown yet that would
        // need closing.
        if (DrawHouseUnit.unique.allPoints.Count == 0)
            yield break;
        DrawHouseUnit.SetActive(false);

        CadData = null;
        // These must be empty before Goods runs. AddNewModelData appends to existing lists and
        // AddDataToOrderList skips keys that are already present, so entries left from an earlier
        // save would survive.
        DataMgr.OrderModelData.Clear();
        DataMgr.sameIDList.Clear();
        CommonUtils.SetTips(true, "数据处理中...", true);

        // This must run before UpToService, which reads CadData for order_img.
        CreatTopCAD();//图纸截图
        JieGouMgr.JieGouObjOrder();//结构件订单
        string orderDesign = Alchemy.ClosetTools.AddCabinetJsonDataToServer();//结构件数据
        string orderFloor = LitJson.JsonMapper.ToJson(HouseDeco.SaveMatInfo());//地板墙纸数据
        // Detail and Goods run here, in that order, while the arguments are built.
        IEnumerator UPorder = UpToService(Detail(), Goods(), orderDesign, orderFloor);
        // Drives the upload enumerator by hand, passing on each of its waits.
        while (UPorder.MoveNext())
        {
            // Passes on each wait of UpToService, so this coroutine ends when the upload does.
            yield return UPorder.Current;
        }
    }
    /// <summary>
    /// 图纸截图
    /// </summary>
    public static void CreatTopCAD()
    {
        openSave = true;
        JieGouAddHole.VisiHole(true);
        ModelSelect.UnSelect();
        // A temporary camera looks straight down and draws only the capture layer on a solid
        // background. The size-line drawer is swapped in and the grid drawer removed, and every
        // setting changed here is restored after the capture.
        Camera cam1 = new GameObject("TopCamera").AddComponent<Camera>();
        cam1.gameObject.AddComponent<UFrame>();
        System.Action drawLineEvt = UFrame.DrawSizeLineEvt;
        UFrame.DrawSizeLineEvt = DrawHouseUnit.unique.DrawSizeLine;
        System.Action drawGridEvt = UFrame.DrawGridEvt;
        UFrame.DrawGridEvt = null;
        bool roomUIWasActive = HouseMng.UIactive;
        HouseMng.SetRoomUIActive(true);
        cam1.transform.eulerAngles = new Vector3(90, 0, 0);
        cam1.clearFlags = CameraClearFlags.SolidColor;
        cam1.cullingMask = LyMgr.Mask_Capture;
        cam1.backgroundColor = ColorMgr.capColor;
        cam1.orthographic = true;
        Rect rect = DrawHouseUnit.unique.Rect();
        float max = System.Math.Max(rect.height, rect.width);
        cam1.transform.position = new Vector3(rect.center.x, 10, rect.center.y);
        // orthographicSize is half the visible height. For a 10 x 6 plan with slOffset 0.6 it is 5
        // + 0.3 + 0.4 = 5.7, so the larger side plus a margin fits in view.
        cam1.orthographicSize = max / 2 + DHConfig.slOffset / 2 + 0.4f;
        cam1.depth = -2;
        Texture2D CADimage = ShareFunction.CaptureCamera(cam1, new Rect(0, 0, size.x, size.y));
        Object.Destroy(cam1.gameObject);
        CommonUtils.CADtex = CADimage;
        // The JPG bytes become Base64 text so they can go in a form field.
        CadData = System.Convert.ToBase64String(CADimage.EncodeToJPG());
        HouseMng.SetRoomUIActive(roomUIWasActive);
        UFrame.DrawGridEvt = drawGridEvt;
        UFrame.DrawSizeLineEvt = drawLineEvt;
        JieGouAddHole.VisiHole(false);
        openSave = false;
    }
    /// <summary>
    ///.左下角详情
    /// </summary>
    /// <returns></returns>
    static string Detail()
    {
        // Covers the current floor only; other floors come from earlier saves held in
        // FloorLayerHouseData.
        Dictionary<string, object> data = new Dictionary<string, object>
        {
            {"point", GetPointData() },
            {"roomInfo", HouseMng.SaveData() },
            {"EditeRegion", EditRegion.GetSaveData() },
            {"Mat_Info", HouseDeco.SaveMatInfo() },
            {"wallHole", DWMng.SaveHoleData() },
            {"FloorLayer",floorID},
            {"BuJian",JieGouMgr.JieGouList}
        };
        // Replaces this floor's entry, so repeated saves keep one entry per floor.
        if (FloorLayerHouseData.ContainsKey("FloorLayer" + floorID))
        {
            FloorLayerHouseData.Remove("FloorLayer" + floorID);
            FloorLayerHouseData.Add("FloorLayer" + floorID, data);
        }
        else
        {
            FloorLayerHouseData.Add("FloorLayer" + floorID, data);
        }
        // Serializes every floor, for example keys FloorLayer1 and FloorLayer2 once both have been
        // saved.
        return JsonMapper.ToJson(FloorLayerHouseData);
    }
    /// <summary>
    /// 摆放订单
    /// </summary>
    /// <returns></returns>
    static string Goods()
    {
        // Fills DataMgr.sameIDList with one GoodsInfo list per model id.
        Order_Model();
        string data = string.Empty;
        if (DataMgr.sameIDList.Count != 0)
        {
            foreach (var item in DataMgr.sameIDList)
            {
                string key = item.Key;
                if (key == string.Empty)
                    continue;
                List<GoodsInfo> list = item.Value;
                string tempData = string.Empty;
                // Each group is written as id|count|[{...},{...}] and ends with ';'. For example,
                // two models with id A and one with B give A|2|[{..},{..}];B|1|[{..}];
                data += key + "|" + list.Count + "|" + '[';
                for (int i = 0; i < list.Count; i++)
                {
                    tempData += "{" + '"' + "px" + '"' + ':' + '"' + list[i].px + '"' + "," + '"' + "py" + '"' + ':' + '"' + list[i].py + '"' + "," + '"' + "pz" + '"' + ':' + '"' + list[i].pz + '"' + "," + '"' + "rx" + '"' + ':' + '"' + list[i].rx + '"' + "," + '"' + "ry" + '"' + ':' + '"' + list[i].ry + '"' + "," + '"' + "rz" + '"' + ':' + '"' + list[i].rz + '"' + "," + '"' + "sx" + '"' + ':' + '"' + list[i].sx + '"' + "," + '"' + "sy" + '"' + ':' + '"' + list[i].sy + '"' + "," + '"' + "sz" + '"' + ':' + '"' + list[i].sz + '"' + "," + '"' + "src" + '"' + ':' + '"' + list[i].url + '"' + "," + '"' + "layer" + '"' + ':' + '"' + list[i].Layer + '"' + "," + '"' + "face" + '"' + ':' + '"' + list[i].currentFace + '"' + "," + '"' + "width" + '"' + ':' + '"' + list[i].widths + '"' + "," + '"' + "height" + '"' + ':' + '"' + list[i].heights + '"' + "," + '"' + "length" + '"' + ':' + '"' + list[i].lengths + '"' + "," + '"' + "qiangID" + '"' + ':' + '"' + list[i].qiangID + '"' + "," + '"' + "type" + '"' + ':' + '"' + list[i].type + '"' + "," + '"' + "floorTexIndex" + '"' + ':' + '"' + list[i].floorTexIndex + '"' + "," + '"' + "floorTexTiledType" + '"' + ':' + '"' + list[i].floorTexTiledType + '"' + "," + '"' + "FloorLayer" + '"' + ':' + '"' + "FloorLayer" + floorID + '"' + '}';
                    // Puts a comma between objects but not after the last one.
                    if (list.Count > 1 && i < list.Count - 1)
                    {
                        tempData += ",";
                    }
                    // The last object closes the bracket, and only then is the group appended to
                    // data.
                    if (i == list.Count - 1)
                    {
                        tempData += ']' + ";";
                        data += tempData;
                    }
                }
            }
            if (data != null && data.Length > 1)
            {
                // Drops the final ';' so the text ends at ']'.
                data = data.Remove(data.Length - 1, 1);
            }
        }
        // The text for this floor alone is stored. If merged totals were stored, a later save on
        // another floor would add them in again.
        string layerData = data;
        data = mSortGoodsData(data);
        if (FloorLayerGoodsData.ContainsKey("FloorLayer" + floorID))
        {
            FloorLayerGoodsData.Remove("FloorLayer" + floorID);
            FloorLayerGoodsData.Add("FloorLayer" + floorID, layerData);
        }
        else
        {
            FloorLayerGoodsData.Add("FloorLayer" + floorID, layerData);
        }
        data = DWMng.SaveData(data);
        return data;
    }

    /// <summary>
    /// 上传至服务器
    /// </summary>
    static IEnumerator UpToService(string order_detail, string goods_info, string orderDesign, string orderFloor)
    {
        // Nothing is sent without a plan name; the processing tip is closed before leaving.
        if (order_detail == null || PlaneUIMgr.BaseInfo.planeName == null || PlaneUIMgr.BaseInfo.planeName.Length==0)
        {
            CommonUtils.SetTips(false, string.Empty, false);
            yield break;
        }
        WWWForm form = new WWWForm();
        if (LoginSucces.tokens != null)
            form.AddField("token", LoginSucces.tokens);
        form.AddField("buy_info", goods_info);
        form.AddField("order_detail", order_detail);
        form.AddField("id", LoginSucces.OrderID);
        form.AddField("delivery_id", "3");
        form.AddField("accept_time", "任意");
        form.AddField("payment", "15");
        form.AddField("order_message", string.Empty);
        form.AddField("tax_title", string.Empty);
        form.AddField("num", "1");
        form.AddField("origin", "vr");
        form.AddField("order_img", CadData);
        form.AddField("name", PlaneUIMgr.BaseInfo.planeName);
        // Contact and house fields are added only when a telephone is set.
        if (PlaneUIMgr.BaseInfo.telphone != null)
        {
            form.AddField("mobile", PlaneUIMgr.BaseInfo.telphone);
            form.AddField("room_type_id", LoginSucces.OrderID);
            form.AddField("accept_name", PlaneUIMgr.BaseInfo.UserName);
            form.AddField("built_area", PlaneUIMgr.PlaneInfo.text_build);
            form.AddField("house_type", PlaneUIMgr.PlaneInfo.buildType == null ? string.Empty : PlaneUIMgr.PlaneInfo.buildType);
            form.AddField("room_style_id", PlaneUIMgr.BaseInfo.fengge == null ? string.Empty : PlaneUIMgr.BaseInfo.fengge);
            form.AddField("room_type_id", PlaneUIMgr.BaseInfo.houseType == null ? string.Empty : PlaneUIMgr.BaseInfo.houseType);
            form.AddField("village_id", PlaneUIMgr.PlaneInfo.propertiesType == null ? string.Empty : PlaneUIMgr.PlaneInfo.propertiesType);
        }
        //订单最后柜子数据
        WWWForm form2 = new WWWForm();
        if (LoginSucces.tokens != null)
            form2.AddField("token", LoginSucces.tokens);
        form2.AddField("orderId", LoginSucces.OrderID);
        form2.AddField("json", orderDesign);
        //地板墙纸数据
        WWWForm form3 = new WWWForm();
        if (LoginSucces.tokens != null)
            form3.AddField("token", LoginSucces.tokens);
        form3.AddField("orderId", LoginSucces.OrderID);
        Debug.Log(orderFloor);
        form3.AddField("json", orderFloor);
        // All three requests start at once; progress is shown only for the main order request.
        WWW itemData = new WWW(IUrl.service, form);
        WWW Design = new WWW(IUrl.orderDesign, form2);
        WWW FSdata = new WWW(IUrl.orderFloor, form3);
        while (!itemData.isDone)
        {
            string m_str = "上传进度" + (itemData.uploadProgress * 100).ToString("F0") + "%";
            CommonUtils.SetTips(true, m_str, true);

            // Formatting with F0 rounds 0.996 to "100" while the reply is still pending, so 99% is
            // shown above 0.99.
            if (itemData.uploadProgress > 0.99f)
            {
                m_str = "上传进度" + (99f).ToString("F0") + "%";
                CommonUtils.SetTips(true, m_str, true);
            }
            // Waits one frame per loop.
            yield return false;
        }
        // Keeps yielding until none of the three requests asks to keep waiting.
        while (itemData.MoveNext() || Design.MoveNext() || FSdata.MoveNext())
        {
            yield return Message_Deal.IEwaitForEndOfFrame;
        }
        // Success needs all three requests without error and a code of "200" in the main reply;
        // the cabinet and floor replies are not read.
        if (itemData.isDone && itemData.error == null && Design.isDone && Design.error == null && FSdata.isDone && FSdata.error == null)
        {
            JsonData data = JsonMapper.ToObject(itemData.text);
            if (data["code"].ToString() == "200")
            {
                //上传成功了
                string m_tipsStr = data["data"].ToString();
                CommonUtils.SetTips(true, m_tipsStr, true);
                if (!LoginSucces.Saved())//新的订单
                {
                    // A first save takes the id that the service assigned; later saves keep their
                    // id.
                    LoginSucces.OrderID = data["id"].ToString();
                }
                if (XuanRanPanel.isCreateRenderingPanel)
                {
                    XuanRanPanel.InitialRender();
                    RenderSet.CreateRenderPlane();
                }
                // The service's message stays on screen for two seconds.
                yield return new WaitForSeconds(2);
                CommonUtils.SetTips(false, string.Empty, false);
            }
            else
            {
                //保存失败了
                CommonUtils.SetTips(true, data["data"].ToString(), true);
                saveFailed = true;
                yield return new WaitForSeconds(2);
                CommonUtils.SetTips(false, string.Empty, false);
            }
        }
        else
        {
            // Shows the first error among the three, checked in request order.
            CommonUtils.SetTips(true, itemData.error ?? Design.error ?? FSdata.error, true);
            saveFailed = true;
            yield return new WaitForSeconds(2);
            CommonUtils.SetTips(false, string.Empty, false);
        }
        // Every outcome that reaches this point releases all three requests.
        itemData.Dispose();
        Design.Dispose();
        FSdata.Dispose();
        yield return true;
    }


    /// <summary>
    ///.摆放模型
    /// </summary>
    static void Order_Model()
    {
        // Without a model root nothing is added, and the goods text stays empty.
        if (!DownAssetController.Model)
            return;
        //获取所有激活的Model
        ModelInfo[] objs = DownAssetController.Model.transform.GetComponentsInChildren<ModelInfo>();
        ArrangementModel(GetActiveObj(objs));//区分相同ID的模型
        AddDataToOrderList();//摆放模型数据    
    }
    /// <summary>
    /// 区分开激活的Model
    /// </summary>
    /// <param name="models">Models.</param>
    static List<OrderModelData> GetActiveObj(ModelInfo[] models)
    {
        List<OrderModelData> objList = new List<OrderModelData>();
        //对激活的model进行分类
        for (int i = 0; i < models.Length; i++)
        {
            // Keeps models whose own active flag is set.
            if (models[i].gameObject.activeSelf)
            {
                ModelInfo model = models[i];
                OrderModelData tempData = new OrderModelData{ obj = models[i].gameObject, json = model.info.json };
                objList.Add(tempData);
            }
        }
        return objList;
    }
    /// <summary>
    /// 整理所有的模型
    /// </summary>
    /// <param name="tList">T list.</param>
    static void ArrangementModel(List<OrderModelData> tList)
    {
        if (tList.Count != 0)
        {
            for (int i = 0; i < tList.Count; i++)
            {
                // Groups models by the text of their json id.
                string key = tList[i].json["id"].ToString();
                AddNewModelData(tList[i]);
                // Pulls every later model with the same id into the group. For ids [A, B, A]: at
                // i=0 both A models are added and index 2 is removed, leaving [A, B]; at i=1, B
                // forms its own group.
                for (int k = tList.Count - 1; k > i; k--)
                {
                    if (tList[k].json["id"].ToString() == key)
                    {
                        AddNewModelData(tList[k]);
                        // Removes from the end so the indices still to be checked stay valid.
                        tList.RemoveAt(k);
                    }
                }
            }
        }
    }
    static void AddNewModelData(OrderModelData info)
    {
        List<OrderModelData> tList;
        // Adds to an existing list, so the dictionary must be cleared between saves.
        if (DataMgr.OrderModelData.TryGetValue(info.json["id"].ToString(), out tList))
        {
            tList.Add(info);
        }
        else
        {
            tList = new List<OrderModelData>();
            tList.Add(info);
            DataMgr.OrderModelData.Add(info.json["id"].ToString(), tList);
        }
    }
    /// <summary>
    /// 添加数据到订单清单内
    /// </summary>
    static void AddDataToOrderList()
    {
        foreach (var item in DataMgr.OrderModelData)
        {
            List<GoodsInfo> list = new List<GoodsInfo>();
            for (int i = 0; i < item.Value.Count; i++)
            {
                GameObject model = item.Value[i].obj as GameObject;
                Vector3 position = model.transform.position;
                Vector3 localScal = model.transform.localScale;
                Vector3 rotate = model.transform.eulerAngles;
                GoodsInfo data = new GoodsInfo();
                data.good_name = model.name;
                data.goods_id = item.Key.ToString();
                // Each entry carries the size of its group, for example "2" for both of two A
                // models.
                data.num = item.Value.Count.ToString();
                data.px = position.x.ToString();
                data.py = position.y.ToString();
                data.pz = position.z.ToString();
                data.rx = rotate.x.ToString();
                data.ry = rotate.y.ToString();
                data.rz = rotate.z.ToString();
                data.sx = localScal.x.ToString();
                data.sy = localScal.y.ToString();
                data.sz = localScal.z.ToString();
                data.url = string.Empty;
                data.Layer = string.Empty;
                data.widths = string.Empty;
                data.heights = string.Empty;
                data.lengths = string.Empty;
                data.currentFace = string.Empty;
                data.qiangID = string.Empty;
                // Placed models are type "1", and their size, face, wall and floor-texture fields
                // are empty.
                data.type = 1.ToString();
                data.floorTexIndex = string.Empty;
                data.floorTexTiledType = string.Empty;
                list.Add(data);
            }
            // If the id is already present, the existing list is kept and the new one is dropped.
            if (!DataMgr.sameIDList.ContainsKey(item.Key.ToString()))
                DataMgr.sameIDList.Add(item.Key, list);
        }
    }
    /// <summary>
    /// Merges this floor's goods text with the stored texts of every other floor, keeping the
    /// id|count|[...] format and summing counts per id. For example, the current A|2|[x,y] and
    /// another floor's A|1|[z];B|1|[w] give A|3|[x,y,z];B|1|[w].
    /// </summary>
    static string mSortGoodsData(string str)
    {
        string allData = str;
        string[] allGoodsData = allData.Split(';');
        List<GoodsDataInfo> mList = new List<GoodsDataInfo>();
        for (int i = 0; i < allGoodsData.Length; i++)
        {
            if (allGoodsData[i].Length == 0)
                continue;
            string[] detailData = allGoodsData[i].Split('|');
            // Brackets are stripped so details from several floors can be joined and then wrapped
            // once.
            string mDetail = detailData[2].Replace("[", string.Empty);
            mDetail = mDetail.Replace("]", string.Empty);
            GoodsDataInfo info = new GoodsDataInfo();
            info.goodID = detailData[0];
            info.num = detailData[1];
            info.detail = mDetail;
            mList.Add(info);
        }
        if (FloorLayerGoodsData.Count != 0)
        {
            foreach (var item in FloorLayerGoodsData)
            {
                // The current floor is skipped because its text arrived as str.
                if ("FloorLayer" + floorID == item.Key)
                {
                    continue;
                }
                string str1 = (string)item.Value;
                string[] allGoodsData1 = str1.Split(';');
                for (int i = 0; i < allGoodsData1.Length; i++)
                {
                    if (allGoodsData1[i].Length == 0)
                        continue;
                    string[] detailData = allGoodsData1[i].Split('|');
                    string mDetail = detailData[2].Replace("[", string.Empty);
                    mDetail = mDetail.Replace("]", string.Empty);
                    bool isSame = false;
                    for (int j = 0; j < mList.Count; j++)
                    {
                        if (mList[j].goodID == detailData[0])
                        {
                            // Counts are parsed as integers, so every stored count must be numeric
                            // text.
                            mList[j].num = (int.Parse(mList[j].num) + int.Parse(detailData[1])).ToString();
                            mList[j].detail += "," + mDetail;
                            isSame = true;
                        }
                    }
                    if (!isSame)
                    {
                        GoodsDataInfo info = new GoodsDataInfo();
                        info.goodID = detailData[0];
                        info.num = detailData[1];
                        info.detail = mDetail;
                        mList.Add(info);
                    }
                }
            }
            string resultStr = string.Empty;
            for (int i = 0; i < mList.Count; i++)
            {
                if (i == mList.Count - 1)
                {
                    resultStr += mList[i].goodID + "|" + mList[i].num + "|[" + mList[i].detail + "]";
                }
                else
                {
                    resultStr += mList[i].goodID + "|" + mList[i].num + "|[" + mList[i].detail + "];";
                }
                // The result is rebuilt from mList; if mList is empty, str stays as it was passed
                // in.
                str = resultStr;
            }
            return str;
        }
        // With no stored floors, the text comes back unchanged.
        return str;
    }
    /// <summary>
    /// 标识点坐标
    /// </summary>
    static Dictionary<string, PointInfo> GetPointData()
    {
        Dictionary<string, PointInfo> pointInfo = new Dictionary<string, PointInfo>();
        int i = 0;
        // Writes two entries per edge, keyed p0, p1, ... in edge order; a point shared by several
        // edges is written once for each edge.
        foreach (var item in DrawHouseUnit.unique.allEdges)
        {
            pointInfo.Add("p" + i++, new PointInfo(item.Value.p1));
            pointInfo.Add("p" + i++, new PointInfo(item.Value.p2));
        }
        return pointInfo;
    }
    /// <summary>
    /// 保存历史记录中的记录
    /// </summary>
    /// <param name="currentID"></param>
    public static void SetOrderDataOfHistroyCtr(int currentID)
    {
        // Does nothing on an empty history; otherwise currentID must be a valid index into
        // HistroyRecodList.
        if (HistroyRecodMgr.HistroyRecodList.Count != 0)
        {
            HistroyData data = HistroyRecodMgr.HistroyRecodList[currentID];
            switch (data.type)
            {
                case "0":
                    GameObject go = GameObject.Find(data.objName);
                    break;
                default:
                    break;
            }
        }
    }
}
public class OrderModelData
{
    public GameObject obj;
    public LitJson.JsonData json;
}
public class PointInfo
{
    public string px;
    public string pz;

    /// <summary>
    /// The 2D y is stored as pz, matching the world z axis that the plan's y uses in CreatTopCAD.
    /// </summary>
    public PointInfo(AnalyticGeometry2D.Point p)
    {
        this.px = p.x.ToString();
        this.pz = p.y.ToString();
    }
    public PointInfo(string v1, string v2)
    {
        this.px = v1;
        this.pz = v2;
    }
}
/// <summary>
///  立方体样式
/// </summary>
public class CubeInfo
{
    public string cubeID;
    public string cubeHeight;
    public string cubeHouDu;
}
/// <summary>
/// 摆放模型
/// </summary>
public class GoodsDataInfo
{
    public string goodID;
    public string num;
    public string detail;
}
