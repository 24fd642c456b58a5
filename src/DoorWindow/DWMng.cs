using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using AnalyticGeometry2D;
using LitJson;
using script.common;
using UnityEngine;

/// <summary>
/// 门窗管理: places doors, windows and wall holes on the walls, moves them along their wall and saves and
/// restores them.
/// </summary>
public static class DWMng
{
    public static List<DWinfo> dwObjs = new List<DWinfo>();

    /// <summary>Whether a piece is being dragged.</summary>
    public static bool drag;

    /// <summary>The door and window records of each floor saved since the start (the scene holds one floor).</summary>
    public static readonly Dictionary<string, object> floorRecords = new Dictionary<string, object>();

    /// <summary>A saved door or window (isDW: its goods, kind, length and floor) or wall hole, and its place.</summary>
    public class Info
    {
        public bool isDW;
        public int goodID, cubeID;
        public string dwType, floorLayer;
        public float length;
        public Vector3 position, angle, scale;

        public Info(JsonData data)
        {
            isDW = ReadJSON.ContainsKey(data, "isDW");
            position = new Vector3(Float(data, "px"), Float(data, "py"), Float(data, "pz"));
            angle = new Vector3(Float(data, "rx"), Float(data, "ry"), Float(data, "rz"));
            scale = new Vector3(Float(data, "sx"), Float(data, "sy"), Float(data, "sz"));
            if (isDW)
            {
                goodID = int.Parse(data["goodID"].ToString());
                dwType = data["type"].ToString();
                length = Float(data, "length");
                floorLayer = data["FloorLayer"].ToString();
            }
            else
                cubeID = int.Parse(data["cubeID"].ToString());
        }

        private static float Float(JsonData data, string key)
        {
            return float.Parse(data[key].ToString());
        }
    }

    /// <summary>
    /// Shows the door and window handles in the plan; out of it no piece stays selected.
    /// </summary>
    public static void UI_Visible(bool visible)
    {
        if (!visible)
            DWinfo.UnSelecteDW();
    }

    /// <summary>Makes a door or window of the goods; it follows the mouse along the walls while the button is held.</summary>
    public static void CreateDW(int goodsId, string type)
    {
        SystemEvt.StartCoroutineAction(Create(goodsId, type));
    }

    private static IEnumerator Create(int goodsId, string type, Info saved = null)
    {
        GameObject root = null, model = null;
        JsonData data = null;
        yield return Model.Download(goodsId, (d, asset) =>
        {
            data = d;
            root = new GameObject("DW" + goodsId + "_" + ShareFunction.GetGUID());
            root.transform.SetParent(HouseMng.Root());
            model = (GameObject)UnityEngine.Object.Instantiate(asset, root.transform);
        });
        if (model == null)
            yield break;
        var dw = model.AddComponent<DWinfo>();
        dw.json = data;
        dw.Init(type, goodsId, float.Parse(data["height_from_ground"].ToString()), root.name);
        // A click on the piece or its handles keeps the piece selected.
        model.tag = dw.p0.tag = dw.p1.tag = "DH_UI";
        dw.SetHeight(float.Parse(JsonMapper.ToObject(data["size"].ToString())["H"].ToString()) / 1000f);
        if (saved == null)
            yield return FixDW(dw, new Point(0, 0));
        else
        {
            dw.SetLength(saved.length);
            Attach(dw, new Point(saved.position.x, saved.position.z));
            root.transform.eulerAngles = saved.angle;
        }
    }

    /// <summary>
    /// While the left button is held the piece follows the mouse (kept at the grab offset); near a wall it lies
    /// on the wall's centre line, along it, and cuts its opening where it fits.
    /// </summary>
    public static IEnumerator FixDW(DWinfo dw, Point offset)
    {
        var start = Input.mousePosition;
        while (Input.GetMouseButton(0) && dw)
        {
            drag |= Input.mousePosition != start;
            RaycastHit hit;
            if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, float.PositiveInfinity, 1 << LyMgr.L_FloorLayer))
                Attach(dw, new Point(hit.point.x + offset.x, hit.point.z + offset.y));
            yield return null;
        }
        drag = false;
        CameraCtr.freezeCam = false;
    }

    private static void Attach(DWinfo dw, Point p)
    {
        Transform root = dw.transform.parent;
        DHEdge wall = null;
        Vector2 foot = Vector2.zero;
        float best = 0.3f;
        foreach (DHEdge e in DrawHouseUnit.unique.allEdges.Values)
        {
            var a = new Vector2(e.p1.x, e.p1.y);
            var d = new Vector2(e.p2.x, e.p2.y) - a;
            float t = Mathf.Clamp01(Vector2.Dot(new Vector2(p.x, p.y) - a, d) / d.sqrMagnitude);
            var f = a + d * t;
            if (Vector2.Distance(f, new Vector2(p.x, p.y)) < best)
            {
                best = Vector2.Distance(f, new Vector2(p.x, p.y));
                wall = e;
                foot = f;
            }
        }
        if (dw.wall != null && dw.wall != wall)
            dw.CalcHole(dw.wall, null);
        if (wall == null)
        {
            root.position = new Vector3(p.x, 0, p.y);
            dw.wall = dw.curAttach = null;
            return;
        }
        root.position = new Vector3(foot.x, 0, foot.y);
        if (dw.wall != wall)
            root.rotation = Quaternion.Euler(0, -wall.AngleToX(true), 0);
        dw.wall = dw.curAttach = wall;
        dw.SetWidth(wall);
        dw.CalcHole(wall, wall);
    }

    /// <summary>Starts a wall hole that follows the mouse; a ground layer under the plan catches its ray.</summary>
    public static void WallHole()
    {
        if (!GameObject.Find("dimian"))
        {
            var dimian = new GameObject("dimian", typeof(BoxCollider));
            dimian.layer = LayerMask.NameToLayer("DiMianLayer");
            dimian.transform.position = new Vector3(0, -0.2f, 0);
            dimian.transform.localScale = new Vector3(1000, 0.0001f, 1000);
        }
        JieGouAddHole.CreateHole();
    }

    /// <summary>The wall holes of the floor, for the plan.</summary>
    public static List<HoleOrderData> SaveHoleData()
    {
        return new List<HoleOrderData>(JieGouAddHole.DataSave().Values);
    }

    /// <summary>
    /// Adds the doors and windows of every saved floor to the goods string, one record per goods of a floor:
    /// goods id|count|[{px,py,pz,rx,ry,rz,sx,sy,sz,length,type (the kind),goodID,isDW,FloorLayer},...].
    /// </summary>
    public static string SaveData(string data)
    {
        string floor = "FloorLayer" + OrderMgr.floorID;
        var records = new List<string>();
        foreach (var goods in dwObjs.FindAll(d => d && d.wall != null).GroupBy(d => d.goodID))
        {
            var objs = goods.Select(d =>
            {
                Transform root = d.transform.parent;
                return JsonMapper.ToJson(new Dictionary<string, string>
                {
                    { "px", root.position.x.ToString() }, { "py", root.position.y.ToString() }, { "pz", root.position.z.ToString() },
                    { "rx", root.eulerAngles.x.ToString() }, { "ry", root.eulerAngles.y.ToString() }, { "rz", root.eulerAngles.z.ToString() },
                    { "sx", root.localScale.x.ToString() }, { "sy", root.localScale.y.ToString() }, { "sz", root.localScale.z.ToString() },
                    { "length", (d.HalfLentgh * 2).ToString() }, { "type", d.name0 }, { "goodID", d.goodID.ToString() },
                    { "isDW", "1" }, { "FloorLayer", floor }
                });
            });
            records.Add(goods.Key + "|" + goods.Count() + "|[" + string.Join(",", objs) + "]");
        }
        floorRecords[floor] = string.Join(";", records);
        foreach (string floorData in floorRecords.Values)
        {
            if (floorData.Length != 0)
                data = data.Length == 0 ? floorData : data + ";" + floorData;
        }
        return data;
    }

    /// <summary>The doors and windows saved for the floor.</summary>
    public static List<Info> FloorInfos(string floorLayer)
    {
        var infos = new List<Info>();
        object data;
        if (floorRecords.TryGetValue(floorLayer, out data) && ((string)data).Length != 0)
        {
            foreach (string record in ((string)data).Split(';'))
                foreach (JsonData obj in JsonMapper.ToObject(record.Split('|')[2]))
                    infos.Add(new Info(obj));
        }
        return infos;
    }

    /// <summary>
    /// Puts saved holes back, and doors and windows of the current floor on their walls; each door or window
    /// reports to the restore's progress, also when it can't be loaded or stands on another floor.
    /// </summary>
    public static void RestoreDW(List<Info> infos)
    {
        foreach (Info info in infos)
        {
            if (info.isDW)
                SystemEvt.StartCoroutineAction(Restore(info));
            else
                JieGouAddHole.BackHoleCube(info.position, info.scale, info.angle, info.cubeID);
        }
    }

    private static IEnumerator Restore(Info info)
    {
        if (info.floorLayer == "FloorLayer" + OrderMgr.floorID)
            yield return Create(info.goodID, info.dwType, info);
        UFrame.IsWaitForProgressEvt?.Invoke(++RegainHouseMgr.count, RegainHouseMgr.toltal);
        RegainHouseMgr.dwCount--;
    }
}

/// <summary>
/// 门窗长度拖拽点: dragging a handle along the wall changes the piece's length.
/// </summary>
public class DWPointDrag : MonoBehaviour
{
    public DWinfo dWinfo;

    /// <summary>The lengths a kind may have: doors (4x) 0.6 to 3 m, windows (5x) 0.3 to 4 m.</summary>
    public static bool Check(string name, float length)
    {
        return name.StartsWith("5") ? length >= 0.3f && length <= 4f : length >= 0.6f && length <= 3f;
    }

    /// <summary>Dragging the handle along the wall sets the length, the centre staying where it is.</summary>
    private void OnMouseDrag()
    {
        CameraCtr.freezeCam = true;
        RaycastHit hit;
        if (dWinfo.wall == null || !Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, float.PositiveInfinity, 1 << LyMgr.L_FloorLayer))
            return;
        var dir = new Vector3(dWinfo.wall.p2.x - dWinfo.wall.p1.x, 0, dWinfo.wall.p2.y - dWinfo.wall.p1.y).normalized;
        if (dWinfo.SetLength(2 * Mathf.Abs(Vector3.Dot(hit.point - dWinfo.transform.parent.position, dir))))
            dWinfo.CalcHole(dWinfo.wall, dWinfo.wall);
    }
}
