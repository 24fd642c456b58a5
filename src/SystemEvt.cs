/*
 * A scene MonoBehaviour acts as the app's event hub. Awake binds the static coroutine delegates to
 * this instance, so static code such as LinMoTuMgr.SetScale can run coroutines. Update polls
 * keyboard and mouse each frame, raises the matching static Action events, then runs every
 * updateEvt subscriber, and LateUpdate does the same for lateUpdataEve. InitManager builds the
 * ground and models roots, initialises the managers and subscribes the default handlers. Until an
 * instance has woken, the coroutine delegates are null, and until InitManager runs, no handlers
 * are attached.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Alchemy;
using AnalyticGeometry2D;
using Beebyte.Obfuscator;
using DG.Tweening;
using Enums;
using furnitureMgr;
using GameTool;
using Homework;
using KeySpaceMgr;
using LitJson;
using script.floor;
using script.ground;
using script.pop;
using script.wall;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// 协程委托
/// </summary>
/// <param name="enumerator"></param>
public delegate Coroutine StartCoroutineDelegate(IEnumerator enumerator);
    
/// <summary>
/// 系统事件
/// </summary>
 [Skip] 
public class SystemEvt : MonoBehaviour
{
    /// <summary>
    /// Each Awake adds its own instance's method, so with several live instances one call starts
    /// the coroutine on each of them.
    /// </summary>
    public static Action<IEnumerator> StartCoroutineAction = null;
    public static Action<IEnumerator> StopCorouttineAction;
    /// <summary>
    /// Returns the Coroutine handle so it can later be passed to StopCoroutineCorouDelgate.
    /// </summary>
    public static StartCoroutineDelegate StartCoroutineCorouDelgate;
    public static Action<Coroutine> StopCoroutineCorouDelgate;
    
    #region 事件
    public static Action updateEvt;
    public static Action lateUpdataEve;
    public static Action lastAction; 
    public static Action<string, RegainHouseMgr.LayerType> mBackMoreHouse; //1 加载户型
    public static Action CleanData;
    public static Action mNull;
    public static Action LeftMouseBtnDown;
    public static Action RightMouseBtnDown;
    public static Action LeftMouseBtnUp;
    public static Action RightMouseBtnUp;
    public static Action KeypadEnterDown;
    public static Action KeypadSpaceDown;
    public static Action OnMouseMove;
    public static Action OnMouseDrag;
    public static Action SpaceDown;
    #endregion

    #region  用于区分单击和拖动
    /// <summary>
    /// mouseMoveing is true only on frames where the pointer moved while off UI.
    /// </summary>
    private static Point lastPos;
    public static Point curentPos;
    public static bool mouseMoveing;
    public static bool draging;
    #endregion

    private static GameObject earth;
    private static Transform models;
    public static MonoBehaviour texCorou;

    public void StartFun(IEnumerator Function)
    {
        if (Function != null)
            StartCoroutine(Function);
    }

    public void StopFun(IEnumerator Function)
    {
        // StopCoroutine(IEnumerator) only stops a routine started with this same enumerator
        // object.
        if (Function != null)
            StopCoroutine(Function);
    }

    /// <summary>
    /// 委托--开启协程-
    /// </summary>
    /// <param name="function"></param>
    /// <returns></returns>
    private Coroutine StartCoroutineFuncCorou(IEnumerator function)
    {
        return StartCoroutine(function);
    }

    /// <summary>
    /// 委托--停止协程-
    /// </summary> 
    /// <param name="coro"></param>
    private void StopCoroutineFuncCorou(Coroutine coro)
    {
        if (coro != null)
        {
            StopCoroutine(coro);
        }
    }
    

    private void Awake()
    {
        StartCoroutineAction += StartFun;
        StopCorouttineAction += StopFun;
        StartCoroutineCorouDelgate += StartCoroutineFuncCorou;
        StopCoroutineCorouDelgate += StopCoroutineFuncCorou;
    }


    private void Start()
    {
        // CleanData runs HouseDeco.Clear before DataMgr.CleanScenes, in subscription order.
        CleanData += HouseDeco.Clear;
        CleanData += DataMgr.CleanScenes;
    }

    private void Update()
    {
        // Input events fire before updateEvt, so per-frame handlers see this frame's mouse and
        // drag state.
        InputEvt();

        if (updateEvt == null)
            return;
        updateEvt();
    }


    private void LateUpdate()
    {
        #region  核心代码
        if (lateUpdataEve == null)
            return;
        lateUpdataEve();
        #endregion
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public static void InitManager()
    {
        CreateEarth();
        new MouseController();
        CameraCtr.InitMgr();
        ReadJSON.GetData();
        OrderMgr.InitMgr();
        // Handlers are added with +=, so calling InitManager twice registers each of them twice.
        EventRegister();
    }

    /// <summary>
    /// 事件中心初始化数据
    /// </summary>
    private static void EventRegister()
    {
        // UnSelectCheck is subscribed first, so it clears selections before HouseDeco handles the
        // same click.
        LeftMouseBtnDown += UnSelecte.UnSelectCheck;
        LeftMouseBtnDown += HouseDeco._LeftMouseButtonDown;
        LeftMouseBtnUp += HouseDeco._LeftMouseButtonUp;
        RightMouseBtnDown += HouseDeco._RightMouseButtonDown;
        RightMouseBtnUp += HouseDeco._RightMouseButtonUp;

        updateEvt += QuitAppMgr.QuitApp;
        updateEvt += ShareFunction.RayCheck;
        updateEvt += OrderMgr.SaveAutoOrder;
        updateEvt += GameToolCtr.FirstSort;
        updateEvt += QuickKeyCtr.KeyDel;
        
        mBackMoreHouse += RegainHouseMgr.mBackotherHouse;
        
        // Plain assignment replaces any earlier handler rather than adding one.
        UFrame.DrawGridEvt = DrawHouseUnit.unique.DrawGrid;
        UFrame.DrawSizeLineEvt = DrawHouseUnit.unique.DrawSizeLine;
        
        #region 复用纹理事件
        MessageInterface<MessageDef.IsCommTexture>.msgHandler+= HouseDeco.OnTexItemClick;
        MessageInterface<MessageDef.OnReMaterial>.msgHandler+=  HouseDeco.OnTexChangge;
        MessageInterface<MessageDef.OnNotifyMatModif>.msgHandler+=  HouseDeco.OnTexChangge;
        MessageInterface<MessageDef.IsOnlyTexture>.msgHandler +=  HouseDeco.OnOnlyTexture;
        #endregion
    }

    /// <summary>
    /// 输入事件
    /// </summary>
    private static void InputEvt()
    {
        MouseMoved();
        if (Input.GetKeyDown(KeyCode.KeypadEnter))
        {
            if (KeypadEnterDown != null)
                KeypadEnterDown();
        }

        if (Input.GetKeyDown(KeyCode.Space))
        {
            if (KeypadSpaceDown != null)
                KeypadSpaceDown();
        }

        if (Input.GetMouseButtonDown(0))
        {
            if (LeftMouseBtnDown != null)
                LeftMouseBtnDown();
            // Set after the handlers run and after MouseMoved, so OnMouseDrag starts with the next
            // frame's movement.
            draging = true;
        }

        if (Input.GetMouseButtonDown(1))
        {
            if (RightMouseBtnDown != null)
                RightMouseBtnDown();
        }

        if (Input.GetMouseButtonUp(0))
        {
            if (LeftMouseBtnUp != null)
                LeftMouseBtnUp();
            draging = false;
        }
        if (Input.GetMouseButtonUp(1))
        {
            if (RightMouseBtnUp != null)
                RightMouseBtnUp();
        }

        // Space also raised KeypadSpaceDown above; this second check fires SpaceDown and then
        // lastAction in the same frame.
        if (Input.GetKeyDown(KeyCode.Space))
        {
            if (SpaceDown != null)
                SpaceDown();
            if (lastAction != null)
                lastAction();
        }
    }

    private static void MouseMoved()
    {
        // Over UI the positions are not updated, and mouseMoveing keeps its last value.
        if (ShareFunction.CheckGuiRaycastObjects())
        {
            return;
        }
        curentPos = new Point(Input.mousePosition.x, Input.mousePosition.y);
        if (lastPos == curentPos)
        {
            mouseMoveing = false;
        }
        else
        {
            if (OnMouseMove != null)
                OnMouseMove();
            if (draging)
            {
                if (OnMouseDrag != null)
                    OnMouseDrag();
            }
            lastPos = curentPos;
            mouseMoveing = true;
        }
    }

    internal static Transform Models
    {
        get { return models; }
    }

    public static GameObject Earth
    {
        get
        {
            return earth;
        }
    }
    /// <summary>
    /// 创建地面
    /// </summary>
    private static void CreateEarth()
    {
        earth = new GameObject("earth");
        models = new GameObject("models").transform;
        models.gameObject.SetActive(false);
        earth.transform.position = new Vector3(0, -0.1f, 0);
        // A flat 1000×1000 slab just below y=0. On an empty object the added BoxCollider is a unit
        // cube, so it scales to the same extent and gives floor-layer raycasts something to hit.
        earth.transform.localScale = new Vector3(1000, 0.0001f, 1000);
        texCorou = earth.gameObject.AddComponent<TexCoroutine>();
        earth.layer = LyMgr.L_FloorLayer;
        earth.AddComponent<BoxCollider>();
    }

}
