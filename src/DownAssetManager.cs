/*
 * Handles one goods entry in a list. While the pointer is over the entry it shows the collection
 * and property buttons, and pressing the entry checks the view mode against the type code before
 * acting. After those checks it either replaces the selected model, creates an item through DWMng,
 * or starts DownAssetController.LoadGoodInfo. The goods id is taken from gameObject.name with
 * int.Parse. Setting m_ison to false skips the child lookups and the hover behaviour.
 */
using LitJson;
using script;
using script.common;
using script.loginRegister;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

public class DownAssetManager : MonoBehaviour, IPointerDownHandler, IPointerEnterHandler, IPointerExitHandler
{
    private Vector3 mDown = Vector3.zero;
    public string type;
    public JsonData jsonData;
    private GameObject shoucang;
    private GameObject shuxing;
    public CommIngType commingType;
    public bool m_ison = true;

    private void Start()
    {
        // With m_ison false, shoucang and shuxing stay null, which is why the hover handlers check
        // m_ison first.
        if (m_ison)
        {
            shoucang = transform.Find("shoucang").gameObject;
            shuxing = transform.Find("shuxing").gameObject;
            shoucang.GetComponent<Button>().onClick.AddListener(() =>
            {
                // The collection URL is built from the login token and this object's name, used as
                // the goods id.
                SystemEvt.StartCoroutineAction(CommonUtils.OnAddCollection(string.Format(IUrl.AddMyCollection, LoginSucces.tokens, gameObject.name)));
            });
            ShareFunction.EventSelf(shuxing, EventTriggerType.PointerEnter, OnPropertyPointerEnter);
            ShareFunction.EventSelf(shuxing, EventTriggerType.PointerExit, OnPropertyPointerExit);
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (m_ison)
        {
            shuxing.SetActive(true);
            shoucang.SetActive(true);
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (m_ison)
        {
            shuxing.SetActive(false);
            shoucang.SetActive(false);
        }
    }

    /// <summary>
    /// Property面板
    /// </summary>
    /// <param name="data"></param>
    public void OnPropertyPointerEnter(BaseEventData data)
    {
        // OnClose closes the panel only if this flag is still true when the fade ends, so other
        // code that clears it in the meantime keeps the panel open.
        Message_Deal.IsCloseDetails = true;
        CommInter.OnOpenWindow(PanelName.UIProperty, new UIPropertyData(transform.name, jsonData["name"].ToString(), jsonData["seller_id"].ToString(),
            transform.Find("frame").GetComponent<RawImage>().texture), true);
    }

    public void OnPropertyPointerExit(BaseEventData data)
    {
        // The 0.5-second fade to full opacity works as a delay before OnClose checks whether to
        // close the panel.
        gameObject.GetComponent<Image>().DOFade(1F, 0.5F).OnComplete(OnClose);
    }

    private void OnClose()
    {
        if (Message_Deal.IsCloseDetails)
        {
            CommInter.OnCloseWindow(PanelName.UIProperty);
        }
    }

    public void OnPointerDown(PointerEventData data)
    {
        // A pointerId of -1 is the left mouse button; other presses and touches skip the checks
        // but still activate the tool below.
        if (data.pointerId == -1 && Input.touchCount == 0)
        {
            if (EnumList.mType != EnumList.ViewType.Top)
            {
                // Outside Top view, codes "61" and "2" only switch to Top view, so the user must
                // press again to place the item.
                if (type == "61" || type == "2")
                {
                    CommonUtils.SetTips(true, "切换到顶面视图", false);
                    Mess.OnViewState(EnumList.ViewType.Top);
                    return;
                }
            }
            else
            {
                // In Top view only the listed codes go on; any other shows a tip and stops.
                if (!(type == "61" || type == "2" || type == "0" || type == "-1" || type == "30" || type == "71" || type == "72"))
                {
                    CommonUtils.SetTips(true, "顶面模式不能选取家具模型放置", false);
                    return;
                }
            }
            RunOnPointerDown();
        }
        GameTool.GameToolCtr.ActiveTool();
    }

    private void RunOnPointerDown()
    {
        MBaseEvent.Instane.mVisibleCtr(MEventType.EngineType.NONE, false);
        AddAssets();
    }

    private void AddAssets()
    {
        if (OverrideModelToolPlaneController.sType == OverrideModelToolPlaneController.ToolSelect.TiHuanModel)
        {
            if (CommData.m_seleObject != null)
            {
                Model.Repalce(CommData.m_seleObject, int.Parse(gameObject.name));
            }
        }
        else
        {
            // A press at the same mouse position as the last accepted press is ignored; a press at
            // (100, 200) loads, a second press at (100, 200) returns, and (101, 200) loads again.
            if (mDown != Vector3.zero && mDown == Input.mousePosition)
            {
                return;
            }
            if (OverrideModelToolPlaneController.sType == OverrideModelToolPlaneController.ToolSelect.None)
            {
                mDown = Input.mousePosition;
                // Codes 41–43 and 51–53 go to DWMng.CreateDW; all other codes load with this
                // transform, so GoodInfo can find the "frame" thumbnail.
                switch (type)
                {
                    case "41":
                    case "42":
                    case "43":
                    case "51":
                    case "52":
                    case "53":
                        DWMng.CreateDW(int.Parse(this.name), type);
                        break;
                    default:
                        DownAssetController.LoadGoodInfo(int.Parse(this.name), type, transform);
                        break;
                }
            }
        }
    }
}
