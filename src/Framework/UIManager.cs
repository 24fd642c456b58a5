/*
 * Opens and closes the program's windows. CommInter is the entry point, and UIManager keeps one
 * instance per PanelName. On first use it loads the panel's view from Resources and parents it to
 * the canvas; later opens reuse that instance. On each open, the panel's UIPanel script receives
 * the data passed in. UIEventTriggerListener turns pointer events into delegates, and the *Data
 * classes bundle the values handed to particular panels.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 面板名: each names its view, Resources/UI/&lt;name&gt;.
/// </summary>
public enum PanelName
{
    /// <summary>
    /// The member's name is used verbatim as the resource path and as the instance's GameObject
    /// name, so renaming one needs its view renamed with it.
    /// </summary>
    UIEditorWall,
    UIProduct,
    UIRoomPanel,
    UIMenu,
    UIWaitFor,
    UILMTBtnPanel,
    UICommEditor,
    UILineSection,
    UIRegionalSetting,
    UIProperty,
    UICommonTips,
    UICommTips
}

/// <summary>
/// Base of the panel scripts: the window manager hands each its data when it opens.
/// </summary>
public class UIPanel : MonoBehaviour
{
    /// <summary>
    /// Runs on every Open, including reopening a hidden or visible panel, so it must cope with
    /// repeated calls; data may be null, as OnOpenTopPanel always passes.
    /// </summary>
    public virtual void OnOpen(object data)
    {
    }
}

/// <summary>
/// 界面管理: opens a panel from its view under the canvas (top panels above the others) and closes it.
/// </summary>
public class UIManager
{
    public enum UITrasType
    {
        /// <summary>
        /// DefUI leaves the sibling order as it is; TopUI moves the panel last among its siblings,
        /// which Unity UI draws on top.
        /// </summary>
        DefUI,
        TopUI
    }

    /// <summary>
    /// An entry whose object was destroyed outside Close fails Unity's null check below and is
    /// rebuilt on the next Open.
    /// </summary>
    private static readonly Dictionary<PanelName, GameObject> panels = new Dictionary<PanelName, GameObject>();

    public static GameObject Open(PanelName name, object data, UITrasType type)
    {
        GameObject panel;
        if (!panels.TryGetValue(name, out panel) || !panel)
        {
            var view = Resources.Load<GameObject>("UI/" + name);
            if (view == null)
            {
                Debug.LogError("no view UI/" + name);
                // Nothing is cached for a missing view, so each later Open tries the load again.
                return null;
            }
            panel = UnityEngine.Object.Instantiate(view, CommonUtils.SetCanvas());
            panel.name = name.ToString();
            // A reused panel keeps whatever state it had when it was hidden.
            panels[name] = panel;
        }
        if (type == UITrasType.TopUI)
            panel.transform.SetAsLastSibling();
        // Activation comes before OnOpen, so the panel script runs with its GameObject already
        // active.
        panel.SetActive(true);
        var script = panel.GetComponent<UIPanel>();
        if (script != null)
            script.OnOpen(data);
        return panel;
    }

    public static void Close(PanelName name, bool destroy)
    {
        GameObject panel;
        if (!panels.TryGetValue(name, out panel) || !panel)
            return;
        if (destroy)
        {
            UnityEngine.Object.Destroy(panel);
            // Dropping the entry makes the next Open instantiate a fresh copy from the view.
            panels.Remove(name);
        }
        else
            panel.SetActive(false);
    }
}

/// <summary>
/// 通用接口: opening and closing windows.
/// </summary>
public static class CommInter
{
    public static void OnOpenWindow(PanelName name, object data = null, bool flag = true, Action callback = null, UIManager.UITrasType type = UIManager.UITrasType.DefUI)
    {
        UIManager.Open(name, data, type);
        // The callback runs as soon as Open returns, even when the view was missing and nothing
        // opened.
        callback?.Invoke();
    }

    /// <summary>
    /// By default the panel is destroyed; passing false only hides it, so its state survives until
    /// the next open.
    /// </summary>
    public static void OnCloseWindow(PanelName name, bool destroy = true)
    {
        UIManager.Close(name, destroy);
    }

    public static void OnOpenTopPanel(PanelName name, UIManager.UITrasType type)
    {
        UIManager.Open(name, null, type);
    }
}

/// <summary>
/// Pointer events of a UI object as delegates; Get adds the listener once.
/// </summary>
public class UIEventTriggerListener : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
{
    public delegate void VoidDelegate(GameObject go);

    public VoidDelegate onClick;
    public VoidDelegate onDown;
    public VoidDelegate onUp;
    public VoidDelegate onEnter;
    public VoidDelegate onExit;

    /// <summary>
    /// Repeated Get calls on one object share one listener and its delegates, so assigning a
    /// delegate with = replaces any earlier handler instead of adding to it.
    /// </summary>
    public static UIEventTriggerListener Get(GameObject go)
    {
        var listener = go.GetComponent<UIEventTriggerListener>();
        return listener != null ? listener : go.AddComponent<UIEventTriggerListener>();
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // An unset delegate makes the event do nothing.
        onClick?.Invoke(gameObject);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        onDown?.Invoke(gameObject);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        onUp?.Invoke(gameObject);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        onEnter?.Invoke(gameObject);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        onExit?.Invoke(gameObject);
    }
}

public class UIBtnHover : MonoBehaviour
{
}

public class UICommSliderPanel : UIPanel
{
    /// <summary>
    /// Static, so every slider panel shares the page position and keeps it across opens; numbering
    /// starts at 1.
    /// </summary>
    public static int pageIndex = 1;
    public static int totalPage = 1;
}

public class UIProductData
{
    public string title;
    public MessageDef.OnYZAttribute attribute;

    public UIProductData(string title, MessageDef.OnYZAttribute attribute)
    {
        this.title = title;
        this.attribute = attribute;
    }
}

public class UIPropertyData
{
    public string id;
    public string name;
    public string sellerId;
    public Texture image;

    public UIPropertyData(string id, string name, string sellerId, Texture image)
    {
        this.id = id;
        this.name = name;
        this.sellerId = sellerId;
        this.image = image;
    }
}

public class UIMenuData
{
    public EnumList.TipsData info;
    public Action onRotate;
    public Action onDel;
    public Action onThird;
    public Vector3 position;

    public UIMenuData(EnumList.TipsData info, Action onRotate, Action onDel, Action onThird, Vector3 position)
    {
        this.info = info;
        this.onRotate = onRotate;
        this.onDel = onDel;
        this.onThird = onThird;
        this.position = position;
    }
}

public class UICommTipsData
{
    public Vector2 position;
    public string title;
    public string text;
    public Action onEdit;
    public Action onClear;
    public Action onHelp;

    public UICommTipsData(Vector2 position, string title, string text, Action onEdit, Action onClear, Action onHelp)
    {
        this.position = position;
        this.title = title;
        this.text = text;
        this.onEdit = onEdit;
        this.onClear = onClear;
        this.onHelp = onHelp;
    }
}

public class UICommEditorData
{
    public enum EditorType
    {
        tile
    }

    public EditorType type;
    public Vector2 position;
    public Action onSelect;
    public Action onMove;
    public Action onCopy;
    public Action onDelete;
    public Action onOther;

    public UICommEditorData(EditorType type, Vector2 position, Action onSelect, Action onMove, Action onCopy, Action onDelete, Action onOther)
    {
        this.type = type;
        this.position = position;
        this.onSelect = onSelect;
        this.onMove = onMove;
        this.onCopy = onCopy;
        this.onDelete = onDelete;
        this.onOther = onOther;
    }
}

public class UILineSectionData
{
    public YZInfo info;
    public CommIngType kind;
    public GameObject target;

    public UILineSectionData(YZInfo info, CommIngType kind, GameObject target)
    {
        this.info = info;
        this.kind = kind;
        this.target = target;
    }
}

public class UIRegionalSettingData
{
    public YZInfo info;

    public UIRegionalSettingData(YZInfo info)
    {
        this.info = info;
    }
}

public class UILMTBtnPanelData
{
    public Texture2D tex;

    public UILMTBtnPanelData(Texture2D tex)
    {
        this.tex = tex;
    }
}

public class UICommonTipData
{
    public delegate void OnFunc1Btn();

    public delegate void OnFunc2Btn();

    public string title;
    public string message;
    public string hint;
    public Alchemy.TipsType type;
    public Action onClose;
    public OnFunc1Btn func1;
    public OnFunc2Btn func2;
    public Action onOther;

    public UICommonTipData(string title, string message, string hint, Alchemy.TipsType type, Action onClose, OnFunc1Btn func1, OnFunc2Btn func2, Action onOther)
    {
        this.title = title;
        this.message = message;
        this.hint = hint;
        this.type = type;
        this.onClose = onClose;
        this.func1 = func1;
        this.func2 = func2;
        this.onOther = onOther;
    }
}

namespace Alchemy
{
    public enum TipsType
    {
        ok,
        saveAndQuit
    }
}
