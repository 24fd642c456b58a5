/*
 * Manages a single tracing image laid on the ground for copying a plan. Init creates a textured
 * plane and a scale-bar object around the camera, builds each only once, sizes the plane from the
 * texture's pixel size, and hooks SetHideCopyCAD into SystemEvt.updateEvt so the plane shows only
 * in the 2D view. SetScale rescales the plane against the scale bar, then starts a coroutine
 * through SystemEvt that recentres and zooms the camera. DelCopyCAD destroys both objects and
 * unhooks the per-frame check.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 临摹图管理
/// </summary>
public class LinMoTuMgr
{
    public static GameObject copyCAD;
    public static GameObject scale;

    public static mCopyType mCopy = mCopyType.CLOSE;
    public enum mCopyType
    {
        COPY,
        CLOSE
    }

    /// <summary>
    /// 默认手动临摹图，初始化面板
    /// </summary>
    /// <param name="tex"></param>
    public static void CreatePlane(Texture2D tex)
    {
        CommInter.OnOpenWindow(PanelName.UILMTBtnPanel, new UILMTBtnPanelData(tex));
    }

    /// <summary>
    /// 手动 or 自动布置临摹图
    /// </summary>
    /// <param name="tex"></param>
    /// <param name="method"></param>
    public static void Init(Texture2D tex, bool method)
    {
        CommonUtils.SmallPanelState("UIComm/linmotu", true);
        MessageInterface<MessageDef.OnRulerScale>.Dispatch(new MessageDef.OnRulerScale() { m_ison = true });
        Vector3 pos = Camera.main.transform.position;

        // Unity's overloaded bool test also treats a destroyed object as missing, so a plane
        // removed by DelCopyCAD is rebuilt here; the updateEvt subscription sits inside this
        // branch, so it is added once per created plane.
        if (!copyCAD)
        {   //  创建一个panel
            copyCAD = GameObject.CreatePrimitive(PrimitiveType.Plane);
            copyCAD.transform.position = new Vector3(pos.x, -0.1f, pos.z); // 这个坐标应该是相机摄取到的中心点位置
            copyCAD.transform.localScale = Vector3.one;
            copyCAD.transform.eulerAngles = new Vector3(0, 180, 0);
            copyCAD.name = "copyCAD";// 这个默认名字
            mCopy = mCopyType.COPY;
            //以上不用说，根据默认的相机视角和相机中心点创建一个 panel 放置于地面
            //放置后开启一个事件监听，非2D视图时隐藏此临摹图
            SystemEvt.updateEvt += SetHideCopyCAD;
        }

        if (!scale)
        {
            scale = GameObject.Instantiate(Resources.Load<GameObject>("CopyCAD/Scale"));
            Resources.UnloadUnusedAssets();
            scale.transform.position = new Vector3(pos.x, 4, pos.z);
        }

        AutoOrManual = method;

        copyCAD.GetComponent<Renderer>().material.mainTexture = tex;
        Vector2 copyCADsize = new Vector2(tex.width, tex.height);  // 这是临摹图的大小
        // Pixel size divided by 1000 gives the plane scale: a 2000×1000 texture yields (2, 1, 1),
        // which is 20 by 10 world units because the built-in plane is 10 units across at scale 1.
        copyCAD.transform.localScale = new Vector3(copyCADsize.x / 1000, 1, copyCADsize.y / 1000);
    }

    /// <summary>
    /// 删除临摹图
    /// </summary>
    public static void DelCopyCAD()
    {
        if (copyCAD)
        {
            GameObject.Destroy(copyCAD);
        }
        copyCAD = null;
        if (scale)
        {
            GameObject.DestroyImmediate(scale);
        }

        SystemEvt.updateEvt -= SetHideCopyCAD;
    }

    public static bool isCadVisoal = true;
    public static void ScaleSetActive(bool b)
    {
        if (scale)
        {
            scale.gameObject.SetActive(b);
        }
    }
    /// <summary>
    /// 设置比例尺
    /// </summary>
    /// <param name="lentgh"></param>
    public static void SetScale(int lentgh)
    {
        // Requires Init to have run, so that copyCAD, scale and scale's child "scale" exist. The
        // new scale is the old one times lentgh/1000 divided by the child's X scale; for example,
        // lentgh 3000 with child X 1.5 doubles the plane.
        float length = (float)lentgh / 1000;
        // 缩放比 = 选中同比尺  / 比例尺大小 
        copyCAD.transform.localScale = copyCAD.transform.localScale * length / scale.transform.Find("scale").localScale.x;   
        // Orthographic size is half the visible height, so this is half the plane's longest side
        // in world units plus a margin of 3: a scale of (4, 1, 2) gives 4×10/2+3 = 23.
        float size = Mathf.Max(copyCAD.transform.localScale.z, copyCAD.transform.localScale.x) * 10 / 2 + 3;
        Vector3 target = copyCAD.transform.position;
        SystemEvt.StartCoroutineAction(LinMoTuMgr.SmoothMoveMainCamera(target, size, 0.4f));
    }

    public static bool AutoOrManual = false;

    /// <summary>
    /// 相机平滑过渡
    /// </summary>
    /// <param name="orthographicSize">相机正交投影大小</param>
    /// <param name="deltaTime">平滑移动时间</param>
    /// <returns></returns>
    public static IEnumerator SmoothMoveMainCamera(Vector3 pos, float orthographicSize, float deltaTime)
    {
        Vector2 distance = new Vector2(pos.x - Camera.main.transform.position.x, pos.z - Camera.main.transform.position.z);
        //相机 到 缩放大小
        CameraCtr.SetOrthoSize(orthographicSize);
        Vector2 movePerTime = distance / deltaTime;
        float elapsed = 0;
        while (elapsed < deltaTime)
        {
            // Clamping the last step makes the steps sum to deltaTime exactly, so the camera lands
            // on pos's XZ at any frame rate: with 0.4 and 0.03 s frames, the 14th step shrinks to
            // 0.01. With deltaTime 0 the loop never runs and only the zoom changes.
            float step = Mathf.Min(Time.deltaTime, deltaTime - elapsed);
            elapsed += step;
            Vector3 move = new Vector3(movePerTime.x * step, 0, movePerTime.y * step);
            CameraCtr.target.transform.position += move;
            Camera.main.transform.position += move;

            yield return null;
        }
    }

    /// <summary>
    /// 设置地面透明度
    /// </summary>
    /// <param name="b"></param>
    public static void SetFloorTransparent(bool b)
    {
        if (b)
        {
            foreach (var item in HouseMng.floorObjs)
            {
                Material material = item.Value.GetComponent<MeshRenderer>().material;
                material.color = new Color(material.color.r, material.color.g, material.color.b, 0.6f);
                ShareFunction.SetMaterialRenderingMode(material, Enums.RenderingMode.Fade);
            }
        }
        else
        {
            foreach (var item in HouseMng.floorObjs)
            {
                Material material = item.Value.GetComponent<MeshRenderer>().material;
                material.color = new Color(material.color.r, material.color.g, material.color.b, 1);
                ShareFunction.SetMaterialRenderingMode(material, Enums.RenderingMode.Opaque);
            }
        }
    }

    /// <summary>
    /// 3d上面隐藏此临摹图
    /// </summary>
    public static void SetHideCopyCAD()
    {
        if (copyCAD)
        {
            // Runs every frame through updateEvt; the plane is shown only when the view is 2D and
            // isCadVisoal is true.
            if (EnumList.mType != EnumList.ViewType.TwoD || !isCadVisoal)
            {
                copyCAD.SetActive(false);
            }
            else
            {
                copyCAD.SetActive(true);
            }
        }
    }
}
