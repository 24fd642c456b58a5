/*
 * Runs a first-person walk-through. Init finds or creates a "player" object and puts the main
 * camera a fixed height above it. Each Update, unless the GUI is hit while UI raycasting is
 * closed, Control moves the player with WASD and the wheel and turns the view with a right-drag
 * through RotationXY. It then caps the player height and re-places the camera above the player.
 * The camera holds pitch and yaw while the player holds only yaw, so walking stays horizontal.
 */
using UnityEngine;

public class CameraMY : MonoBehaviour
{
    Transform m_transform;//人物角色，默认是相机的父物体
    GameObject go;
    Transform m_camTransform;
    Vector3 m_camRot;//这里保存的是欧拉角
    public Vector3 manYouCenterFormMainSence;//人物位置，（人物）
    private float m_movSpeed = 5;// 移动速度
    private float m_movSpeed_touch = 1.5f;// 触屏下的移动速度
    /// <summary>
    /// Eye height added above the player's position every time the camera is placed.
    /// </summary>
    private float m_camHeight = 0.65f;

    #region 更换视角
    float xDeg;
    float yDeg;
    float distance = 5f;
    float xSpeed = 30.0f;
    float ySpeed = 30.0f;
    int yMinLimit = -360;
    int yMaxLimit = 360;

    float currentDistance;
    float desiredDistance;

    Quaternion currentRotation;
    Quaternion desiredRotation;
    Quaternion rotation;
    Vector3 position;

    Vector3 targetOffset;
    #endregion


    private Vector2 moveSpeed;
    private Vector2 rotateSpeed;

    private float pinchSpeed;
    private bool addDrag_Rotate_Pinch;//是否添加了拖拽/旋转/缩放的移出函数




    enum AddTouchEvent
    {
        None,
        Add
    }

    private AddTouchEvent addTouchEventE;

   


    private void OnEnable()
    {
        Init();
    }

    /// <summary>
    /// 初始化信息
    /// </summary>
    public void Init()
    {

        go = CreatePlayer();
        m_camTransform = Camera.main.transform;
        // The player starts distance (5) units ahead of the camera. When outline regions exist, it
        // is moved onto the camera instead and given a fixed pitch and yaw.
        go.transform.position = m_camTransform.position + m_camTransform.forward * distance;
        go.transform.rotation = Quaternion.Euler(go.transform.rotation.x, go.transform.rotation.y, 0);

        m_transform = go.transform;
        if (DrawHouseUnit.unique.outlineRegions.Count != 0)
        {
            m_transform.position = m_camTransform.position;
            m_transform.transform.rotation = Quaternion.Euler(12, 30, 0);
        }
        Vector3 camPos = m_transform.position;
        camPos.y += m_camHeight;
        m_camTransform.position = camPos;
        m_camTransform.rotation = m_transform.rotation;
        // Seeding m_camRot from the camera lets the first RotationXY continue from the current
        // view instead of jumping.
        m_camRot = m_camTransform.eulerAngles;
    }

    GameObject CreatePlayer()
    {
        if (GameObject.Find("player") == null)
        {
            var player = new GameObject("player");
            {
                player.transform.position = new Vector3(0, 1.5f, 0);
                player.transform.localScale = Vector3.one;
                player.transform.eulerAngles = new Vector3(90, 0, 0);
            }
            return player;
        }
        else
        {
            // An existing player is reused and moved to the house centre at wall height, not to
            // the default spot.
            var go = GameObject.Find("player");
            go.transform.eulerAngles = new Vector3(90, 0, 0);
            go.transform.position = DrawHouseUnit.unique.Center(DHConfig.wallHeight);
            return go;
        }
    }

    public void resetPosition(Vector3 p)
    {
        manYouCenterFormMainSence = p;
        // Height is forced to 1.5, and the rotation is reset only once Init has set m_transform.
        manYouCenterFormMainSence.y = 1.5f;
        if (m_transform)
        {
            m_transform.position = manYouCenterFormMainSence;
            m_camRot = new Vector3(0, 0, 0);
            m_transform.rotation = Quaternion.Euler(0, 0, 0);
        }
    }

    /// <summary>
    /// 旋转
    /// </summary>
    void RotationXY()
    {
        float mouseX = Input.GetAxis("Mouse X") * xSpeed * 0.1f;
        float mouseY = Input.GetAxis("Mouse Y") * ySpeed * 0.1f;
        // Mouse deltas accumulate in m_camRot; the angles are not read back from the transform.
        m_camRot.x -= mouseY;
        m_camRot.y += mouseX;
        m_camTransform.eulerAngles = m_camRot;//相机旋转
        Vector3 angles = m_camTransform.eulerAngles;//人物只保留y轴的旋转
        // Dropping pitch and roll keeps the player upright, so the local forward used by Translate
        // stays horizontal.
        angles.x = angles.z = 0;
        m_transform.eulerAngles = angles;

    }

    void Update()
    {
        if (ShareFunction.CheckGuiRaycastObjects() == true && ViewMode._UIrayctr == ViewMode.UIrayctr.close)
        {
            return;
        }
        //电脑
        if (YiGuiViewCtr.InCamerAre() == false)
        {
            Control();
            ViewMode._UIrayctr = ViewMode.UIrayctr.open;
        }

    }

    /// <summary>
    /// 移动和操作控制
    /// </summary>


    void Control()
    {
        float xm = 0, ym = 0, zm = 0;
        if (Input.GetMouseButton(1))//按下鼠标右键的时候，就执行旋转视角
        {
            //视角转动
            RotationXY();
        }

        // Wheel and W/S add together: scrolling forward while holding W moves 2*5*dt, about 0.167
        // units at 60 fps.
        if (Input.GetAxis("Mouse ScrollWheel") < 0)//鼠标滚轮信息（向后为负数）和面向相反，说明退后
        {
            zm -= m_movSpeed * Time.deltaTime;
        }
        else if (Input.GetAxis("Mouse ScrollWheel") > 0)
        {
            zm += m_movSpeed * Time.deltaTime;
        }

        if (Input.GetKey(KeyCode.W))//w s a d
        {
            zm += m_movSpeed * Time.deltaTime;
        }
        else if (Input.GetKey(KeyCode.S))
        {
            zm -= m_movSpeed * Time.deltaTime;
        }

        if (Input.GetKey(KeyCode.A))
        {
            xm -= m_movSpeed * Time.deltaTime;
        }
        else if (Input.GetKey(KeyCode.D))
        {
            xm += m_movSpeed * Time.deltaTime;
        }

        // Translate uses the player's local axes, so zm is forward and xm is sideways relative to
        // its yaw.
        m_transform.Translate(new Vector3(xm, ym, zm));//名游移动不能离开地面，先用y移动单独写

        // There is only an upper cap: heights above 1, such as the 1.5 from CreatePlayer or
        // resetPosition, are pulled down to 1.
        if (m_transform.position.y > 1)//限制高度
        {
            m_transform.position = new Vector3(m_transform.position.x, 1, m_transform.position.z);
        }

        Vector3 camPos = m_transform.position;
        camPos.y += m_camHeight;
        m_camTransform.position = camPos;//相机的位置
    }



    /// <summary>
    /// These gesture callbacks only store the latest delta or magnitude; Control does not read
    /// them.
    /// </summary>
    void OnDraggingE(DragInfo dragInfoData)
    {


        moveSpeed = dragInfoData.delta;
    }



    void OnPinchingE(PinchInfo pinchInfo)
    {


        pinchSpeed = pinchInfo.magnitude;

    }
    void OnRotateingE(DragInfo dragInfoData)
    {

        rotateSpeed = dragInfoData.delta;
    }
}
