/*
 * Builds and tracks the 3D scene for each house in DrawHouseUnit.unique.houseData: outer walls and
 * a top panel per house, and for each room its walls, floor, ceiling and an on-screen label
 * showing name and area. Objects hang under lazily created children of one ROOT. Static
 * dictionaries keyed by house index or by Point(house index, room index) keep them reachable for
 * the visibility toggles. RefreshHouses tears everything down and rebuilds it, carrying room names
 * across for keys that still exist. OpenRoomPanel and CloseRoomPanel subscribe and unsubscribe
 * On_Mess, which renames the open room; SaveData and Regain turn the names into Info records and
 * back.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using AnalyticGeometry2D;
using Polygon = AnalyticGeometry2D.Polygon;
using UnityEngine.UI;
using Enums;
using LitJson;

public class HouseMng
{
    /// <summary>
    /// Saved form of one room name: hi and ri hold the x and y of the room's Point key as text,
    /// which Regain parses back as integers.
    /// </summary>
    public class Info
    {
        public string hi;
        public string ri;
        public string name;
        public Info(Point p, string name)
        {
            this.hi = p.x.ToString();
            this.ri = p.y.ToString();
            this.name = name;
        }
    }
    public class RoomInfo
    {
        public GameObject uiObj;
        /// <summary>
        /// Label anchor in plan coordinates. RefreshHouses places the label at world (x, 0, y), so
        /// a uiPos of (3, 4) sits at world (3, 0, 4). Null means the anchor must be recomputed.
        /// </summary>
        public Point uiPos;
        public string roomName;
        public RoomInfo(GameObject ui, Point cener, string name)
        {
            uiObj = ui;
            uiPos = cener;
            roomName = name;
        }
    }
    static Transform ROOT;

    static Transform draft2D = null;

    static Transform house3D = null;
    static Transform houseFL = null;
    /// <summary>
    /// Keyed by house index, counted 0, 1, 2 in the order houseData is enumerated during
    /// RefreshHouses.
    /// </summary>
    public static Dictionary<int, Transform> houses = new Dictionary<int, Transform>();
    /// <summary>
    /// rooms, roomsInfos, floorObjs and roofObjs are keyed by Point(house index, room index), as
    /// built in RefreshHouses.
    /// </summary>
    public static Dictionary<Point, Transform> rooms = new Dictionary<Point, Transform>();
    public static Dictionary<Point, RoomInfo> roomsInfos = new Dictionary<Point, RoomInfo>();
    /// <summary>
    /// Maps each size label to the world midpoint it marks.
    /// </summary>
    public static Dictionary<GameObject, Vector3> sizeLineUi = new Dictionary<GameObject, Vector3>();
    public static Dictionary<Point, GameObject> floorObjs = new Dictionary<Point, GameObject>();
    /// <summary>
    /// Holds the previous floors during a rebuild: RefreshHouses fills it at the start and destroys
    /// and empties it at the end.
    /// </summary>
    private static Dictionary<Point, GameObject> floorToDel = new Dictionary<Point, GameObject>();
    private static Dictionary<Point, GameObject> roofObjs = new Dictionary<Point, GameObject>();
    /// <summary>
    /// Keyed by house index; holds each house's top panel.
    /// </summary>
    static Dictionary<int, GameObject> outWallGap = new Dictionary<int, GameObject>();

    /// <summary>
    /// UI显隐
    /// </summary>
    public static bool UIactive = true;
    private static bool showRoom = true;
    private static bool shouArea = true;
    /// <summary>
    /// 外墙顶面显隐
    /// </summary>
    private static bool roofVisible = true;

    static MessageInterface<MessageDef.OnRoomName>.MessageHandle sj;
    static MessageInterface<MessageDef.OnRoomName>.MessageHandle sk;

    /// <summary>
    /// Created on demand, and again after Clear destroys it, since Unity's == null is true for
    /// destroyed objects. The child getters below work the same way, so after Clear they rebuild
    /// under a new ROOT.
    /// </summary>
    public static Transform Root()
    {
        if (ROOT == null)
        {
            ROOT = new GameObject("ROOT").transform;
        }
        return ROOT;
    }

    public static Transform GetDraft2D()
    {
        if (draft2D == null)
        {
            draft2D = new GameObject("Draft2D").transform;
            draft2D.SetParent(Root());
        }
        return draft2D;
    }

    public static Transform GetHouse3D()
    {
        if (house3D == null)
        {
            house3D = new GameObject("House3D").transform;
            house3D.SetParent(Root());
        }
        return house3D;
    }

    public static Transform GetFloorParent()
    {
        if (houseFL == null)
        {
            houseFL = new GameObject("HouseFloor").transform;
            houseFL.SetParent(Root());
        }
        return houseFL;
    }
    
    public static void RefreshHouses()
    {
        GetHouse3D().gameObject.SetActive(false);
        foreach (var item in houses)
        {
            UnityEngine.Object.Destroy(item.Value.gameObject);
        }
        houses.Clear();
        foreach (var item in sizeLineUi)
        {
            UnityEngine.Object.Destroy(item.Key);
        }
        sizeLineUi.Clear();
        // Destroys every label and returns all current room keys. Keys reused below are removed
        // from this set, and the rest are dropped from roomsInfos at the end, so a room's name
        // survives only if its (house, room) index still exists.
        HashSet<Point> needDelRoom = RefreshRoomInfo();
        rooms.Clear();
        // Old floors are moved to floorToDel instead of being destroyed now, which leaves
        // floorObjs empty for new floors with the same keys. For example, keys (0,0) and (0,1)
        // move out, the new floors re-add them, and the old objects are destroyed after the loop.
        // floorToDel must be empty on entry, or Add throws on a repeated key.
        foreach (var item in floorObjs)
        {
            floorToDel.Add(item.Key, item.Value);
        }
        foreach (var item in floorToDel)
        {
            floorObjs.Remove(item.Key);
        }
        foreach (var item in roofObjs)
        {
            UnityEngine.Object.Destroy(item.Value);
        }
        roofObjs.Clear();

        foreach (var item in outWallGap)
        {
            GameObject.Destroy(item.Value);
        }
        outWallGap.Clear();
        foreach (var item in DrawHouseUnit.unique.houseData)
        {
            // houseIndex equals the count so far, so houses are numbered by their position in
            // houseData, and the Point keys below depend on that order.
            int houseIndex = houses.Count;
            GameObject housePar = new GameObject("House" + houseIndex);
            houses.Add(houseIndex, housePar.transform);
            housePar.transform.SetParent(GetHouse3D());
            //出外墙
            GameObject outWallP = new GameObject("OutWalls");
            outWallP.transform.SetParent(housePar.transform);
            for (int i = 0; i < item.Key.Count; i++)
            {
                // Names such as House0outWall3 are the keys looked up in MatData.yzInfo, so a
                // saved material reapplies only while houses and walls keep the same order.
                string nameYz = "House" + houseIndex + "outWall" + i;
                var wall = item.Key[i].CreateWall(nameYz, DHConfig.wallMat3D);
                if (MatData.yzInfo.ContainsKey(nameYz))
                {
                    HouseDeco.SetMat(MatData.yzInfo[nameYz], wall);
                }
                wall.transform.SetParent(outWallP.transform);
                wall.layer = LyMgr.L_WallLayer;
                wall.tag = "WALL";
            }
            // The house top panel at wallHeight is built from the outer walls and the room list,
            // and is kept per house in outWallGap.
            var topPanel = MeshGenerator.T_Plane(item.Key, item.Value, DHConfig.wallHeight, false, "House" + houseIndex + "Roof", DHConfig.wallMat2D);
            topPanel.transform.SetParent(housePar.transform);
            topPanel.layer = LyMgr.L_WallLayer;
            topPanel.tag = "WALL";
            outWallGap.Add(houseIndex, topPanel);
            for (int i = 0; i < item.Value.Count; i++)
            {
                // The room outline is the p1 of each wall, taken in wall order.
                List<Point> ps = new List<Point>(item.Value[i].Count);
                for (int j = 0; j < item.Value[i].Count; j++)
                {
                    ps.Add(item.Value[i][j].p1);
                }
                GameObject Room = new GameObject("Room" + i);
                Room.transform.SetParent(housePar.transform);
                //房间信息
                Point index = new Point(houseIndex, i);
                rooms.Add(index, Room.transform);
                needDelRoom.Remove(index);
                
                GameObject UIobj = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("WallLine2D/RoomInfo"));
                if (roomsInfos.ContainsKey(index))
                {
                    roomsInfos[index].uiObj = UIobj;
                    // RefreshRoomInfo set uiPos to null, so a kept room gets its centre recomputed
                    // from the new outline while its name is kept.
                    if(roomsInfos[index].uiPos==null)
                        roomsInfos[index].uiPos = Polygon.CalcCenter(ps);
                }
                else
                {
                    // A new room starts with the default name literal, the same one GetRoomName
                    // returns for unknown rooms.
                    roomsInfos.Add(index, new RoomInfo(UIobj, Polygon.CalcCenter(ps), "未命名"));
                }

                UIobj.transform.SetParent(CommonUtils.IsImportObj());
                // The label and its name and area parts follow the current UIactive, showRoom and
                // shouArea flags, so toggles survive rebuilds.
                UIobj.SetActive(UIactive);
                UIobj.transform.localScale = Vector3.one;
                UIobj.transform.localPosition = ShareFunction.TurnToUGUI(Camera.main.WorldToScreenPoint(new Vector3(roomsInfos[index].uiPos.x, 0, roomsInfos[index].uiPos.y)));
                //名字
                Text nameT = UIobj.transform.Find("name").GetComponent<Text>();
                nameT.gameObject.SetActive(showRoom);
                nameT.text =roomsInfos[index].roomName;
                //尺寸
                Text sizeT = UIobj.transform.Find("area").GetComponent<Text>();
                sizeT.gameObject.SetActive(shouArea);
                // Area is printed with two decimals and an m² suffix; an area of 12.5 shows as
                // 12.50m².
                sizeT.text = Polygon.Area(ps).ToString("f2") + "m²";


                GameObject walls = new GameObject("walls");
                walls.transform.SetParent(Room.transform);
                for (int j = 0; j < item.Value[i].Count; j++)
                {
                    // Room wall names hold the room and wall index, for example Room1wall2, and
                    // are looked up in MatData.yzInfo like the outer walls.
                    string floorYZName = "Room" + i + "wall" + j;
                    GameObject singleWall = item.Value[i][j].CreateWall(floorYZName, DHConfig.wallMat3D);
                    // ObjectMeta.index stores the room's key on each room wall and floor.
                    singleWall.AddComponent<ObjectMeta>().index = index;
                    singleWall.transform.SetParent(walls.transform);
                    singleWall.layer = LyMgr.L_WallLayer;
                    singleWall.tag = "WALL";
                    if (MatData.yzInfo.ContainsKey(floorYZName))
                    {
                        HouseDeco.SetMat(MatData.yzInfo[floorYZName], singleWall);
                    }
                }
                string floorName = Room.name+"_Floor";
                GameObject floor = MeshGenerator.T_Plane(ps, 0, false, floorName, DHConfig.floorMat);
                floor.AddComponent<ObjectMeta>().index = index;
                floor.layer = LayerMask.NameToLayer("FloorLayer");
                floor.tag = "FLOOR";
                if (MatData.yzInfo.ContainsKey(floorName))
                {
                    HouseDeco.SetMat(MatData.yzInfo[floorName], floor);
                }
                else
                {
                    // Without a saved floor material, the default floor texture is applied only
                    // once GetDefaultTex has loaded it; until then the floor keeps floorMat.
                    if (DHConfig.floorTex != null)
                    {
                        YZInfo info = new YZInfo(new List<Texture>() { DHConfig.floorTex }, floor, YZ_type.ProgramTex, AlignmentType.LeftUp, 0, 0, 0, 1, 0.6f, 0.6f, null)
                        {
                            texturIds = new List<string>() { DHConfig.defaultFloorID.ToString() }
                        };
                        info.matInfo.programMapType = ProgramMapType.WuFengZhiPu;
                        HouseDeco.SetMat(info, floor);
                    }
                }
                // Floors hang under the HouseFloor root, not under the room object.
                floor.transform.SetParent(GetFloorParent());

                floorObjs.Add(new Point(houseIndex, i), floor);

                string topName = "roof" + i;
                // The ceiling is a thin 0.01 extrusion raised to wallHeight (2 lower while RoofVisible hides
                // the roofs). PolygonInfo holds its outline in local space, with a downward normal so it faces
                // into the room.
                var topFloor = MeshGenerator.T_Extrude(ps, null, 0.01f, DHConfig.roofMat, topName);
                // Plan points map to (x, 0, y), so a wall starting at (2, 5) adds (2, 0, 5).
                List<Vector3> polyP = new List<Vector3>(item.Value[i].Count);
                for (int j = 0; j < item.Value[i].Count; j++)
                {
                    polyP.Add(new Vector3(item.Value[i][j].p1.x, 0, item.Value[i][j].p1.y));
                }
                PolygonInfo polygonInfo = topFloor.AddComponent<PolygonInfo>();
                polygonInfo.polygon = polyP;
                polygonInfo.polyNormal = Vector3.down;
                // With the 2.9 wall height the ceiling sits at 2.9, or at 0.9 while roofs are
                // hidden, matching the offset RoofVisible applies.
                topFloor.transform.Translate(0, roofVisible ? DHConfig.wallHeight : DHConfig.wallHeight - 2, 0);
                topFloor.AddComponent<ObjectMeta>();
                topFloor.layer = LyMgr.L_RoofLayer;
                topFloor.tag = "roof";
                topFloor.transform.SetParent(Room.transform);
                // Kept so that RoofVisible can move every ceiling later.
                roofObjs.Add(new Point(houseIndex, i), topFloor);
                if (MatData.yzInfo.ContainsKey(topName))
                {
                    HouseDeco.SetMat(MatData.yzInfo[topName], topFloor);
                }
            }
        }
        //删除空间
        foreach (var item in needDelRoom)
        {
            roomsInfos.Remove(item);
        }
        // Old floors are destroyed only now, after the new ones exist.
        foreach (var item in floorToDel)
        {
            UnityEngine.Object.Destroy(item.Value);
        }
        floorToDel.Clear();
        if (LinMoTuMgr.copyCAD != null && LinMoTuMgr.copyCAD.activeSelf)
        {
            LinMoTuMgr.SetFloorTransparent(true);
        }
    }
    /// <summary>
    /// 断开连接、清空数据
    /// </summary>
    public static void Clear()
    {
        // Destroying ROOT removes every object under it, so the dictionaries holding those objects
        // are only cleared. Size and room labels are parented through CommonUtils.IsImportObj, so
        // they are destroyed one by one.
        if (ROOT)
        {
            GameObject.Destroy(ROOT.gameObject);
        }
        houses.Clear();
        rooms.Clear();
        roofObjs.Clear();
        floorObjs.Clear();
        outWallGap.Clear();
        foreach (var item in sizeLineUi)
        {
            UnityEngine.Object.Destroy(item.Key);
        }
        sizeLineUi.Clear();
        foreach (var item in roomsInfos)
        {
            UnityEngine.Object.Destroy(item.Value.uiObj);
        }
        roomsInfos.Clear();
    }
    /// <summary>
    /// 刷新RoomInfo
    /// </summary>
    private static HashSet<Point> RefreshRoomInfo()
    {
        HashSet<Point> needDelRoom = new HashSet<Point>();
        foreach (var item in roomsInfos)
        {
            needDelRoom.Add(item.Key);
            UnityEngine.Object.Destroy(item.Value.uiObj);
            // A null uiPos tells RefreshHouses to recompute the label centre for rooms that still
            // exist.
            item.Value.uiPos = null;
        }
        return needDelRoom;
    }

    /// <summary>
    /// 设置ui显隐
    /// </summary>
    /// <param name="b"></param>
    public static void SetRoomUIActive(bool b)
    {
        // Stored so that labels made by later rebuilds or by CreateSizeLineUI start in the same
        // state.
        UIactive = b;
        foreach (var item in roomsInfos)
        {
            item.Value.uiObj.SetActive(b);
        }
        foreach (var item in sizeLineUi)
        {
            item.Key.SetActive(b);
        }
    }
    public static void OnShowRoom(bool b)
    {
        // Returns early when nothing changes; the flag is also read by RefreshHouses for new
        // labels.
        if (showRoom == b) return;
        showRoom = b;
        foreach (var item in roomsInfos)
        {
            item.Value.uiObj.transform.Find("name").gameObject.SetActive(b);
        }
    }
    public static void OnShowArea(bool b)
    {
        // Same pattern as OnShowRoom, for the area text.
        if (shouArea == b) return;
        shouArea = b;
        foreach (var item in roomsInfos)
        {
            item.Value.uiObj.transform.Find("area").gameObject.SetActive(b);
        }
    }

    /// <summary>
    /// 外墙顶面显示
    /// </summary>
    /// <param name="b"></param>
    public static void RoofVisible(bool b)
    {
        // After the early return, b differs from roofVisible, so flipping roofVisible makes them
        // equal. Ceilings then move 2 up or down along y, between 2.9 and 0.9 for rooms built by
        // RefreshHouses.
        if (b == roofVisible) return;
        roofVisible = !roofVisible;
        if (b)
        {
            foreach (var item in roofObjs)
            {
                item.Value.transform.Translate(0, 2, 0);
            }
        }
        else
        {
            foreach (var item in roofObjs)
            {
                item.Value.transform.Translate(0, -2, 0);
            }
        }
    }
    /// <summary>
    /// 家具上下层显示
    /// </summary>
    /// <param name="b"></param>
    public static void OnShowTopFurniture(bool b)
    {
        // Compares against the camera's current culling mask, then flips only this layer's bit in
        // Mask_2D with XOR (layer 10 toggles the value 1024, for example) and applies the mask
        // through CameraCtr.SetLayer.
        if (b == LyMgr.Contain(CameraCtr.cam.cullingMask, LyMgr.L_Jiaju_roof)) return;
        LyMgr.Mask_2D ^= (1 << LyMgr.L_Jiaju_roof);
        CameraCtr.SetLayer(LyMgr.Mask_2D);
    }
    /// <summary>
    /// 家具上下层显示
    /// </summary>
    /// <param name="b"></param>
    public static void OnShowGrondFurniture(bool b)
    {
        // Same toggle as OnShowTopFurniture, for the floor furniture layer.
        if (b == LyMgr.Contain(CameraCtr.cam.cullingMask, LyMgr.L_Jiaju_floor)) return;
        LyMgr.Mask_2D ^= (1 << LyMgr.L_Jiaju_floor);
        CameraCtr.SetLayer(LyMgr.Mask_2D);
    }
    
    /// <summary>
    /// 获取房间名
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public static string GetRoomName(Point index)
    {
        // Reads the label text rather than roomName; On_Mess and Regain keep the two the same. A
        // null or unknown key gets the default name.
        if (index != null && roomsInfos.ContainsKey(index))
        {
            return roomsInfos[index].uiObj.transform.Find("name").GetComponent<Text>().text;
        }
        return "未命名";
    }
    /// <summary>
    /// 房间尺寸线
    /// </summary>
    /// <param name="p1"></param>
    /// <param name="p2"></param>
    public static void CreateSizeLineUI(Vector3 p1, Vector3 p2)
    {
        GameObject UIobj = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("WallLine2D/Text"));
        // Shows the distance times 1000, rounded to an integer, so points 3.2 apart show 3200.
        UIobj.GetComponent<Text>().text = ((int)Math.Round(Vector3.Distance(p1, p2) * 1000f)).ToString();
        UIobj.transform.SetParent(CommonUtils.IsImportObj());
        UIobj.SetActive(UIactive);
        UIobj.transform.localScale = Vector3.one / 2;
        // The midpoint is stored with the label and used to place it on screen right away.
        sizeLineUi.Add(UIobj, (p1 + p2) / 2);
        UIobj.transform.localPosition = ShareFunction.TurnToUGUI(Camera.main.WorldToScreenPoint(sizeLineUi[UIobj]));
    }
    /// <summary>
    /// 打开命名空间面板
    /// </summary>
    public static void OpenRoomPanel(Point index)
    {
        // Each call adds one On_Mess subscription and CloseRoomPanel removes one, so opens and
        // closes must pair for each name message to be handled once.
        CommInter.OnOpenWindow(PanelName.UIRoomPanel, null, true, null, UIManager.UITrasType.DefUI);
        roomIDX = index;
        MessageInterface<MessageDef.OnRoomName>.msgHandler += On_Mess;
    }
    /// <summary>
    /// 关闭
    /// </summary>
    public static void CloseRoomPanel()
    {
        CommInter.OnCloseWindow(PanelName.UIRoomPanel, true);
        roomIDX = null;
        MessageInterface<MessageDef.OnRoomName>.msgHandler -= On_Mess;
    }
    private static Point roomIDX = null;
    private static void On_Mess(MessageDef.OnRoomName info)
    {
        // Ignored when no panel is open or the room was dropped by a rebuild. Otherwise the stored
        // name and the visible label change together.
        if (roomIDX != null&& roomsInfos.ContainsKey(roomIDX))
        {
            roomsInfos[roomIDX].roomName = info.arg_name;
            roomsInfos[roomIDX].uiObj.transform.Find("name").GetComponent<Text>().text = roomsInfos[roomIDX].roomName;
        }
    }

    /// <summary>
    /// 保存房间信息
    /// </summary>
    public static List<Info> SaveData()
    {
        // One record per known room, in dictionary enumeration order.
        List<Info> r = new List<Info>();
        foreach (var item in roomsInfos)
        {
            r.Add(new Info(item.Key, item.Value.roomName));
        }
        return r;
    }
    /// <summary>
    /// 恢复房间信息
    /// </summary>
    public static void Regain(JsonData data)
    {
        for (int i = 0; i < data.Count; i++)
        {
            // Expects the array written from SaveData, with hi and ri as integer text. Names only
            // land on rooms already in roomsInfos, so RefreshHouses has to run first; other
            // entries are skipped.
            Point index = new Point(int.Parse(data[i]["hi"].ToString()), int.Parse(data[i]["ri"].ToString()));
            if (roomsInfos.ContainsKey(index))
            {
                roomsInfos[index].roomName = data[i]["name"].ToString();
                roomsInfos[index].uiObj.transform.Find("name").GetComponent<Text>().text = roomsInfos[index].roomName;
            }
        }
    }
}
