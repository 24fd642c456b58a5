/*
 * Places box-shaped holes on the floor plan and keeps track of them. CreateHole spawns a box and
 * starts a coroutine that moves it over the floor layer while the left button is held, asking the
 * shared event object whether it snaps. On release, a box that snapped gets its bound handles and
 * is recorded in hash; one that didn't is destroyed. hash maps each kept hole to an int ID and is
 * what DataSave writes out and BackHoleCube refills. Later drags, releases and the delete button
 * act on evt.CubeObj, which JieGouHoleMgr sets when a hole is pressed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Create: 创建空洞
/// </summary>
public class JieGouAddHole
{
    /// <summary>
    /// Shared event object whose CubeObj is the hole being placed or dragged; most methods here
    /// read or write it.
    /// </summary>
    public static MBaseEvent evt = MBaseEvent.Instane;
    /// <summary>
    /// Keys are hole GameObjects and values are int IDs. AddData and DataSave cast the values back
    /// to int, so only ints may be stored. Only kept holes are added.
    /// </summary>
    public static Hashtable hash = new Hashtable();
    private static GameObject delUI;
    /// <summary>
    /// Handle of the placement coroutine, used to stop it when a hole is dropped onto UI.
    /// </summary>
    private static Coroutine coro;
    public static float distance = 0.1f;
    /// <summary>
    /// Every box made by CreateHole or BackHoleCube since the last CleanData, including boxes that
    /// were later destroyed.
    /// </summary>
    private static List<GameObject> holeList = new List<GameObject>();
    public static Vector3 defaultSize = new Vector3(0.9f, 2.05f, 0.25f);
    /// <summary>
    /// Last floor hit raised to wall height. Release uses it because the mouse may no longer be
    /// over the floor then.
    /// </summary>
    private static Vector3 mousePosi;

    public enum CtrType
    {
        MOUSE_DOWN,
        MOUSE_DRAG,
        MOUSE_UP,
    }

    /// <summary>
    /// JieGouHoleMgr sets MOUSE_DRAG on a press, OnDrag moves a hole only in that state, and OnUp
    /// resets it.
    /// </summary>
    public static CtrType ctrType = CtrType.MOUSE_UP;

    /// <summary>
    /// If BoundList is null this returns before clearing anything, so hash and holeList are kept.
    /// </summary>
    public static void CleanData()
    {
        if (DragRectMgr.BoundList == null)
        {
            return;
        }

        hash.Clear();

        ctrType = CtrType.MOUSE_UP;

        for (int i = 0; i < DragRectMgr.BoundList.Count; i++)
        {
            GameObject.Destroy(DragRectMgr.BoundList[i]);
        }

        for (int i = 0; i < holeList.Count; i++)
        {
            GameObject.Destroy(holeList[i]);
        }

        holeList.Clear();
        DragRectMgr.BoundList.Clear();
    }

    /// <summary>
    /// Only holes in hash are shown or hidden, and only while OrderMgr.openSave is set.
    /// </summary>
    public static void VisiHole(bool bl)
    {
        if (OrderMgr.openSave)
        {
            var e = hash.GetEnumerator();
            while (e.MoveNext())
            {
                (e.Key as GameObject).SetActive(bl);
            }
        }
    }

    /// <summary>
    /// 创建空洞
    /// </summary>
    public static void CreateHole()
    {
        if (!JieGouMgr.JieGouParent)
        {
            CreateDelUI();
            // The handler is removed before it is added, so repeated calls leave a single
            // subscription.
            SystemEvt.mNull -= InitMgr;
            SystemEvt.mNull += InitMgr;
        }

        GameObject cube = NewHole();
        Resources.UnloadUnusedAssets();
        // Sets evt before the coroutine starts, so its drag calls apply to this box.
        evt.distance = distance;
        evt.CubeObj = cube;

        holeList.Add(cube);

        coro = SystemEvt.StartCoroutineCorouDelgate(UpdatePosition(cube));
    }

    /// <summary>A hole box from its view, with its collider, outline and drag handler.</summary>
    private static GameObject NewHole()
    {
        GameObject cube = GameObject.Instantiate(Resources.Load<GameObject>("DoorWindow/hole"));
        cube.tag = "JieGou";
        // The index is the number of kept holes at creation, so two boxes created before either is
        // kept get the same name.
        cube.name = "hole" + hash.Count;
        cube.AddComponent<BoxCollider>();
        cube.AddComponent<OpenGLOutLine>().m_type = true;
        cube.GetComponent<OpenGLOutLine>().MGLType = StrokeMgr.GLType.STROKE;
        cube.GetComponent<OpenGLOutLine>().CabinetType = StrokeMgr.CabinetType.HOME_DESIGN;
        cube.AddComponent<JieGouHoleMgr>();
        cube.layer = LyMgr.L_JieGou;
        return cube;
    }

    private static IEnumerator UpdatePosition(GameObject obj)
    {
        bool bl = false;
        while (Input.GetMouseButton(0))
        {
            yield return Message_Deal.IEwaitForEndOfFrame;

            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

            RaycastHit hit;

            // Only frames that hit the floor layer move the box. On other frames it stays where it
            // was.
            if (Physics.Raycast(ray, out hit, Mathf.Infinity, 1 << LayerMask.NameToLayer("DiMianLayer")))
            {
                Vector3 hitPosi = hit.point;

                hitPosi.y = DHConfig.wallHeight;
                obj.transform.position = hitPosi;
                mousePosi = hitPosi;

                if (evt != null)
                {
                    // Only the result from the last floor-hit frame decides what happens on
                    // release.
                    bl = evt.mAttach(obj, MEventType.EventType.MOUSE_DRAG, hitPosi);

                    if (bl)
                    {
                        evt.ScaleCtr(obj, defaultSize);
                    }
                    else
                    {
                        obj.transform.localScale = defaultSize;
                        obj.transform.eulerAngles = Vector3.zero;
                    }
                }
            }
        }

        // Yielding a bool only waits one frame in a Unity coroutine.
        yield return Input.GetMouseButtonUp(0);

        // Dropping onto UI destroys the hole and closes its wall. The code below still runs after this branch.
        if (ShareFunction.CheckGuiRaycastObjects())
        {
            obj.GetComponentInChildren<DWinfo>().SetHole(null);
            SystemEvt.StopCoroutineCorouDelgate(coro);
            GameObject.Destroy(obj);
        }

        yield return null;

        if (evt != null)
        {
            // Sends the last floor position, not the current mouse position.
            evt.mAttach(obj, MEventType.EventType.MOUSE_UP, mousePosi);

            // A box that never snapped is removed and the bound handles are hidden. The loop tests
            // BoundList for null on each pass.
            if (!bl)
            {
                GameObject.Destroy(obj);

                for (int i = 0; DragRectMgr.BoundList != null && i < DragRectMgr.BoundList.Count; i++)
                {
                    DragRectMgr.BoundList[i].SetActive(false);
                }
            }
            else
            {
                evt.mBound(obj, MEventType.EventType.NUM_TWO);
                DragRectMgr.VisibleCtr(true);
                AddData();
            }
        }
    }

    /// <summary>
    /// Adds evt.CubeObj with evt.CubeID, or overwrites the stored ID if it differs; for example,
    /// {hole0: 3} with CubeID 5 becomes {hole0: 5}. Does nothing when CubeObj is null or destroyed.
    /// </summary>
    public static void AddData()
    {
        if (evt.CubeObj && !hash.ContainsKey(evt.CubeObj))
        {
            hash.Add(evt.CubeObj, evt.CubeID);
        }
        else if (evt.CubeObj && hash.ContainsKey(evt.CubeObj))
        {
            int value = (int)hash[evt.CubeObj];
            if (value != evt.CubeID)
            {
                hash[evt.CubeObj] = evt.CubeID;
            }
        }
    }

    public static void BackHoleCube(Vector3 pos, Vector3 scale, Vector3 angle, int cubeID)
    {
        // A saved hole comes back where it was, as CreateHole makes it, without following the mouse, and opens
        // its wall again.
        GameObject cube = NewHole();
        cube.transform.position = pos;
        cube.transform.localScale = scale;
        cube.transform.eulerAngles = angle;
        holeList.Add(cube);
        // Stores the saved ID directly and leaves evt.CubeObj untouched.
        hash.Add(cube, cubeID);
        evt.mAttach(cube, MEventType.EventType.MOUSE_UP, pos);
        evt.mBound(cube, MEventType.EventType.NUM_TWO);
        DragRectMgr.VisibleCtr(false);
    }

    /// <summary>
    /// 鼠标拖动
    /// </summary>
    public static void OnDrag()
    {
        // Moves evt.CubeObj only when the left button is down, the ray hits the floor, and ctrType
        // is MOUSE_DRAG.
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

        RaycastHit hit;

        if (Input.GetMouseButton(0) && Physics.Raycast(ray, out hit, Mathf.Infinity, 1 << LayerMask.NameToLayer("DiMianLayer")))
        {
            if (evt.CubeObj && ctrType == CtrType.MOUSE_DRAG)
            {
                bool bl = false;

                Vector3 hitPosi = hit.point;

                // Freezes the camera so the drag doesn't also move the view.
                CameraCtr.freezeCam = true;

                hitPosi.y = DHConfig.wallHeight;
                evt.CubeObj.transform.position = hitPosi;
                DragRectMgr.GetTwoBoundPos(evt.CubeObj);

                if (evt != null)
                {
                    bl = evt.mAttach(evt.CubeObj, MEventType.EventType.MOUSE_DRAG, hitPosi);

                    // When the box doesn't snap, its rotation is reset but its scale is kept,
                    // unlike at first placement.
                    if (!bl)
                    {
                        evt.CubeObj.transform.eulerAngles = Vector3.zero;
                    }
                }
            }
        }
    }

    /// <summary>
    /// 鼠标抬起
    /// </summary>
    public static void OnUp()
    {
        ctrType = CtrType.MOUSE_UP;

        DragRectMgr.VisibleCtr(true);

        // If the button was destroyed, CreateDelUI builds a new one, and that one starts hidden.
        if (delUI)
        {
            delUI.SetActive(true);
        }
        else
        {
            CreateDelUI();
        }

        CameraCtr.freezeCam = true;
    }

    /// <summary>
    /// Keys are "0", "1", … in Hashtable enumeration order, which need not match insertion order.
    /// For example, one hole at (1.5, 2.8, 0) with ID 3 gives "0" → px "1.5", py "2.8", pz "0",
    /// cubeID "3". float.ToString uses the current culture.
    /// </summary>
    public static Dictionary<string, HoleOrderData> DataSave()
    {
        Dictionary<string, HoleOrderData> dict = new Dictionary<string, HoleOrderData>();
        int n = 0;

        foreach (GameObject go in hash.Keys)
        {
            Vector3 pos = go.transform.position;
            Vector3 scale = go.transform.localScale;
            Vector3 angle = go.transform.eulerAngles;
            int cubeID = (int)hash[go];

            HoleOrderData order = new HoleOrderData();
            order.px = pos.x.ToString();
            order.py = pos.y.ToString();
            order.pz = pos.z.ToString();
            order.sx = scale.x.ToString();
            order.sy = scale.y.ToString();
            order.sz = scale.z.ToString();
            order.rx = angle.x.ToString();
            order.ry = angle.y.ToString();
            order.rz = angle.z.ToString();
            order.cubeID = cubeID.ToString();

            dict.Add(n.ToString(), order);

            n++;
        }

        return dict;
    }

    /// <summary>
    /// 控制包裹框显隐
    /// </summary>
    /// <param name="bl">If set to <c>true</c> bl.</param>
    public static void VisibleCtr(bool bl)
    {
        if (DragRectMgr.BoundList != null)
        {
            for (int i = 0; i < DragRectMgr.BoundList.Count; i++)
            {
                // Skips entries that have been destroyed.
                if (DragRectMgr.BoundList[i])
                {
                    DragRectMgr.BoundList[i].SetActive(bl);
                }
            }
        }
    }

    #region 删除UI
    public static void CreateDelUI()
    {
        // The button is built only once while it is alive: parented to the canvas, centred and
        // hidden.
        if (!delUI)
        {
            delUI = GameObject.Instantiate(Resources.Load<GameObject>("Prefabs/UI/Item/UIDelButton"));
            delUI.transform.SetParent(CommonUtils.SetCanvas());
            delUI.transform.localPosition = Vector3.zero;
            delUI.transform.localScale = Vector3.one;
            delUI.SetActive(false);

            delUI.GetComponent<Button>().onClick.AddListener(() =>
            {
                delUI.SetActive(false);
                MBaseEvent.Instane.mVisibleCtr(MEventType.EngineType.NONE, false);

                if (ModelSelect.lastEelecObj)
                {
                    // This is the hole JieGouHoleMgr selected on its last press. Destroy takes
                    // effect at the end of the frame, so the lookup below still matches it.
                    GameObject.Destroy(ModelSelect.lastEelecObj);
                }
                RomeListElm();
            });
        }
    }

    /// <summary>
    /// 从List remove掉; the hole's wall closes.
    /// </summary>
    private static void RomeListElm()
    {
        // The loop must break right after Remove, because changing a Hashtable invalidates its
        // enumerator.
        foreach (GameObject item in hash.Keys)
        {
            if (item == evt.CubeObj)
            {
                item.GetComponentInChildren<DWinfo>(true).SetHole(null);
                hash.Remove(item);
                break;
            }
        }

        // Listeners on mNull include InitMgr, which hides the delete button again.
        SystemEvt.mNull?.Invoke();
    }

    private static void InitMgr()
    {
        if (delUI)
        {
            delUI.SetActive(false);
        }
    }
    #endregion
}

/// <summary>
/// 空洞保存信息
/// </summary>
public class HoleOrderData
{
    /// <summary>
    /// Written by DataSave as culture-formatted float strings for position, scale and Euler angles;
    /// cubeID is the int from hash as text.
    /// </summary>
    public string px;
    public string py;
    public string pz;
    public string sx;
    public string sy;
    public string sz;
    public string rx;
    public string ry;
    public string rz;
    public string cubeID;
}
