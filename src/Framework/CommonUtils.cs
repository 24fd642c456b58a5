using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 通用工具: the UI facade the scripts share (canvas, tips, small panels, buttons, cursors).
/// </summary>
public static class CommonUtils
{
    public enum ImageType
    {
        DefaultIcon
    }

    public enum SetColorType
    {
        SetBlue_Black
    }

    /// <summary>最近一次保存的户型图</summary>
    public static Texture2D CADtex;

    private static Transform canvas;
    private static int tipsVersion;

    /// <summary>The main UI canvas (UIRoot/Canvas).</summary>
    public static Transform SetCanvas()
    {
        if (!canvas)
            canvas = GameObject.Find("UIRoot/Canvas").transform;
        return canvas;
    }

    public static Camera GetUICamera()
    {
        return GameObject.Find("UIRoot/UI Camera").GetComponent<Camera>();
    }

    /// <summary>The Resources path of an icon.</summary>
    public static string SetPicName(string name, ImageType type)
    {
        return "Icon/" + name;
    }

    /// <summary>The container of the labels placed over the plan (room names, sizes).</summary>
    public static Transform IsImportObj()
    {
        return SetCanvas().Find("ImportObj");
    }

    public static void SetLog(string log)
    {
        Debug.Log(log);
    }

    public static void SetErrorLog(string log)
    {
        Debug.Log(log);
    }

    /// <summary>
    /// Shows (or hides) the tip bar; a tip that is not kept hides itself after two seconds.
    /// </summary>
    public static void SetTips(bool show, string text, bool keep = false)
    {
        var tips = SetCanvas().Find("Tips");
        tips.gameObject.SetActive(show);
        tips.GetComponentInChildren<Text>(true).text = show ? text : string.Empty;
        int version = ++tipsVersion;
        if (show)
            Debug.Log(text);
        if (show && !keep)
            SystemEvt.StartCoroutineAction(HideTips(version));
    }

    private static IEnumerator HideTips(int version)
    {
        yield return new WaitForSeconds(2f);
        if (version == tipsVersion)
            SetTips(false, string.Empty, false);
    }

    /// <summary>Shows or hides a small panel by its path under the canvas.</summary>
    public static void SmallPanelState(string path, bool active)
    {
        var panel = SetCanvas().Find(path);
        if (panel)
            panel.gameObject.SetActive(active);
    }

    /// <summary>
    /// Whether there is a house to show; without one, asking (tip) shows why the view can't change.
    /// </summary>
    public static bool SetHouseTips(bool tip)
    {
        if (DrawHouseUnit.unique.allEdges.Count > 0)
            return true;
        if (tip)
            SetTips(true, "请先绘制户型");
        return false;
    }

    /// <summary>Colours the text of the named button blue and the others black.</summary>
    public static void m_textColor(string name, Button[] buttons, SetColorType type)
    {
        foreach (var button in buttons)
        {
            var text = button.GetComponentInChildren<Text>(true);
            if (text)
                text.color = button.name == name ? new Color32(93, 148, 248, 255) : new Color32(66, 66, 66, 255);
        }
    }

    /// <summary>Shows or hides the floating finish-editing button; its click calls onClick.</summary>
    public static void SetEditorButton(bool show, Action onClick)
    {
        var button = SetCanvas().Find("EditorButton").GetComponent<Button>();
        button.onClick.RemoveAllListeners();
        if (onClick != null)
            button.onClick.AddListener(() => onClick());
        button.gameObject.SetActive(show);
    }

    /// <summary>A cursor-sized (32 x 32) copy of a goods picture.</summary>
    public static Texture2D ConvertPictures(Texture2D src)
    {
        const int size = 32;
        var cursor = new Texture2D(size, size, TextureFormat.RGBA32, false);
        if (src == null)
            return cursor;
        for (int y = 0; y < size; y++)
            for (int x = 0; x < size; x++)
                cursor.SetPixel(x, y, src.GetPixel(x * src.width / size, y * src.height / size));
        cursor.Apply();
        return cursor;
    }

    /// <summary>Clears the whole design.</summary>
    public static void CleanScene()
    {
        if (SystemEvt.CleanData != null)
            SystemEvt.CleanData();
    }

    /// <summary>Destroys the floating input boxes on the canvas.</summary>
    public static void OnInputAllDestroy()
    {
        foreach (var input in SetCanvas().GetComponentsInChildren<DrawInput>(true))
            UnityEngine.Object.Destroy(input.gameObject);
    }

    /// <summary>Closes the structure attribute panel.</summary>
    public static void CloseAttr(AttrNameType type)
    {
        SmallPanelState("ModelAttribute_Struc", false);
    }

    /// <summary>The download progress bar of a goods (its first child fills 0 to 1).</summary>
    public static GameObject LoadProgressbar(int id, string goodsId, string layer)
    {
        var bar = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Model/Progressbar"));
        bar.name = "Progressbar" + goodsId;
        bar.SetActive(false);
        return bar;
    }

    /// <summary>Adds a goods to the favourites and tells the answer.</summary>
    public static IEnumerator OnAddCollection(string url)
    {
        var www = new WWW(url);
        yield return www;
        if (www.error == null)
            SetTips(true, JsonMapper.ToObject(www.text)["data"].ToString());
    }

    private static GameObject productTool;

    /// <summary>The tool bar of the selected model.</summary>
    public static GameObject SetProductTool()
    {
        if (!productTool)
        {
            productTool = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("UI/UIProductTool"), SetCanvas());
            productTool.name = "UIProductTool";
        }
        return productTool;
    }

    /// <summary>Takes the plan's areas and room counts into the order and saves it; done runs once the order is saved.</summary>
    public static void UISave(string taonei, string build, string shi, string ting, string chu, string wei, Action done = null)
    {
        PlaneUIMgr.PlaneInfo.text_taonei = taonei;
        PlaneUIMgr.PlaneInfo.text_build = build;
        PlaneUIMgr.PlaneInfo.shi = shi;
        PlaneUIMgr.PlaneInfo.ting = ting;
        PlaneUIMgr.PlaneInfo.chu = chu;
        PlaneUIMgr.PlaneInfo.wei = wei;
        SystemEvt.StartCoroutineAction(Save(done));
    }

    private static IEnumerator Save(Action done)
    {
        yield return OrderMgr.SaveOrder();
        if (!OrderMgr.saveFailed)
            done?.Invoke();
    }
}
