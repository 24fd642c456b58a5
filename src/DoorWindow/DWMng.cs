using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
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

    /// <summary>A saved door, window or hole.</summary>
    public class Info
    {
        public Info(JsonData data)
        {
            throw new NotImplementedException("Doors and windows");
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

    public static void CreateDW(int goodsId, string type)
    {
        throw new NotImplementedException("Doors and windows");
    }

    public static IEnumerator FixDW(DWinfo dw, AnalyticGeometry2D.Point offset)
    {
        throw new NotImplementedException("Doors and windows");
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

    public static List<Dictionary<string, string>> SaveHoleData()
    {
        throw new NotImplementedException("Save designs as orders, reopen them, floors");
    }

    public static string SaveData(string data)
    {
        throw new NotImplementedException("Save designs as orders, reopen them, floors");
    }

    public static void RestoreDW(List<Info> infos)
    {
        throw new NotImplementedException("Save designs as orders, reopen them, floors");
    }
}

/// <summary>
/// 门窗长度拖拽点: dragging a handle along the wall changes the piece's length.
/// </summary>
public class DWPointDrag : MonoBehaviour
{
    public DWinfo dWinfo;

    public static bool Check(string name, float length)
    {
        throw new NotImplementedException("Doors and windows");
    }
}
