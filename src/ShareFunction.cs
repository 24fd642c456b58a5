/*
 * Static helpers shared across the app. They cover recursive layer setting and name lookup over
 * transform hierarchies, Standard-shader render-mode switching (used by
 * LinMoTuMgr.SetFloorTransparent) and a per-frame cursor check hooked into SystemEvt.updateEvt.
 * Others capture a camera to a texture, post an encoded image to IUrl.renderImage, size grid
 * layouts, convert screen points to canvas coordinates and append entries to a log file. The only
 * state they keep is the CommObj slot behind SetTarget.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using AnalyticGeometry2D;
using DG.Tweening;
using Enums;
using GameTool;
using LitJson;
using Newtonsoft.Json;
using script.common;
using script.loginRegister;
using script.pop;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Color = UnityEngine.Color;
using Vector2 = UnityEngine.Vector2;
using Vector3 = UnityEngine.Vector3;


public class ShareFunction
{
    /// <summary>
    /// Depth-first: sets the layer on obj and on every descendant at any depth.
    /// </summary>
    public static void SetLayer(GameObject obj, int layer)
    {
        obj.layer = layer;
        if (obj.transform.childCount == 0)
        {
            return;
        }

        for (int i = 0; i < obj.transform.childCount; i++)
        {
            GameObject tmp = obj.transform.GetChild(i).gameObject;
            tmp.layer = layer;
            SetLayer(tmp, layer);
        }
    }

    /// <summary>
    /// Writes the Standard shader's blend properties and keywords for the chosen mode; an enum
    /// value outside the four cases leaves the material unchanged.
    /// </summary>
    public static void SetMaterialRenderingMode(Material material, RenderingMode renderingMode)
    {
        switch (renderingMode)
        {
            case RenderingMode.Opaque:
                material.SetFloat("_Mode", 0);
                material.SetInt("_SrcBlend", (int) UnityEngine.Rendering.BlendMode.One);
                material.SetInt("_DstBlend", (int) UnityEngine.Rendering.BlendMode.Zero);
                material.SetInt("_ZWrite", 1);
                material.DisableKeyword("_ALPHATEST_ON");
                material.DisableKeyword("_ALPHABLEND_ON");
                material.DisableKeyword("_ALPHAPREMULTIPLY_ON");
                // -1 falls back to the shader's own queue; Cutout below uses the alpha-test queue
                // 2450.
                material.renderQueue = -1;
                break;
            case RenderingMode.Cutout:
                material.SetFloat("_Mode", 1);
                material.SetInt("_SrcBlend", (int) UnityEngine.Rendering.BlendMode.One);
                material.SetInt("_DstBlend", (int) UnityEngine.Rendering.BlendMode.Zero);
                material.SetInt("_ZWrite", 1);
                material.EnableKeyword("_ALPHATEST_ON");
                material.DisableKeyword("_ALPHABLEND_ON");
                material.DisableKeyword("_ALPHAPREMULTIPLY_ON");
                material.renderQueue = 2450;
                break;
            case RenderingMode.Fade:
                material.SetFloat("_Mode", 2);
                // Fade scales colour and lighting by alpha, while Transparent below uses
                // premultiplied blending (One, OneMinusSrcAlpha); both stop depth writes and
                // render in queue 3000.
                material.SetInt("_SrcBlend", (int) UnityEngine.Rendering.BlendMode.SrcAlpha);
                material.SetInt("_DstBlend", (int) UnityEngine.Rendering.BlendMode.OneMinusSrcAlpha);
                material.SetInt("_ZWrite", 0);
                material.DisableKeyword("_ALPHATEST_ON");
                material.EnableKeyword("_ALPHABLEND_ON");
                material.DisableKeyword("_ALPHAPREMULTIPLY_ON");
                material.renderQueue = 3000;
                break;
            case RenderingMode.Transparent:
                material.SetFloat("_Mode", 3);
                material.SetInt("_SrcBlend", (int) UnityEngine.Rendering.BlendMode.One);
                material.SetInt("_DstBlend", (int) UnityEngine.Rendering.BlendMode.OneMinusSrcAlpha);
                material.SetInt("_ZWrite", 0);
                material.DisableKeyword("_ALPHATEST_ON");
                material.DisableKeyword("_ALPHABLEND_ON");
                material.EnableKeyword("_ALPHAPREMULTIPLY_ON");
                material.renderQueue = 3000;
                break;
        }
    }
    
    public static Transform CreateModelParent()
    {
        // Lazily creates the shared "Model" root, and recreates it if the stored object was
        // destroyed.
        if (!DownAssetController.Model)
        {
            DownAssetController.Model = new GameObject("Model");
        }
        return DownAssetController.Model.transform;
    }

    /// <summary>
    /// 鼠标射线交防校验
    /// </summary>
    public static void RayCheck()
    {
        // Runs each frame via updateEvt: the cursor is reset, then set to no style over UI, or to
        // CoordinateTrans's current style elsewhere.
        MouseController.DefaultMouseCursor();

        if (EventSystem.current.IsPointerOverGameObject())
        {
            MouseController.SetMouseCursor(null, EnumList.MouseStyle.None);
            return;
        }

        MouseController.SetMouseCursor(CoordinateTrans.mouseStyle, CoordinateTrans.style);        
    }

    /// <summary>
    /// 鼠标是否点击在固定面板上
    /// </summary>
    /// <returns></returns>
    public static bool CheckGuiRaycastObjects()
    {
        // Without a pointer id this checks the mouse pointer; MouseMoved and UnSelectCheck use it
        // to ignore input over UI.
        return EventSystem.current.IsPointerOverGameObject();
    }

    public static string GetGUID()
    {
        return Guid.NewGuid().ToString("N");
    }

    /// <summary>
    /// 上传时时渲染图片
    /// </summary>
    /// <returns></returns>
    public static IEnumerator UpRenderTextureToIXVOVIK(string m_type,string m_order_id,Texture2D tex,string listIndex= "-1",Point index=null)
    {
        byte[] imagebytes = ImageConversion.EncodeToJPG(tex);
        string texBase64 = Convert.ToBase64String(imagebytes);

        WWWForm form = new WWWForm();
        form.AddField("order_id", m_order_id);
        form.AddField("name", HouseMng.GetRoomName(index));
        Debug.Log(HouseMng.GetRoomName(index));
        form.AddField("type", m_type);
        form.AddField("image", texBase64);
        form.AddField("room_type_id", "未命名");

        // The URL carries LoginSucces.OrderID, while the form field carries m_order_id.
        WWW www = new WWW(IUrl.renderImage + LoginSucces.OrderID, form);
        yield return www;

        // On a network error nothing is shown. On any reply, the data text is shown as a tip
        // whatever the code, and only code "200" marks listIndex done with the returned id.
        if (www.isDone && www.error == null)
        {
            JsonData jd=JsonMapper.ToObject(www.text);
            if (jd["code"].ToString()== "200")
            {
                RenderTexList.Done(listIndex, jd["id"].ToString());
            }
            CommonUtils.SetTips(true, jd["data"].ToString());
        }
        www.Dispose();
    }

    /// <summary>
    /// 判断目标方向位于前方向的哪一侧，返回 1 或 -1
    /// </summary>
    /// <param name="fwd"></param>
    /// <param name="targetDir"></param>
    /// <returns></returns>
    public static float AngleDir(Vector3 fwd, Vector3 targetDir, Vector3 up)
    {
        // The sign of (targetDir × fwd)·up gives the side: with fwd (0,0,1), up (0,1,0) and
        // targetDir (1,0,0), the cross is (0,-1,0) and the dot is -1; a target to the left gives
        // 1.
        Vector3 perp = Vector3.Cross(targetDir, fwd);
        float dir = Vector3.Dot(perp, up);
        if (dir > 0)
        {
            return 1;
        }
        else if (dir < 0)
        {
            return -1;
        }
        else
        {
            // Parallel or opposite directions give a zero dot and fall here, so the result is
            // never 0.
            return 1;
        }
    }

    /// <summary>
    /// 房型库图集适配
    /// </summary>
    /// <param name="gridContentLayout"></param>
    /// <param name="i"></param>
    public static void SetGridContentLayoutValue(GameObject gridContentLayout,int i,int id)
    {
        // i is the item count the rect is resized to hold; id 0 first zeroes sizeDelta.
        GridLayoutGroup group = gridContentLayout.GetComponent<GridLayoutGroup>();
        RectTransform rect = gridContentLayout.GetComponent<RectTransform>();
        if (id==0)
        {
            rect.sizeDelta = Vector2.zero;
        }

        int left = group.padding.left;
        int right = group.padding.right;
        int top = group.padding.top;
        int bottom = group.padding.bottom;
        int columnCount = group.constraintCount;
        Vector2 cellSize = group.cellSize;
        Vector2 spacing = group.spacing;
        GridLayoutGroup.Axis axis = group.startAxis;

        switch (group.constraint)
        {
            // Rows are i/columnCount rounded up. With 3 columns, 100×120 cells, spacing 10 and top
            // and left padding of 5, i=6 gives height 5+2×120+2×10 = 265, and i=7 adds one more
            // cell row for 385. Width is 3×100+10+5 = 315 in both cases, and i=0 leaves the height
            // at top.
            case GridLayoutGroup.Constraint.FixedColumnCount:// 返回第几列，向上取整     
                if (i % columnCount==0)
                {
                    //刚好满
                    float y = top + (i / columnCount) * cellSize.y + (i / columnCount) * spacing.y;
                    rect.sizeDelta = new Vector2(cellSize.x * columnCount + spacing.x + left, y);
                    CommonUtils.SetLog("这里执行了两次????" + cellSize.x * columnCount + "==" + y);
                }
                else
                {
                    //刚大于    最终的尺寸是间距*间隔数量 ，当前  i 对应于 第  i/columnCount+1 行  

                    float y1 = top + (i / columnCount) * cellSize.y + (i / columnCount) * spacing.y + cellSize.y;
                    rect.sizeDelta = new Vector2(cellSize.x * columnCount + spacing.x + left, y1);
                    CommonUtils.SetLog("这里执行了san次????" + cellSize.x * columnCount + "==" + y1);
                }               
                break;
            // Mirrors the column case with constraintCount taken as the row count, so the width
            // grows with i and the height stays fixed.
            case GridLayoutGroup.Constraint.FixedRowCount: // 返回几行，向上取整
                // 这里是已经知道行 需要 计算宽度
                if (i % columnCount == 0)
                {
                    //刚好满
                    float x = left + (i / columnCount) * cellSize.x + (i / columnCount) * spacing.x;
                    rect.sizeDelta = new Vector2(x, cellSize.y * columnCount + spacing.y + top);
                }
                else
                {
                    //刚大于    最终的尺寸是间距*间隔数量 ，当前  i 对应于 第  i/columnCount+1 列                  
                    float x = left + (i / columnCount) * cellSize.x + (i / columnCount) * spacing.x + cellSize.x;
                    rect.sizeDelta = new Vector2(x, cellSize.y * columnCount + spacing.y + top);
                }
                break;
        }

        CommonUtils.SetLog("最终高度======" + rect.rect.size);
    }
    
    public static Texture2D CaptureCamera(Camera camera, Rect rect)
    {
        // The render texture spans from the origin to the rect's far corner so the rect lies
        // wholly inside it: a rect of (100,50,400,300) needs 500×350, while the returned texture
        // is 400×300.
        RenderTexture mTargetText= new RenderTexture((int)(rect.x + rect.width),(int)(rect.y + rect.height),0);
        // 设置相机的渲染目标
        camera.targetTexture = mTargetText;

        //开始渲染
        camera.Render();

        // 激活这个 rendertexture 并将其读取到纹理中
        RenderTexture.active = mTargetText;

        // 创建一个和我们需要裁剪相应大小的纹理
        Texture2D mTexture = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.RGBA32, true)
        {
            filterMode = FilterMode.Bilinear,
            wrapMode = TextureWrapMode.Repeat,
            anisoLevel = 1,
        };       
        // 读取像素
        mTexture.ReadPixels(rect, 0, 0);      
        //应用
        mTexture.Apply();

        // 重置相关参数，以使用camera继续在屏幕上显示
        camera.targetTexture = null;
        // Clearing both targets restores normal on-screen rendering; the returned texture belongs
        // to the caller.
        RenderTexture.active = null;

        // 销毁临时渲染纹理
        UnityEngine.Object.Destroy(mTargetText);

        return mTexture;
    }

    public static void EventSelf(GameObject obj,EventTriggerType type,Action<BaseEventData> _action)
    {
        UnityEngine.Events.UnityAction<BaseEventData> tmpAction = new UnityEngine.Events.UnityAction<BaseEventData>(_action);
        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.eventID = type;
        entry.callback.AddListener(tmpAction);

        // Each call adds a new EventTrigger component holding one entry, so repeated calls on one
        // object stack components.
        EventTrigger trigger = obj.AddComponent<EventTrigger>();
        trigger.triggers.Add(entry);
    }

    //将坐标位置转换给UGUI的坐标   将坐标插值到UGUI上
    public static Vector3 TurnToUGUI(Vector3 p)
    {
        // Maps screen pixels to coordinates centred on the canvas middle and scaled to
        // m_CanvasSizeDelta: with a 1920×1080 canvas and a 960×540 screen, (960, 270) becomes
        // (960, 0). z is dropped.
        return new Vector3(
            ReceiveMessage.m_CanvasSizeDelta.x * (p.x / Screen.width - 0.5f),
            ReceiveMessage.m_CanvasSizeDelta.y * (p.y / Screen.height - 0.5f),
            0
        );
    }

    private static GameObject CommObj { get; set; }

    /// <summary>
    /// 设置目标
    /// </summary>
    /// <param name="id">0设置目标 ，1 获取目标 ，2清除 目标</param>
    /// <param name="obj"></param>
    /// <returns></returns>
    public static GameObject SetTarget(int id,GameObject obj=null)
    {
        // Only id 1 returns the stored object; 0 stores obj, 2 clears the slot, any other id does
        // nothing, and all of these return null.
        switch (id)
        {
            case 0: //设置
                CommObj = obj;
                return null;
            case 1: //获取
                return CommObj;
            case 2: //清除
                CommObj = null;
                return null;
        }
        return null;
    }

    public static void FindChild(Transform parent,HashSet<string> names,ref List<Transform> trans)
    {
        // Depth-first collection of transforms whose names are in names, parent itself included.
        if (names.Contains(parent.name))
        {
            trans.Add(parent);
        }
        
        // The search stops once trans holds as many entries as names. Entries already in trans, or
        // several transforms sharing one name, count toward that total, so the search can end
        // before every name is matched.
        if (trans.Count == names.Count)
        {
            return;
        }

        if (parent.childCount == 0)
        {
            return;
        }

        for (int i = 0; i < parent.childCount; i++)
        {
            FindChild(parent.GetChild(i), names , ref trans);
        }
    }

    /// <summary>
    /// 所有户型都已绘制出
    /// </summary>
    /// <returns></returns>
    public static bool AliveHouse()
    {
        // True once DrawHouseUnit.unique.allPoints is empty.
        return DrawHouseUnit.unique.allPoints.Count == 0;
    }

    /// <summary>
    /// 创建或者打开
    /// </summary>
    /// <param name="path"></param>
    /// <param name="name"></param>
    /// <param name="info"></param>
    public static void CreateOrOPenFile(string path,string name,string info)
    {
        StreamWriter sw;
        FileInfo t = new FileInfo(path + "//" + name);
        if (!t.Exists)
        {
            sw = t.CreateText();
        }
        else
        {
            sw = t.AppendText();
        }
        // Each entry is a blank line, a dashed rule, the local timestamp, another rule and info,
        // appended after any existing text.
        sw.WriteLine(String.Empty);
        sw.WriteLine("-----------------------");
        sw.WriteLine(DateTime.Now);
        sw.WriteLine("-----------------------");
        sw.WriteLine(info);
        sw.Close();
    }
}
