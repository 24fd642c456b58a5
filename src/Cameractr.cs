/*
 * Statically drives the main camera in the 2D and top views through the update and late-update
 * events that InitMgr subscribes to. CameraMgr handles GUI freezing, wheel zoom of the
 * orthographic size and mouse panning of the target, which the camera then follows; afterwards it
 * re-projects rulers and room labels. SetOrthographic only requests a projection switch: CameraMgr
 * starts it and LateUpdate animates it over 0.5 s by blending matrices.
 */
using UnityEngine;
using UnityEngine.Events;

public class CameraCtr
{

    public static Camera cam;
    private static readonly float smoothTime = 0.3f;
    private static float currentSize = 6;
    private static float desiredSize = 6;
    private static readonly float maxDistance = 20;
    private static readonly float minDistance = 0.5f;
    private static readonly float zoomDampening = 20.0f;
    private static readonly float panSpeed = 0.3f;
    private static readonly float projectionChangeTime = 0.5f;

    static Vector2 velocity;

    public static Transform target;// 相机视角所看的点。等效于所谓的围绕点
    /// <summary>
    /// Set while the left button is held over the GUI and cleared on release or away from the GUI,
    /// so a drag that starts on a panel does not pan.
    /// </summary>
    public static bool freezeCam;

    private static bool addDraggingEvent;
    private static bool addPinchingEvent;

    private static Vector2 moveSpeed; //移动速度
    private static float pinchSpeed;//移动速度


    /// <summary>
    /// ChangeProjection is a pending request; _changing and _currentT track a running transition
    /// whose progress goes from 0 to 1.
    /// </summary>
    private static bool ChangeProjection;
    private static bool _changing = false;
    private static float _currentT = 0;

    public static void InitMgr()
    {
        cam = Camera.main;
        EnumList.mType = EnumList.ViewType.TwoD;
        SetLayer(LyMgr.Mask_2D);
        SetOrthographic(true);
        // Uses an exact vendor-string comparison; any other vendor gets post-processing disabled.
        if (SystemInfo.graphicsDeviceVendor != "NVIDIA")
        {
            cam.GetComponent<UnityEngine.PostProcessing.PostProcessingBehaviour>().enabled = false;
        }

        //变化时，网格立刻变化
        if (Alchemy.UFrame.DrawGridEvt == null)
        {
            Alchemy.UFrame.DrawGridEvt = DrawHouseUnit.unique.DrawGrid;
        }

        if (!target)
        {
            target = new GameObject().transform;
            target.name = "tartget";
        }

        Vector3 pos = new Vector3(0, 12, 0);
        cam.transform.position = pos;
        target.position = pos;

        SystemEvt.updateEvt += CameraMgr;
        SystemEvt.lateUpdataEve += LateUpdate; // 兼容帧率过高，导致过渡抖动的问题
    }


    //顶视角
    public static void Top(Vector3 pos)
    {
        cam.transform.position = pos;
        target.position = pos;
        SetOrthographic(true);
        cam.transform.eulerAngles = new Vector3(90, 0, 0);
        var size = DrawHouseUnit.unique.OrthographicSize() + 3;
        desiredSize = size;
        currentSize = size;
        cam.orthographicSize = size;

    }

    /// <summary>
    /// 设定视角(使用过渡动画 默认 0.5s)
    /// 透视投影 =false
    /// 正交投影 = true
    /// </summary>
    public static void SetOrthographic(bool b)
    {
        // Records a request only when the mode differs; the camera's flag itself flips at the end
        // of LateUpdate's transition.
        var change = cam.orthographic != b;
        if (change)
        {
            ChangeProjection = true;
        }
    }

    public static void SetOrthoSize(float size)
    {
        // Ignored in perspective mode; otherwise CameraMgr eases currentSize toward the new value.
        if (cam.orthographic)
        {
            desiredSize = size;
        }
    }

    public static void FPPerspective(Vector3 pos)
    {
        SetOrthographic(false);
        cam.transform.position = pos;
        cam.transform.rotation = Quaternion.Euler(12, 30, 0);
    }

    public static void SetLayer(int layerMask)
    {
        cam.cullingMask = layerMask;
    }

    /// <summary>
    /// 在2d模式下 如果操作GUI，点击DOWN，相机值 设定为 0，点击UP 恢复
    /// </summary>
    static void CameraMgr()
    {
        //正在切换中，无视切换消息
        if (_changing)
        {
            // Requests that arrive during a transition are dropped, not queued.
            ChangeProjection = false;
        }
        else if (ChangeProjection)
        {
            _changing = true;
            _currentT = 0;

        }

        //在2D模式 && 射线ui = open
        if (ShareFunction.CheckGuiRaycastObjects())
        {
            if (Input.GetMouseButton(0))
                freezeCam = true;
            if (Input.GetMouseButtonUp(0))
                freezeCam = false;

            // Over the GUI with UI raycasting closed, the frame is skipped unless a projection
            // change is pending or running.
            if (ViewMode._UIrayctr == ViewMode.UIrayctr.close && !InAnimation())
            {
                return;
            }
        }
        else //通过UI设置射线打开
        {
            ViewMode._UIrayctr = ViewMode.UIrayctr.open;
            if (Input.GetMouseButton(0) == false)
                freezeCam = false;
        }

        if (EnumList.mType == EnumList.ViewType.TwoD ||
        EnumList.mType == EnumList.ViewType.Top)
        {
            // While material replacement is active, 2D zoom, pan and label updates all stop.
            if (EnumList.tihuan != EnumList.TiHuanMaterial.NO) return;
            CameraCtr.cam.transform.rotation = Quaternion.Euler(90, 0, 0);

            if (!ShareFunction.CheckGuiRaycastObjects())
            {
                // Zoom scales with the size: wheel 0.1, frame 0.02 s and size 6 give 0.1*0.02*60*6
                // = 0.72, so 6 becomes 5.28 before the clamp to 0.5..20.
                desiredSize -= Input.GetAxis("Mouse ScrollWheel") * Time.deltaTime * 60 * Mathf.Abs(desiredSize);
            }

            desiredSize = Mathf.Clamp(desiredSize, minDistance, maxDistance);
            if (desiredSize != currentSize)
            {
                // A factor of 20*0.02 = 0.4 closes 40% of the remaining gap each 0.02 s frame.
                currentSize = Mathf.Lerp(currentSize, desiredSize, Time.deltaTime * CameraCtr.zoomDampening);
            }
            cam.orthographicSize = currentSize;
            Drag();
            UpdateUiPos();
        }

    }

    static float Distance()
    {
        // SmoothDamps the orthographic size toward the target height over 0.3 s, keeping the speed
        // in velocity.y, then scales by the wheel axis, so no scroll gives zero.
        return Mathf.SmoothDamp(cam.orthographicSize, target.position.y, ref velocity.y, smoothTime) * Input.GetAxis("Mouse ScrollWheel");
    }

    /// <summary>
    /// 拖拽
    /// </summary>
    static void Drag()
    {
        if (GameTool.GameToolCtr.enterTool) return;
        //拖拽
        if (Input.GetMouseButton(0) || Input.GetMouseButton(2))
        {
            if (freezeCam)
                return;
            // The middle button always pans. The left button pans only when no region is being
            // drawn and the house draw type is not Free.
            if (EditRegion.drawType == Enums.DrawType.None || Input.GetMouseButton(2))
            {
                if (DrawHouseUnit.unique.drawType != Enums.DrawType.Free || Input.GetMouseButton(2))
                {
                    // Copying the camera rotation makes the first Translate follow the camera's
                    // right. The second moves along camera up in world space, which is world +Z in
                    // the 90-degree top view.
                    target.rotation = cam.transform.rotation;
                    target.Translate(Vector3.right * -Input.GetAxis("Mouse X") * panSpeed);
                    target.Translate(cam.transform.up * -Input.GetAxis("Mouse Y") * panSpeed, Space.World);
                }
            }

        }

        // With UI raycasting closed, the view snaps to the house centre at height 10 with the
        // fitted size plus 3. The target is synced to the camera so later panning starts from
        // there.
        if (ViewMode._UIrayctr == ViewMode.UIrayctr.close)
        {
            cam.transform.position = DrawHouseUnit.unique.Center(10);
            cam.orthographicSize = DrawHouseUnit.unique.OrthographicSize() + 3;
            target.position = cam.transform.position;
        }
        else
        {
            cam.transform.position = target.position;
        }
    }




    static void UpdateUiPos()
    {
        //更新标尺节点
        foreach (var pair in HouseMng.sizeLineUi)
        {
            pair.Key.transform.localPosition = ShareFunction.TurnToUGUI(Camera.main.WorldToScreenPoint(pair.Value));
        }
        //更新房间节点
        foreach (var room in HouseMng.roomsInfos)
        {
            var info = room.Value;
            // Room label points are stored as floor-plane (x, z) pairs, so y is 0 before
            // projecting to screen and converting to UI coordinates.
            info.uiObj.transform.localPosition = ShareFunction.TurnToUGUI(Camera.main.WorldToScreenPoint(new Vector3(HouseMng.roomsInfos[room.Key].uiPos.x, 0, HouseMng.roomsInfos[room.Key].uiPos.y)));
        }
    }



    static void OnDraggingEndE(DragInfo dragInfoData)
    {
        moveSpeed = dragInfoData.delta;
    }
    static void OnPinchingE(PinchInfo pinchInfo)
    {
        pinchSpeed = pinchInfo.magnitude;
    }


    static void RemveDraggingEvent()
    {
        // Removes the handler only when it is flagged as added and the gesture event is non-null,
        // then zeroes moveSpeed.
        if (addDraggingEvent && Gesture.onDraggingE != null)
        {
            Gesture.RemoveDraggingEvent(OnDraggingEndE);
            addDraggingEvent = false;
            moveSpeed = Vector2.zero;
        }
    }

    public static bool InAnimation()
    {
        return ChangeProjection || _changing;
    }

    static void LateUpdate()
    {
        if (_changing == false) return;
        // Builds the other projection's matrix by toggling orthographic and calling
        // ResetProjectionMatrix. It then restores the flag, so the flag shows the starting mode
        // throughout the blend.
        bool original = Camera.main.orthographic;//原始模式
        Matrix4x4 projMatrix = Matrix4x4.identity;
        Matrix4x4 originalMatrix = Matrix4x4.identity; ;
        if (original == true)
        {
            projMatrix = Camera.main.projectionMatrix;
            Camera.main.orthographic = false;
            Camera.main.ResetProjectionMatrix();
            originalMatrix = Camera.main.projectionMatrix;
        }
        else
        {
            originalMatrix = Camera.main.projectionMatrix;
            Camera.main.orthographic = true;
            Camera.main.ResetProjectionMatrix();
            projMatrix = Camera.main.projectionMatrix;
        }
        Camera.main.orthographic = original;

        // Progress grows by 1/0.5 per second, so the blend lasts about 0.5 s.
        _currentT += Time.deltaTime / projectionChangeTime;
        if (_currentT < 1f)
        {
            if (original == true)
            {
                // Squaring leaves the orthographic matrix slowly, then speeds up: at t = 0.25 the
                // weight is 0.0625.
                Camera.main.projectionMatrix = MatrixLerp(projMatrix, originalMatrix, _currentT * _currentT);// 效果 到目的地快点
            }
            else
            {
                // The square root moves fast at first: at t = 0.25 the weight toward orthographic
                // is already 0.5.
                Camera.main.projectionMatrix = MatrixLerp(originalMatrix, projMatrix, Mathf.Sqrt(_currentT)); //效果从正常 到目的地 快点
            }
        }
        else
        {
            _changing = false;
            // Flips the flag and clears the custom matrix, so the standard projection for the new
            // mode takes over.
            Camera.main.orthographic = !original;
            Camera.main.ResetProjectionMatrix();
        }
    }


    /// <summary>
    /// Matrix4x4矩阵 修改 t
    /// </summary>
    /// <param name="from">原始矩阵</param>
    /// <param name="to">目标矩阵</param>
    /// <param name="t">目标矩阵影响值</param>
    /// <returns></returns>
    static Matrix4x4 MatrixLerp(Matrix4x4 from, Matrix4x4 to, float t)
    {
        // Clamps t, then blends each entry linearly, row by row; t = 0.5 gives the average of
        // every entry.
        t = Mathf.Clamp(t, 0.0f, 1.0f);
        Matrix4x4 mOut;
        mOut = new Matrix4x4();
        mOut.SetRow(0, Vector4.Lerp(from.GetRow(0), to.GetRow(0), t));
        mOut.SetRow(1, Vector4.Lerp(from.GetRow(1), to.GetRow(1), t));
        mOut.SetRow(2, Vector4.Lerp(from.GetRow(2), to.GetRow(2), t));
        mOut.SetRow(3, Vector4.Lerp(from.GetRow(3), to.GetRow(3), t));
        return mOut;
    }

}
