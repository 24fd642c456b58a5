/*
 * Keeps the scene's cursor and pending-placement state in static fields of CoordinateTrans. The
 * constructor sets the canvas rect and UI camera there and loads three cursor textures once.
 * SetMouseCursor shows a cursor and records it with its style. DefaultMouseCursor, MouseCtr and
 * FinishOperate all reset the same four fields (cursor texture, json, position, style), so
 * afterwards no operation is pending.
 */
using UnityEngine;

public class MouseController
{

    // Use this for initialization
    public MouseController()
    {
        CoordinateTrans.rect = CommonUtils.SetCanvas().GetComponent<RectTransform>();
        CoordinateTrans.uiCamera = CommonUtils.GetUICamera();
        Texture2D waitTex = Resources.Load<Texture2D>(CommonUtils.SetPicName("m_wait", CommonUtils.ImageType.DefaultIcon));
        Texture2D drawTex = Resources.Load<Texture2D>(CommonUtils.SetPicName("m_draw", CommonUtils.ImageType.DefaultIcon));
        Texture2D dragTex = Resources.Load<Texture2D>(CommonUtils.SetPicName("m_drag", CommonUtils.ImageType.DefaultIcon));
        CommonUtils.SetLog("获取鼠标手势" + drawTex);
        Resources.UnloadUnusedAssets();
        // The textures go into fixed slots: index 0 is wait, 1 is draw and 2 is drag.
        CoordinateTrans.cursor[0] = waitTex;
        CoordinateTrans.cursor[1] = drawTex;
        CoordinateTrans.cursor[2] = dragTex;
    }
    /// <summary>
    /// 设置鼠标在场景时改变手势
    /// </summary>
    /// <param name="tex"></param>
    ///  <param name="style"></param>
    public static void SetMouseCursor(Texture2D tex, EnumList.MouseStyle style)
    {
        // A None style changes only the cursor on screen and leaves the recorded style and texture
        // as they were.
        if (style!= EnumList.MouseStyle.None)
        {
            CoordinateTrans.style = style;
            CoordinateTrans.mouseStyle = tex;
        }
        if (tex)
        {
            // The hotspot is the texture's top-left corner; a null texture goes back to the system
            // cursor.
            Cursor.SetCursor(tex, Vector2.zero, CursorMode.Auto);
        }
        else
        {
            Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
        }
    }
     
    /// <summary>
    /// 默认的鼠标手势
    /// </summary>
    public static void DefaultMouseCursor()
    {
        // This only acts on the frame the right button is released, so it has to be called every
        // frame to catch that release.
        if (Input.GetMouseButtonUp(1) && ! ShareFunction.CheckGuiRaycastObjects())
        {
            // A right-click release outside the UI clears the pending placement only out of the plan.
            if (EnumList.mType != EnumList.ViewType.TwoD)
            {
                CoordinateTrans.mouseStyle = null;
                CoordinateTrans.json = null;
                CoordinateTrans.position = Vector2.zero;
                CoordinateTrans.style = EnumList.MouseStyle.None;
            }
        }
    }
    /// <summary>
    /// 输入管理
    /// </summary>
    public static void MouseCtr()
    {
        CoordinateTrans.mouseStyle = null;
        CoordinateTrans.json = null;
        CoordinateTrans.position = Vector2.zero;
        CoordinateTrans.style = EnumList.MouseStyle.None;
    }
    public static void FinishOperate()
    {
        CoordinateTrans.mouseStyle = null;
        CoordinateTrans.json = null;
        CoordinateTrans.position = Vector2.zero;
        CoordinateTrans.style = EnumList.MouseStyle.None;
    }
}
