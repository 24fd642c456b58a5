/*
 * Edits the currently selected object, ModelSelect.lastEelecObj, through mouse drags and typed
 * values. OnDrag takes one of eight top-face handles named "0" to "7" and projects the mouse onto
 * the line that handle may move along. SetScale then stretches the object between that point and
 * the opposite handle, which stays in place. InputValue casts a ray from one face of the object,
 * and KeyCtrPos moves the object so that face sits a typed distance from whatever the ray hit,
 * using up the keyModel flag. InitMgr shows or hides the helper line and input objects, and
 * CleanData destroys the drag handles.
 */
using System.Collections.Generic;
using GameTool;
using UnityEngine;

public class JieGouRayline
{
    /// <summary>
    /// enter arms one typed move in KeyCtrPos. The flag returns to canle after each use, or when
    /// nothing is selected.
    /// </summary>
    public enum KeyModel
    {
        enter,
        canle
    }

    /// <summary>
    /// InitMgr(false) and JieGouMgr.CreateJieGou close this; InitMgr(true) leaves it unchanged.
    /// </summary>
    public enum CancleUpdate
    {
        open,
        close
    }

    public static List<GameObject> renderLineArr = new List<GameObject>();
    public static List<GameObject> inputList = new List<GameObject>();
    /// <summary>
    /// CleanData here destroys these handles, while JieGouMgr.CleanData only clears the list.
    /// </summary>
    public static List<GameObject> dragList = new List<GameObject>();
    public static KeyModel keyModel = KeyModel.canle;
    public static CancleUpdate cancleUpdate = CancleUpdate.open;

    /// <summary> 射线框 </summary>
    public static void InitMgr(bool bl)
    {
        // Hiding also closes cancleUpdate, but showing does not reopen it. Null entries are
        // skipped, and ActiveTool is called with null on every call.
        if (bl == false)
            cancleUpdate = CancleUpdate.close;
        for (int i = 0; i < renderLineArr.Count; i++)
        {
            if (renderLineArr[i])
            {
                renderLineArr[i].SetActive(bl);
            }
        }
        for (int i = 0; i < inputList.Count; i++)
        {
            if (inputList[i])
            {
                inputList[i].SetActive(bl);
            }
        }
        GameToolCtr.ActiveTool(null);
    }

    public static void OnDrag(GameObject obj)
    {
        // The rotation handle is handled by JieGouMgr.mRoation instead.
        if (obj.name.Contains("rotation"))
            return;
        if (!obj || !ModelSelect.lastEelecObj)
            return;
        //拖拽射线起点修改;
        Vector3 mp = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 100);
        // The mouse point is taken at depth 100 from the main camera, moved to the object's
        // height, and then converted into the object's local space.
        mp = Camera.main.ScreenToWorldPoint(mp);
        mp.y = ModelSelect.lastEelecObj.transform.position.y;
        Vector3 mpLocal = ModelSelect.lastEelecObj.transform.InverseTransformPoint(mp);
        
        float db0 = 0;
        float db1 = 0;
        // Edge handles keep only one local coordinate, so the point slides along the object's
        // local z axis (1, 5) or local x axis (3, 7) through its centre.
        if (obj.name == "1" || obj.name == "3" || obj.name == "5" || obj.name == "7")
        {
            switch (obj.name)
            {
                case "1":
                    mpLocal = new Vector3(0, 0, mpLocal.z);
                    break;
                case "3":
                    mpLocal = new Vector3(mpLocal.x, 0, 0);
                    break;
                case "5":
                    mpLocal = new Vector3(0, 0, mpLocal.z);
                    break;
                case "7":
                    mpLocal = new Vector3(mpLocal.x, 0, 0);
                    break;
            }
            // The constrained point is converted back to world space for SetScale.
            mp = ModelSelect.lastEelecObj.transform.TransformPoint(mpLocal);
        }
        else if (obj.name == "0" || obj.name == "2" || obj.name == "4" || obj.name == "6")
        {
            // Corner handles keep the proportions: db0 and db1 are the width and the depth divided
            // by the top-face diagonal. For a 3 by 4 face the diagonal is 5, which gives 0.6 and
            // 0.8.
            Vector3 pos0 = mGetWorldPos(0);
            Vector3 pos4 = mGetWorldPos(4);
            Vector3 pos2 = mGetWorldPos(2);
            Vector3 pos6 = mGetWorldPos(6);

            float dis02 = Vector3.Distance(pos0, pos2);
            float dis06 = Vector3.Distance(pos0, pos6);
            float disDu = Vector3.Distance(pos0, pos4);
            db0 = dis02 / disDu;
            db1 = dis06 / disDu;

            // The mouse is replaced by its perpendicular foot on the diagonal through the dragged
            // corner and its opposite corner, in the xz plane, using the diagonal's slope a. For a
            // diagonal through (0,0) and (2,2), a is 1 and a mouse at (2,0) maps to (1,1).
            if (obj.name == "0" || obj.name == "4")
            {
                float a = (pos0.z - pos4.z) / (pos0.x - pos4.x);
                float x = (a * a * pos4.x + a * (mp.z - pos4.z) + mp.x) / (a * a + 1);
                float z = a * (x - pos4.x) + pos4.z;
                mp = new Vector3(x, mp.y, z);
            }
            else if (obj.name == "2" || obj.name == "6")
            {
                float a = (pos2.z - pos6.z) / (pos2.x - pos6.x);
                float x = (a * a * pos6.x + a * (mp.z - pos6.z) + mp.x) / (a * a + 1);
                float z = a * (x - pos6.x) + pos6.z;
                mp = new Vector3(x, mp.y, z);
            }
        }
        // Each handle is paired with the handle opposite it, which becomes the fixed end of the
        // stretch.
        switch (obj.name)
        {
            case "1":
                SetScale("5", mp, "forward", db0, db1);
                break;
            case "3":
                SetScale("7", mp, "right", db0, db1);
                break;
            case "5":
                SetScale("1", mp, "forward", db0, db1);
                break;
            case "7":
                SetScale("3", mp, "right", db0, db1);
                break;
            case "0":
                SetScale("4", mp, "dengbi", db0, db1);
                break;
            case "2":
                SetScale("6", mp, "dengbi", db0, db1);
                break;
            case "4":
                SetScale("0", mp, "dengbi", db0, db1);
                break;
            case "6":
                SetScale("2", mp, "dengbi", db0, db1);
                break;
        }
    }

    /// <summary>
    /// Returns the world position of handle i on the collider's top face, using the same numbering
    /// as JieGouMgr.BuildEmpty. Any i outside 0 to 7 returns Vector3.zero.
    /// </summary>
    private static Vector3 mGetWorldPos(int i)
    {
        Vector3 pos = Vector3.zero;
        var col = ModelSelect.lastEelecObj.GetComponent<BoxCollider>();
        Vector3 center = col.center;
        Vector3 half_size = col.size / 2;
        switch (i)
        {
            case 0:
                pos = ModelSelect.lastEelecObj.transform.TransformPoint(new Vector3(center.x - half_size.x,
                    center.y + half_size.y, center.z + half_size.z));
                break;
            case 4:
                pos = ModelSelect.lastEelecObj.transform.TransformPoint(new Vector3(center.x + half_size.x,
                   center.y + half_size.y, center.z - half_size.z));
                break;
            case 2:
                pos = ModelSelect.lastEelecObj.transform.TransformPoint(new Vector3(center.x + half_size.x,
                    center.y + half_size.y, center.z + half_size.z));
                break;
            case 6:
                pos = ModelSelect.lastEelecObj.transform.TransformPoint(new Vector3(center.x - half_size.x,
                    center.y + half_size.y, center.z - half_size.z));
                break;
            case 1:
                pos = ModelSelect.lastEelecObj.transform.TransformPoint(new Vector3(center.x,
                    center.y + half_size.y, center.z + half_size.z));
                break;
            case 3:
                pos = ModelSelect.lastEelecObj.transform.TransformPoint(new Vector3(center.x + half_size.x,
                    center.y + half_size.y, center.z));
                break;
            case 5:
                pos = ModelSelect.lastEelecObj.transform.TransformPoint(new Vector3(center.x,
                    center.y + half_size.y, center.z - half_size.z));
                break;
            case 7:
                pos = ModelSelect.lastEelecObj.transform.TransformPoint(new Vector3(center.x - half_size.x,
                    center.y + half_size.y, center.z));
                break;
        }
        return pos;
    }

    /// <summary>
    /// The opposite handle is read before the scale changes, so it stays fixed while the dragged
    /// side follows pos. Its height is set to pos's height, so only horizontal distance counts.
    /// </summary>
    private static void SetScale(string name, Vector3 pos, string driction, float db0, float db1)
    {
        var scale = ModelSelect.lastEelecObj.transform.localScale;
        Vector3 targetPos = mGetWorldPos(int.Parse(name));
        targetPos.y = pos.y;
        float dis = Vector3.Distance(pos, targetPos);
        // The object is centred halfway between the two ends.
        Vector3 mid = (pos + targetPos) / 2;
        var col = ModelSelect.lastEelecObj.GetComponent<BoxCollider>();
        Vector3 size = col.size;
        switch (driction)
        {
            case "forward":
                // The scale is the new world length divided by the local collider size. A collider
                // 2 deep stretched to 3 units long gets a z scale of 1.5.
                scale = new Vector3(scale.x, scale.y, dis / size.z);
                break;
            case "right":
                scale = new Vector3(dis / size.x, scale.y, scale.z);
                break;
            // The diagonal length is split into width and depth using the ratios from OnDrag. A
            // 10-unit diagonal with ratios 0.6 and 0.8 on a unit collider gives an x scale of 6
            // and a z scale of 8.
            case "dengbi":
                float dis2 = Vector3.Distance(pos, targetPos);
                scale = new Vector3(db0 * dis2 / size.x, scale.y, db1 * dis2 / size.z);
                break;
        }
        ModelSelect.lastEelecObj.transform.localScale = scale;
        ModelSelect.lastEelecObj.transform.position = mid;
        GameToolCtr.ActiveTool(ModelSelect.lastEelecObj.transform);
    }

    /// <summary>
    /// Both branches hide the engine UI; leaving 2D also clears the selection.
    /// </summary>
    public static void ViewModeChange(string str)
    {
        if (str == "2D")
        {
            var type = MEventType.EngineType.NONE;
            MBaseEvent.Instane.mVisibleCtr(type);
        }
        else
        {
            var type = MEventType.EngineType.NONE;
            MBaseEvent.Instane.mVisibleCtr(type);
            ModelSelect.lastEelecObj = null;
        }
    }

    /// <summary>
    /// str is the typed distance and name is the face direction. With no selection, typed mode is
    /// cancelled.
    /// </summary>
    public static void InputValue(string str, string name, StrokeMgr.CabinetType cabinetType, StrokeMgr.DrawLineWay dlWay)
    {
        if (!ModelSelect.lastEelecObj)
        {
            keyModel = KeyModel.canle;
            return;
        }
        RaycastHit hit;
        // The face points are computed once, and each ray starts on the matching face. Only
        // "forward" is limited to WallLayer; the other directions can hit any collider.
        Vector3[] target2Dpos = GetPos(cabinetType, dlWay);
        var lastEelecObj = ModelSelect.lastEelecObj;
        switch (name)
        {
            case "forward":
                if (Physics.Raycast(target2Dpos[0], lastEelecObj.transform.forward, out hit, float.PositiveInfinity, 1 << LayerMask.NameToLayer("WallLayer")))
                {
                    KeyCtrPos(str, hit.normal, hit.point, target2Dpos[0], 0, cabinetType, dlWay);
                }
                break;
            case "right":
                if (Physics.Raycast(target2Dpos[1], lastEelecObj.transform.right, out hit, float.PositiveInfinity))
                {
                    KeyCtrPos(str, hit.normal, hit.point, target2Dpos[1], 1, cabinetType, dlWay);
                }
                break;
            case "back":
                if (Physics.Raycast(target2Dpos[2], -lastEelecObj.transform.forward, out hit, float.PositiveInfinity))
                {
                    KeyCtrPos(str, hit.normal, hit.point, target2Dpos[2], 2, cabinetType, dlWay);
                }
                break;
            case "left":
                if (Physics.Raycast(target2Dpos[3], -lastEelecObj.transform.right, out hit, float.PositiveInfinity))
                {
                    KeyCtrPos(str, hit.normal, hit.point, target2Dpos[3], 3, cabinetType, dlWay);
                }
                break;
            // After the move, the distance from the bottom face point down to a FloorLayer
            // collider tagged FLOOR is stored as offground in thousandths of a unit, with the
            // fraction cut off: 0.35 becomes 350. If no such floor is found below, 0 is stored.
            case "up":
                if (Physics.Raycast(target2Dpos[4], lastEelecObj.transform.up, out hit, float.PositiveInfinity))
                {
                    KeyCtrPos(str, hit.normal, hit.point, target2Dpos[4], 4, cabinetType, dlWay);
                    int off = 0;
                    if (Physics.Raycast(target2Dpos[4], -lastEelecObj.transform.up, out hit, float.PositiveInfinity,
                            1 << LayerMask.NameToLayer("FloorLayer")) && hit.collider.tag == "FLOOR")
                    {
                        // The face points are recomputed here because KeyCtrPos may have moved the
                        // object.
                        var facePoints = GetPos(cabinetType, dlWay);
                        off = (int)(Vector3.Distance(facePoints[5], hit.point) * 1000);
                    }
                    if (CabinetData.CabinetObjsDic.ContainsKey(lastEelecObj.name))
                    {
                        CabinetData.CabinetObjsDic[lastEelecObj.name].offground = off;
                    }
                    // The same value goes to the cabinet record when one exists, to ClosetScale
                    // and to OnOffground listeners.
                    ClosetScale.offGround = off;
                    MessageInterface<MessageDef.OnOffground>.Dispatch(new MessageDef.OnOffground()
                    {
                        offground = off
                    });
                }
                break;
            case "down":
                if (Physics.Raycast(target2Dpos[5], -lastEelecObj.transform.up, out hit, float.PositiveInfinity))
                {
                    KeyCtrPos(str, hit.normal, hit.point, target2Dpos[5], 5, cabinetType, dlWay);
                    // Empty input stops here. KeyCtrPos has already reset the flag and left the
                    // object where it was.
                    if (str == null || str.Length == 0)
                        break;
                    // For "down", the typed value is taken as the height above the floor, stored as
                    // whole millimetres with the fraction cut off.
                    int off = (int)float.Parse(str);
                    if (CabinetData.CabinetObjsDic.ContainsKey(lastEelecObj.name))
                    {
                        CabinetData.CabinetObjsDic[lastEelecObj.name].offground = off;
                    }
                    ClosetScale.offGround = off;
                    MessageInterface<MessageDef.OnOffground>.Dispatch(new MessageDef.OnOffground()
                    {
                        offground = off
                    });
                }
                break;
        }
    }

    /// <summary>
    /// Returns six world-space face points in this order: forward, right, back, left, up, down. The
    /// bounds centre is brought into local space and combined with the local half size. Any point a
    /// branch does not set stays at local zero and so becomes the object's origin. HOME_DESIGN sets
    /// only the four side points, HOME_CUSTOMIZATION leaves forward unset, and any other type gets
    /// six origins.
    /// </summary>
    private static Vector3[] GetPos(StrokeMgr.CabinetType cbType, StrokeMgr.DrawLineWay dlWay)
    {
        var lastEelecObj = ModelSelect.lastEelecObj;
        Vector3 wPos = lastEelecObj.GetComponent<BoxCollider>().bounds.center;
        Vector3 half_size = lastEelecObj.GetComponent<BoxCollider>().size / 2;
        wPos = lastEelecObj.transform.InverseTransformPoint(wPos);
        Vector3 pos0 = Vector3.zero, pos1 = Vector3.zero, pos2 = Vector3.zero, pos3 = Vector3.zero, pos4 = Vector3.zero, pos5 = Vector3.zero;
        if (cbType == StrokeMgr.CabinetType.HOME_DESIGN)
        {
            pos0 = new Vector3(wPos.x, wPos.y, wPos.z + half_size.z);
            pos1 = new Vector3(wPos.x + half_size.x, wPos.y, wPos.z);
            pos2 = new Vector3(wPos.x, wPos.y, wPos.z - half_size.z);
            pos3 = new Vector3(wPos.x - half_size.x, wPos.y, wPos.z);
        }
        else if (cbType == StrokeMgr.CabinetType.HOME_CUSTOMIZATION)
        {
            if (dlWay == StrokeMgr.DrawLineWay.BorderCenter)
            {
                pos1 = new Vector3(wPos.x + half_size.x, wPos.y, wPos.z);
                pos2 = new Vector3(wPos.x, wPos.y, wPos.z - half_size.z);
                pos3 = new Vector3(wPos.x - half_size.x, wPos.y, wPos.z);
                pos4 = new Vector3(wPos.x, wPos.y + half_size.y, wPos.z);
                pos5 = new Vector3(wPos.x, wPos.y - half_size.y, wPos.z);
            }
            else if (dlWay == StrokeMgr.DrawLineWay.Vertex)
            {
                // Vertex mode uses box corners instead of face centres, and the up point is the
                // same as the right point.
                pos1 = new Vector3(wPos.x + half_size.x, wPos.y + half_size.y, wPos.z + half_size.z);//右
                pos2 = new Vector3(wPos.x + half_size.x, wPos.y + half_size.y, wPos.z - half_size.z);
                pos3 = new Vector3(wPos.x - half_size.x, wPos.y + half_size.y, wPos.z + half_size.z);//左
                pos4 = new Vector3(wPos.x + half_size.x, wPos.y + half_size.y, wPos.z + half_size.z);//上
                pos5 = new Vector3(wPos.x + half_size.x, wPos.y - half_size.y, wPos.z + half_size.z);//下
            }
        }
        pos0 = lastEelecObj.transform.TransformPoint(pos0);
        pos1 = lastEelecObj.transform.TransformPoint(pos1);
        pos2 = lastEelecObj.transform.TransformPoint(pos2);
        pos3 = lastEelecObj.transform.TransformPoint(pos3);
        pos4 = lastEelecObj.transform.TransformPoint(pos4);
        pos5 = lastEelecObj.transform.TransformPoint(pos5);
        return new Vector3[] { pos0, pos1, pos2, pos3, pos4, pos5 };
    }

    /// <summary>
    /// Acts only when keyModel is enter, and every call in that mode resets the flag to canle, so
    /// one Enter gives one move.
    /// </summary>
    private static void KeyCtrPos(string str, Vector3 noraml, Vector3 hitPoint, Vector3 start, int id, StrokeMgr.CabinetType cabinetType, StrokeMgr.DrawLineWay dlWay)
    {
        if (keyModel == KeyModel.enter)
        {
            var ct = ModelSelect.lastEelecObj;
            if (str == null || str.Length == 0)
            {
                keyModel = KeyModel.canle;
                return;
            }
            keyModel = KeyModel.canle;
            var step = float.Parse(str);
            // The typed value is divided by 1000, so an input of 500 puts the target 0.5 units out
            // from the hit point along the surface normal.
            var hitP = hitPoint + step / 1000 * noraml.normalized;
            ct.transform.position = hitP;
            Vector3[] target2Dpos = GetPos(cabinetType, dlWay);
            // Moving the origin to hitP puts the face point at hitP + d, where d is the face's
            // offset from the origin. The position 2 * hitP - (hitP + d) = hitP - d then moves the
            // object back so the face point lands exactly on hitP.
            ct.transform.position = ct.transform.position * 2 - target2Dpos[id];
            // The tool is refreshed only when payProject is NONE.
            if (EnumList.payProject == EnumList.PayProjec.NONE)
            {
                GameToolCtr.ActiveTool(ct.transform);
            }
        }
    }

    /// <summary>
    /// Destroys every drag handle and then removes itself from SystemEvt.CleanData, so it runs once
    /// per subscription. The logged count is read after Clear.
    /// </summary>
    private static void CleanData()
    {
        for (int i = 0; i < dragList.Count; i++)
        {
            Object.Destroy(dragList[i]);
        }
        dragList.Clear();
        CommonUtils.SetLog("数据被清空了++" + dragList.Count);
        SystemEvt.CleanData -= CleanData;
    }
}
