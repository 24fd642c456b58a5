/*
 * Restores a saved house order from the service into the scene and rebuilds single floors when the
 * user switches floors. RegainHouseData clears the shared lists and starts StartRegain.
 * StartRegain saves any drawn walls, cleans the scene and downloads the order. It then stores
 * every floor in OrderMgr.FloorLayerHouseData, and each floor's goods and door/window records in
 * OrderMgr.FloorLayerGoodsData and DWMng.floorRecords. After that it rebuilds walls, rooms, wall
 * holes, structural parts, goods, edit regions and materials for the current floor, waiting until
 * count reaches toltal. mBackotherHouse and mGetFloorIDdata switch floors by saving, cleaning,
 * then rebuilding the chosen floor from those stored records through mBackHouse and mBackGoods.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using AnalyticGeometry2D;
using LitJson;
using UnityEngine;
using script.loginRegister;
using script.EventCenter;

/// <summary>
/// 数据恢复总管理
/// </summary>
public class RegainHouseMgr
{
    public enum BackMgr
    {
        open,
        close
    }

    public enum FloorLayerMgr
    {
        OPEN,
        CLOSE
    }

    public enum LayerType
    {
        BUILD,
        DEL,
    }

    /// <summary>
    /// Set to open while a restore or floor switch runs, and back to close on each path once the
    /// request or rebuild has been started.
    /// </summary>
    public static BackMgr backmgr = BackMgr.close;
    /// <summary>
    /// Goods of type "1" on the current floor, filled by RegainModel or mBackGoods; each entry is
    /// passed to Model.DownGood.
    /// </summary>
    public static List<GoodData> modelList = new List<GoodData>();
    /// <summary>
    /// Structural parts in read order; SetJieGouInfo reads them by a one-based index into this
    /// list.
    /// </summary>
    public static List<GoodData> jiegouList = new List<GoodData>();
    /// <summary>
    /// goods_info arrays walked by RegainModel; RegainHouseData clears it, so one restore normally
    /// holds a single array.
    /// </summary>
    public static List<JsonData> Floor_goods_List = new List<JsonData>();
    
    /// <summary>
    /// Number of items the restore waits for: material entries plus goods and doors/windows of the
    /// current floor.
    /// </summary>
    public static float toltal = 0;
    /// <summary>
    /// Progress value compared with toltal by StartRegain's wait loop and shown by the wait panel.
    /// </summary>
    public static float count = 0;
    /// <summary>
    /// Doors/windows counted by RegainModel; RegainEditeRegion waits while it is above 1.
    /// </summary>
    public static float dwCount = 0;

    /// <summary>
    /// Points drawn by Draw, each consecutive pair as one line.
    /// </summary>
    private static List<Vector3> p3 = new List<Vector3>();
    private static MatchEvaluator sg;

    /// <summary>
    /// Entry point for restoring a saved order; empties all three shared lists first so goods and
    /// layouts from an earlier restore are not mixed in, then runs the restore as a coroutine.
    /// </summary>
    public static void RegainHouseData(int orderID, bool changeID)
    {
        modelList.Clear();
        jiegouList.Clear();
        Floor_goods_List.Clear();
        SystemEvt.StartCoroutineAction(StartRegain(orderID, changeID));
    }

    private static IEnumerator StartRegain(int orderID, bool changeID)
    {
        // If walls are already drawn, they are saved before CleanData wipes the scene, so the
        // current work is kept; when that save fails, the scene stays and no order is opened.
        if (DrawHouseUnit.unique.allEdges.Count != 0)
        {
            yield return OrderMgr.SaveOrder();
            if (OrderMgr.saveFailed)
                yield break;
        }

        // The scene is wiped only after any save has succeeded, and drawing starts in the 2D view.
        SystemEvt.CleanData();
        Mess.OnViewState(EnumList.ViewType.TwoD);

        // Counters restart for each restore, so the wait panel opens showing 0 of 0.
        count = 0;
        toltal = 0;
        dwCount = 0;
        CommInter.OnOpenTopPanel(PanelName.UIWaitFor, UIManager.UITrasType.TopUI);
        Alchemy.UFrame.IsWaitForProgressEvt(count, toltal);
        backmgr = BackMgr.open;

        // The order is fetched with the login token and the order id in the query string.
        WWW www = new WWW(script.common.IUrl.backHuxingOrderDeatail + script.loginRegister.LoginSucces.tokens +
                          "&oid=" + orderID);

        yield return www;
        // Only a finished request with no error is parsed; otherwise the error is shown as a tip
        // and the wait panel is closed.
        if (www.isDone && www.error == null)
        {
            JsonData json = JsonMapper.ToObject(www.text);
            // Any code other than "200" closes the panel and leaves the scene as CleanData left
            // it.
            if (json["code"].ToString() == "200")
            {
                JsonData data = json["data"];
                // When changeID is false, the current LoginSucces.OrderID is kept while the
                // order's content is loaded.
                if (changeID)
                {
                    LoginSucces.OrderID = data["id"].ToString();
                }

                LoginSucces.uid = data["user_id"].ToString();
                // The order keeps its name, so a save of the reopened order reaches the service.
                PlaneUIMgr.BaseInfo.planeName = data["name"].ToString();
                JsonData orderDetail = JsonMapper.ToObject(ConvertToUTF8(data["order_detail"].ToString()));
                // The floor count is the number of keys in the detail, e.g. FloorLayer1 and
                // FloorLayer2 give 2.
                Message_Deal.floorMaxID = orderDetail.Count;
                // Every floor of the order is kept where a save in this start keeps it (its goods and doors
                // and windows: RegainModel), so a floor switch rebuilds it as any other and a later save keeps it.
                OrderMgr.FloorLayerHouseData.Clear();
                OrderMgr.FloorLayerGoodsData.Clear();
                DWMng.floorRecords.Clear();
                foreach (KeyValuePair<string, JsonData> layer in orderDetail)
                    OrderMgr.FloorLayerHouseData.Add(layer.Key, HouseData(layer.Value));
                // Only the floor named by OrderMgr.floorID is drawn now; the others stay in
                // FloorLayerHouseData for a later switch.
                JsonData floor = orderDetail["FloorLayer" + OrderMgr.floorID];

                // Materials come from the floor's Mat_Info or, failing that, from the json string
                // of the first floor_info entry; each entry adds one to toltal.
                JsonData mats = null;
                if (ReadJSON.ContainsKey(floor, "Mat_Info"))
                {
                    mats = floor["Mat_Info"];
                    toltal += mats.Count;
                }
                else if (ReadJSON.ContainsKey(data, "floor_info"))
                {
                    JsonData d = data["floor_info"];

                    if (d.Count != 0)
                    {
                        mats = JsonMapper.ToObject(d[0]["json"].ToString());
                        toltal += mats.Count;
                    }
                }

                // Walls are built first, then the camera is fitted to the house with 3 units of
                // margin, before rooms and holes are laid on them.
                RegainWalls(floor["point"]);
                CameraCtr.SetOrthoSize(DrawHouseUnit.unique.OrthographicSize() + 3);
                if (ReadJSON.ContainsKey(floor, "roomInfo"))
                {
                    HouseMng.Regain(floor["roomInfo"]);
                }

                if (ReadJSON.ContainsKey(floor, "wallHole"))
                {
                    // Each saved wall hole becomes one DWMng.Info and is restored in a single
                    // call.
                    List<DWMng.Info> datas = new List<DWMng.Info>();
                    for (int i = 0; i < floor["wallHole"].Count; i++)
                    {
                        datas.Add(new DWMng.Info(floor["wallHole"][i]));
                    }

                    DWMng.RestoreDW(datas);
                }

                // Order matters here: parts and goods add to toltal and start loading before edit
                // regions wait on doors/windows and materials start last.
                GetJieGouData(orderDetail);
                RegainModel(data["goods_info"]);
                yield return RegainEditeRegion(floor);
                RegainMats(mats);
                // Polls at each frame end until count is within 0.1 of toltal; when RegainModel
                // has set both to 0.01, the loop exits at once.
                while (toltal - count > 0.1f)
                {
                    yield return Message_Deal.IEwaitForEndOfFrame;
                }

                yield return new WaitForSeconds(0.03f);

                // 显示百宝箱的东西
                CommonUtils.IsImportObj().gameObject.SetActive(true);
                // 恢复阳台
                DWMng.UI_Visible(true);
                // Closing the panel and resetting backmgr happen only after the wait loop and the
                // short delay.
                CommInter.OnCloseWindow(PanelName.UIWaitFor, true);
                backmgr = BackMgr.close;
            }
            else
            {
                Debug.LogError("code == 100");
                CommInter.OnCloseWindow(PanelName.UIWaitFor, true);
                backmgr = BackMgr.close;
            }
        }
        else
        {
            CommonUtils.SetTips(true, www.error);
            CommInter.OnCloseWindow(PanelName.UIWaitFor, true);
            backmgr = BackMgr.close;
        }
        // Reached on the success, service-error and network-error paths alike, so the request is
        // always released there.
        www.Dispose();
    }
    
    /// <summary>
    /// 获取构件数据
    /// </summary>
    private static void GetJieGouData(JsonData orderDetail)
    {
        // Parts are read only from FloorLayer1, whatever floor is current; an entry without goodID
        // is skipped, but jiegouType must be present.
        if (!ReadJSON.ContainsKey(orderDetail["FloorLayer1"], "BuJian"))
            return;
        
        JsonData joData = orderDetail["FloorLayer1"]["BuJian"];
        for (int i = 0; i < joData.Count; i++)
        {
            if (!ReadJSON.ContainsKey(joData[i], "goodID"))
                continue;

            GoodData good = new GoodData();
            good.goodID = joData[i]["goodID"].ToString();
            good.position = new Vector3(GetJsonValue(joData, i, "px"), GetJsonValue(joData, i, "py"),
                GetJsonValue(joData, i, "pz"));
            good.angle = new Vector3(GetJsonValue(joData, i, "rx"), GetJsonValue(joData, i, "ry"),
                GetJsonValue(joData, i, "rz"));
            good.scale = new Vector3(GetJsonValue(joData, i, "sx"), GetJsonValue(joData, i, "sy"),
                GetJsonValue(joData, i, "sz"));
            good.goodType = joData[i]["jiegouType"].ToString();
            jiegouList.Add(good);
        }
    }
    
    
    /// <summary>
    /// 恢复模型
    /// </summary>
    private static void RegainModel(JsonData data)
    {
        // modelList is rebuilt from scratch, while each array in Floor_goods_List is walked again.
        modelList.Clear();
        Floor_goods_List.Add(data);
        List<DWMng.Info> dws = new List<DWMng.Info>();
        for (int j = 0; j < Floor_goods_List.Count; j++)//goods_info    
        {
            JsonData jd = Floor_goods_List[j];    
            for (int i = 0; i < jd.Count; i++)
            {
                // Each goods entry carries goods_detail as a JSON string holding a list of
                // placements of that good.
                JsonData goodsDetail = JsonMapper.ToObject(jd[i]["goods_detail"].ToString());
                for (int k = 0; k < goodsDetail.Count; k++)
                {
                    // Each placement is also kept with its floor's goods or doors and windows.
                    Dictionary<string, object> floors = ReadJSON.ContainsKey(goodsDetail[k], "isDW") ? DWMng.floorRecords : OrderMgr.FloorLayerGoodsData;
                    string layer = goodsDetail[k]["FloorLayer"].ToString();
                    object held;
                    // Records take the form id|1|[placement], joined by ';', e.g. two placements
                    // of good 12 give "12|1|[{...}];12|1|[{...}]", the form mBackGoods splits.
                    floors[layer] = (floors.TryGetValue(layer, out held) ? held + ";" : string.Empty) + jd[i]["goods_id"].ToString() + "|1|[" + goodsDetail[k].ToJson() + "]";
                    // A placement marked isDW becomes a door/window; every other one becomes a
                    // GoodData.
                    if (ReadJSON.ContainsKey(goodsDetail[k], "isDW"))
                    {
                        dws.Add(new DWMng.Info(goodsDetail[k]));
                    }
                    else
                    {
                        GoodData good = new GoodData()
                        {
                            goodID = jd[i]["goods_id"].ToString(),
                            position = new Vector3(GetJsonValue(goodsDetail, k, "px"),
                                GetJsonValue(goodsDetail, k, "py"), GetJsonValue(goodsDetail, k, "pz")),
                            angle = new Vector3(GetJsonValue(goodsDetail, k, "rx"), GetJsonValue(goodsDetail, k, "ry"),
                                GetJsonValue(goodsDetail, k, "rz")),
                            scale = new Vector3(GetJsonValue(goodsDetail, k, "sx"), GetJsonValue(goodsDetail, k, "sy"),
                                GetJsonValue(goodsDetail, k, "sz")),
                            goodType = goodsDetail[k]["type"].ToString()
                        };
                       
                        // Only type "1" placements on the current floor are loaded now; placements
                        // on other floors live only in the records built above.
                        if (goodsDetail[k]["type"].ToString() == "1" && goodsDetail[k]["FloorLayer"].ToString()=="FloorLayer"+OrderMgr.floorID)
                        {
                            modelList.Add(good);
                        }
                    }
                }
            }
        }

        // toltal grows by the models and doors/windows to be loaded, on top of any material count.
        toltal += modelList.Count + dws.Count;
        dwCount = dws.Count;
        // With nothing to wait for, count and toltal both become 0.01, so progress reads complete
        // and the wait loop in StartRegain ends.
        if (toltal == 0)
        {
            count = toltal = 0.01f;
        }
        
        Alchemy.UFrame.IsWaitForProgressEvt(count, toltal);
        // Doors/windows are restored first, then model downloads are started and structural parts
        // created.
        DWMng.RestoreDW(dws);
        RestoreModels(modelList);
        LoadJieGou();
    }

    /// <summary>
    /// Starts one Model.DownGood coroutine per entry and returns without waiting for any of them.
    /// </summary>
    private static void RestoreModels(List<GoodData> datas)
    {
        for (int i = 0; i < datas.Count; i++)
        {
            SystemEvt.StartCoroutineAction(Model.DownGood(datas[i], null, true));
        }
    }

    /// <summary>
    /// Creates one part per jiegouList entry by its type; the transforms stay in jiegouList for
    /// SetJieGouInfo.
    /// </summary>
    private static void LoadJieGou()
    {
        if (jiegouList.Count == 0) return;

        for (int i = 0; i < jiegouList.Count; i++)
        {
            GoodData item = jiegouList[i];
            JieGouMgr.CreateBuJian(item.goodType);
        }
    }

    /// <summary>
    /// Reads field str of entry k as text and parses it with float.Parse under the current culture;
    /// text that is not a number throws FormatException.
    /// </summary>
    private static float GetJsonValue(JsonData goodsDetail, int k, string str)
    {
        return float.Parse(goodsDetail[k][str].ToString());
    }

    /// <summary>
    /// Points are keyed "p0", "p1" and so on; the member count gives the last index read.
    /// </summary>
    private static void RegainWalls(JsonData wallPoints)
    {
        List<Vector2> points = new List<Vector2>();
        for (int i = 0; i < wallPoints.Count; i++)
        {
            JsonData pd = wallPoints["p" + i];
            float x = float.Parse(pd["px"].ToString());
            float z = float.Parse(pd["pz"].ToString());
            points.Add(new Vector2(x, z));
        }
        RegainWalls(points);
    }

    /// <summary>
    /// Points are taken in pairs, (0,1) then (2,3), each pair one wall of DHConfig.wallWidth, so an
    /// even count is expected.
    /// </summary>
    private static void RegainWalls(List<Vector2> points)
    {
        List<Edge> edges = new List<Edge>();
        for (int i = 0; i * 2 < points.Count; i++)
        {
            edges.Add(new DHEdge(new DHPoint(points[i * 2].x, points[i * 2].y),
                new DHPoint(points[i * 2 + 1].x, points[i * 2 + 1].y),
                DHConfig.wallWidth, DrawHouseUnit.unique));
        }

        DrawHouseUnit.unique.AddEdges(edges);

        // The house is computed from all edges before the camera is placed above its centre.
        DrawHouseUnit.unique.CalcHouse();
        CameraCtr.Top(DrawHouseUnit.unique.Center(10));
    }

    /// <summary>
    /// Draws p3 with GL in immediate mode, using the material's first pass.
    /// </summary>
    private static void Draw()
    {
        DHConfig.matEdAttackPoint.SetPass(0);
        GL.PushMatrix();
        GL.Begin(GL.LINES);
        for (int i = 0; i < p3.Count; i++)
        {
            GL.Vertex(p3[i]);
        }

        GL.End();
        GL.PopMatrix();
    }

    /// <summary>
    /// A null mats means no materials; otherwise HouseDeco.RestoreMat runs as its own coroutine and
    /// is not awaited.
    /// </summary>
    private static void RegainMats(JsonData mats)
    {
        if (mats != null)
        {
            SystemEvt.StartCoroutineAction(HouseDeco.RestoreMat(mats));
        }
    }

    /// <summary>
    /// A floor without EditeRegion restores nothing and ends at once.
    /// </summary>
    private static IEnumerator RegainEditeRegion(JsonData floor)
    {
        if (!ReadJSON.ContainsKey(floor, "EditeRegion"))
            yield break;

        JsonData edrgs = floor["EditeRegion"];

        // Waits frame by frame while dwCount is above 1.
        while (dwCount>1)
        {
            yield return Message_Deal.IEwaitForEndOfFrame;
        }
        // Each region key maps to its points and to edge types at matching indexes.
        Dictionary<string, List<Point>> infos = new Dictionary<string, List<Point>>();
        Dictionary<string, List<Enums.EdgeType>> types = new Dictionary<string, List<Enums.EdgeType>>();
        foreach (var data in edrgs)
        {
            List<Point> list = new List<Point>();
            List<Enums.EdgeType> kinds = new List<Enums.EdgeType>();
            // Enumerating a LitJson object yields its members as key/value pairs, hence the cast.
            KeyValuePair<string, JsonData> temp = (KeyValuePair<string, JsonData>) data;
            for (int i = 0; i < temp.Value.Count; i++)
            {
                list.Add(new EdPoint(float.Parse(temp.Value[i]["px"].ToString()), float.Parse(temp.Value[i]["pz"].ToString())));
                // A point saved without a type (an older order) gives a normal edge.
                kinds.Add(ReadJSON.ContainsKey(temp.Value[i], "type") ? (Enums.EdgeType)Enum.Parse(typeof(Enums.EdgeType), temp.Value[i]["type"].ToString()) : Enums.EdgeType.normal);
            }
            infos.Add(temp.Key, list);
            types.Add(temp.Key, kinds);
        }

        EditRegion.Restore(infos, types);

        yield return null;
    }

    /// <summary>
    /// i is one-based, so i = 1 reads jiegouList[0]; an index outside the list leaves obj
    /// unchanged.
    /// </summary>
    public static void SetJieGouInfo(GameObject obj, int i)
    {
        i--;
        if (i >= jiegouList.Count || i < 0)
        {
            return;
        }

        GoodData good = jiegouList[i];
        obj.transform.position = good.position;
        obj.transform.eulerAngles = good.angle;
        obj.transform.localScale = good.scale;
        // Drag components are added only when missing, so repeated calls do not stack them; obj
        // must already carry a JieGouInfo.
        if (!obj.GetComponent<JieGouDrag>())
        {
            obj.AddComponent<JieGouDrag>();
        }

        if (!obj.GetComponent<ObjectDrag>())
        {
            obj.AddComponent<ObjectDrag>();
        }

        obj.GetComponent<JieGouInfo>().goodID = good.goodID;
    }

    //序列化时，Uncode编码例如：/u6211/u662F，转换为正常显示
    private static string ConvertToUTF8(string str)
    {
        Regex reg = new Regex(@"(?i)\\[uU]([0-9a-f]{4})");
        return reg.Replace(str.Replace("#", "\\"), m => ((char) Convert.ToInt32(m.Groups[1].Value, 16)).ToString());
    }

    /// <summary>
    /// 本地保存的其他户型数据mBackHouse,floorLayerData
    /// </summary>
    /// <param name="floorID">Floor.</param>
    public static void mBackotherHouse(string floorID, LayerType type)
    {
	    // BUILD switches to floorID; DEL hands deletion to FloorLayerDataMgr.
	    Debug.Log(type);
        switch (type)
        {
            case LayerType.BUILD:
                SystemEvt.StartCoroutineAction(mGetFloorIDdata(floorID, type));
                break;
            case LayerType.DEL:
                SystemEvt.StartCoroutineAction(FloorLayerDataMgr.mDelFloorLayer(floorID, type));
                break;
        }
    }

    /// <summary>
    /// OPEN while the shown floor is being saved before a switch.
    /// </summary>
    public static FloorLayerMgr floorLayerMgr =FloorLayerMgr.CLOSE;
    /// <summary>
    /// 获取当前层楼的ID所有产品数据
    /// </summary>
    /// <returns>The floor I.</returns>
    /// <param name="floorID">Floor I.</param>
    public static IEnumerator mGetFloorIDdata(string floorID, LayerType type)
    {
        floorLayerMgr = FloorLayerMgr.OPEN;
        switch (type)
        {
            //楼层建立
            case LayerType.BUILD:
                //当前层楼数据不为空才保存，不然保存后 没数据保存。
                Debug.Log("保存的这里");
                // A floor is only saved when it has rooms; the flag is set back to CLOSE either way.
                if (DrawHouseUnit.unique.regions.Count != 0)
                {
                    yield return OrderMgr.SaveOrder();
                    floorLayerMgr = FloorLayerMgr.CLOSE;
                }
                else
                {
                    floorLayerMgr = FloorLayerMgr.CLOSE;
                }
                break;

            //楼层删除
            case LayerType.DEL:
                floorLayerMgr = FloorLayerMgr.CLOSE;
                break;
        }
        // The switch goes on only once the save step has set the flag back to CLOSE.
        yield return new WaitUntil(() => floorLayerMgr == FloorLayerMgr.CLOSE);
        backmgr = BackMgr.open;
        // The new floor id is set before the clean, so the lookups below use the requested floor.
        OrderMgr.floorID = floorID;
        // The floor shown is cleared; the floor asked for comes back from the saved data, or starts empty.
        SystemEvt.CleanData();
        modelList.Clear();
        jiegouList.Clear();
        yield return null;

        // The floors saved in this start or read from a reopened order.
        if (backmgr == BackMgr.open && OrderMgr.FloorLayerHouseData.Count != 0)
        {
	        // floorID "3" gives index 2; with two stored floors, 2 < 2 fails and no house is
	        // rebuilt.
	        if (int.Parse(OrderMgr.floorID) - 1 < OrderMgr.FloorLayerHouseData.Count)
	        {
		        // House and goods rebuilds start as separate coroutines and are not awaited.
		        SystemEvt.StartCoroutineAction(mBackHouse());
	        }

	        if (int.Parse(OrderMgr.floorID) - 1 < OrderMgr.FloorLayerGoodsData.Count)
	        {
		        SystemEvt.StartCoroutineAction(mBackGoods());
	        }
            // Doors/windows for this floor come from the records kept by RegainModel or a save.
            DWMng.RestoreDW(DWMng.FloorInfos("FloorLayer" + floorID));
        }
        // backmgr closes as soon as the rebuilds are started, not when they finish.
        backmgr = BackMgr.close;
    }

    /// <summary>
    /// 恢复户型数据
    /// </summary>
    /// <returns>The back house.</returns>
    static IEnumerator mBackHouse()
    {
        object hData;
        // A floor with no stored house data leaves the cleaned scene empty.
        if (OrderMgr.FloorLayerHouseData.TryGetValue("FloorLayer" + OrderMgr.floorID, out hData))
        {
            Dictionary<string, object> data = (Dictionary<string, object>)hData;
            yield return mGetHouseData(data);
        }
        yield return true;
    }

    /// <summary>
    /// 获取户型点坐标数据
    /// </summary>
    /// <returns>The house data.</returns>
    /// <param name="data">Data.</param>
    static IEnumerator mGetHouseData(Dictionary<string, object> data)
    {
        object pInfo;
        if (data.TryGetValue("point", out pInfo))
        {
            // The points are PointInfo objects, as HouseData builds them; enumeration order sets
            // the wall pairs.
            Dictionary<string, PointInfo> pointInfos = (Dictionary<string, PointInfo>)pInfo;
            List<Vector2> point = new List<Vector2>();
            foreach (var pInfo1 in pointInfos)
            {
                PointInfo pif = pInfo1.Value;
                float x = float.Parse(pif.px);
                float z = float.Parse(pif.pz);
                Vector2 p1 = new Vector2(x, z);
                point.Add(p1);
            }
            RegainWalls(point);
            object rooms;
            if (data.TryGetValue("roomInfo", out rooms))
                HouseMng.Regain(JsonMapper.ToObject(JsonMapper.ToJson(rooms)));
            object holes;
            if (data.TryGetValue("wallHole", out holes))
            {
                List<DWMng.Info> infos = new List<DWMng.Info>();
                foreach (JsonData hole in JsonMapper.ToObject(JsonMapper.ToJson(holes)))
                    infos.Add(new DWMng.Info(hole));
                DWMng.RestoreDW(infos);
            }
            object roofType;
            if (data.TryGetValue("HouseType", out roofType))
            {
                Debug.Log("需要重新编写");
            }

            object cubeInfos;
            if (data.TryGetValue("CubeInfo", out cubeInfos))
            {
                Dictionary<string, CubeInfo> cubeinfos = (Dictionary<string, CubeInfo>)cubeInfos;
                foreach (var cubeInfo in cubeinfos)
                {
                    //暂时也没写如何恢复立方体构件类
                    CubeInfo cubeinfo = new CubeInfo();
                    cubeinfo.cubeID = cubeInfo.Value.cubeID;
                    cubeinfo.cubeHeight = cubeInfo.Value.cubeHeight;
                    cubeinfo.cubeHouDu = cubeInfo.Value.cubeHouDu;
                }
            }

            object bjInfos;
            if (data.TryGetValue("BuJian", out bjInfos))//恢复构件数据
            {
                // HouseData stores BuJian as this typed dictionary, so the cast holds for reopened
                // orders.
                Dictionary<string, JieGouOrderInfo> bjinfos = (Dictionary<string, JieGouOrderInfo>)bjInfos;
                foreach (var bjInfo in bjinfos)
                {
                    //构件直接丢到list中，方便后面统一释放
                    GoodData good = new GoodData();
                    good.goodID = bjInfo.Value.goodID;
                    good.position = new Vector3(float.Parse(bjInfo.Value.px), float.Parse(bjInfo.Value.py),
                        float.Parse(bjInfo.Value.pz));
                    good.angle = new Vector3(float.Parse(bjInfo.Value.rx), float.Parse(bjInfo.Value.ry),
                        float.Parse(bjInfo.Value.rz));
                    good.scale = new Vector3(float.Parse(bjInfo.Value.sx), float.Parse(bjInfo.Value.sy),
                        float.Parse(bjInfo.Value.sz));
                    good.goodType = bjInfo.Value.jiegouType;
                    jiegouList.Add(good);
                }
                LoadJieGou();
            }

            // Cut regions, then finishes, come back as a reopened order's do.
            JsonData floor = JsonMapper.ToObject(JsonMapper.ToJson(data));
            yield return RegainEditeRegion(floor);
            RegainMats(ReadJSON.ContainsKey(floor, "Mat_Info") ? floor["Mat_Info"] : null);
        }

        yield return true;
    }

    /// <summary>
    /// A floor of a reopened order in the form OrderMgr.Detail keeps a floor saved in this start.
    /// </summary>
    private static Dictionary<string, object> HouseData(JsonData floor)
    {
        // Plain converts the whole floor, then point and BuJian are swapped for the typed
        // dictionaries that mGetHouseData casts to.
        Dictionary<string, object> data = (Dictionary<string, object>)Plain(floor);
        Dictionary<string, PointInfo> points = new Dictionary<string, PointInfo>();
        foreach (KeyValuePair<string, JsonData> p in floor["point"])
            points.Add(p.Key, new PointInfo(p.Value["px"].ToString(), p.Value["pz"].ToString()));
        data["point"] = points;
        if (ReadJSON.ContainsKey(floor, "BuJian"))
            data["BuJian"] = JsonMapper.ToObject<Dictionary<string, JieGouOrderInfo>>(floor["BuJian"].ToJson());
        return data;
    }

    /// <summary>Saved data as the dictionaries, lists and strings it was written from (JsonMapper.ToJson can't write a JsonData held in them).</summary>
    private static object Plain(JsonData json)
    {
        // Objects become dictionaries and arrays become lists; any other value becomes its string
        // form, e.g. 1.5 becomes "1.5".
        if (json.IsObject)
        {
            Dictionary<string, object> data = new Dictionary<string, object>();
            foreach (KeyValuePair<string, JsonData> part in json)
                data.Add(part.Key, Plain(part.Value));
            return data;
        }
        if (!json.IsArray)
            return json.ToString();
        List<object> list = new List<object>();
        foreach (JsonData item in json)
            list.Add(Plain(item));
        return list;
    }

    /// <summary>
    /// 恢复产品数据: 当前楼层存储于FloorLayerGoodsData的产品（本次保存的楼层或打开的订单的楼层）
    /// </summary>
    static IEnumerator mBackGoods()
    {
        object gData;
        // The floor's record is split on ';' into goods and on '|' into id, a middle field and a
        // JSON array; empty pieces are skipped.
        if (OrderMgr.FloorLayerGoodsData.TryGetValue("FloorLayer" + OrderMgr.floorID, out gData))
        {
            string goodData = (string)gData;
            string[] goodDatas = goodData.Split(';');
            for (int i = 0; i < goodDatas.Length; i++)
            {
                if (goodDatas[i].Length == 0)
                    continue;
                string[] goodInfo = goodDatas[i].Split('|');
                JsonData data = JsonMapper.ToObject(goodInfo[2]);
                for (int j = 0; j < data.Count; j++)
                {
                    GoodData good = new GoodData()
                    {
                        goodID = goodInfo[0],
                        position = new Vector3(float.Parse(data[j]["px"].ToString()),
                            float.Parse(data[j]["py"].ToString()), float.Parse(data[j]["pz"].ToString())),
                        angle = new Vector3(float.Parse(data[j]["rx"].ToString()), float.Parse(data[j]["ry"].ToString()),
                            float.Parse(data[j]["rz"].ToString())),
                        scale = new Vector3(float.Parse(data[j]["sx"].ToString()), float.Parse(data[j]["sy"].ToString()),
                            float.Parse(data[j]["sz"].ToString())),
                        goodType = data[j]["type"].ToString()
                    };

                    // Only type "1" placements on the current floor are added to modelList, which
                    // mGetFloorIDdata cleared before the switch.
                    if (data[j]["type"].ToString() == "1" &&
                        data[j]["FloorLayer"].ToString() == "FloorLayer" + OrderMgr.floorID)
                    {
                        modelList.Add(good);
                    }
                }
            }

            CommonUtils.SetErrorLog("解析当前floorID层楼的产品数");
            RestoreModels(modelList);
        }

        yield return true;
    }
}
