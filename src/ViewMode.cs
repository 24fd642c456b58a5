/*
 * Switches the editor among plan (TwoD), top (Top), 3D (ThreeD) and free (Free) views from a bar
 * of child buttons. Start wires every button, and a click requests a view through
 * Mess.OnViewState. The subscribed OnViewState_Mess then runs one _TurnTo method per view. Each of
 * those methods skips while the camera animates or when the view is already current. Otherwise it
 * records EnumList.mType, clears selections, highlights the matching button, and toggles the
 * camera layer, camera controllers and the 2D draft or 3D house objects. The 2D button's label
 * text remembers whether it re-requests plan or top.
 */
using FrameWork;
using UnityEngine;
using UnityEngine.UI;

public class ViewMode : MonoBehaviour {

    #region 枚举
    public enum UIrayctr {
        open, close
    }
    private string m_LastTogg;
    #endregion

    #region 委托
    /// <summary>
    /// Optional static hook, invoked each time the plan or top view is entered.
    /// </summary>
    public static System.Action DelDowning;
    #endregion

    /// <summary>
    /// The label under the "2D" child, which the plan and top switches overwrite.
    /// </summary>
    private static Text m_2dText;
    public static UIrayctr _UIrayctr;
    private static Button pmTog = null;

    private Button[] m_btn;
    public static UIBtnHover uIBtnHover;

    //==== 系统事件 ====
    private void Start() {
        #region 3D相关
        m_2dText = transform.Find("2D/Text").GetComponent<Text>();

        // GetComponentsInChildren without includeInactive returns only active Buttons, so m_btn
        // holds the buttons active at Start.
        var btnList = GetComponentsInChildren<Button>();
        // Subscribes the handler that performs the actual switch; OnDestroy removes it.
        MessageInterface<MessageDef.OnViewState>.msgHandler += OnViewState_Mess;
        int len = btnList.Length;
        m_btn = new Button[len];
        for (int i = 0; i < len; i++) {
            Button btn = btnList[i];
            m_btn[i] = btn;

            if (m_btn[i].name == "2D") {
                pmTog = btn;
                mUI2d(pmTog);
            }

            // 按钮绑定
            btn.onClick.AddListener(() => {

                // When SetHouseTips(true) returns false, the click changes neither the view nor
                // m_LastTogg.
                if (CommonUtils.SetHouseTips(true)) {
                    SetViewMode(btn);
                    m_LastTogg = btn.name;

                }
            });
        }

        // Relies on the loop having found a button named "2D", since pmTog is otherwise null here.
        m_LastTogg = pmTog.name;
        #endregion
    }

    #region 其它

    /// <summary>
    /// Each sub-button under "Pnl" rewrites the 2D button's label, requests its view and recolours
    /// the bar. SetViewMode later reads that label to choose plan or top.
    /// </summary>
    private void mUI2d(Button button) {
        Button pingMianBtn = button.transform.Find("Pnl/pingmian").GetComponent<Button>();
        Button dingMianBtn = button.transform.Find("Pnl/dingmian").GetComponent<Button>();
        pingMianBtn.onClick.AddListener(() => {
            button.transform.Find("Text").GetComponent<Text>().text = "平面";
            Mess.OnViewState(EnumList.ViewType.TwoD);
            UI_PingMian();

        });

        dingMianBtn.onClick.AddListener(() => {
            button.transform.Find("Text").GetComponent<Text>().text = "顶面";
            Mess.OnViewState(EnumList.ViewType.Top);
            UI_TopMian();
        });
    }

    /// <summary>
    /// While the camera animates this skips the recolour; otherwise it highlights "2D" and sets
    /// _UIrayctr to close. UI_TopMian is identical.
    /// </summary>
    private void UI_PingMian() {
        if (CameraCtr.InAnimation()) {
            return;
        }
        CommonUtils.m_textColor("2D", m_btn, CommonUtils.SetColorType.SetBlue_Black);
        _UIrayctr = UIrayctr.close;
    }

    private void UI_TopMian() {
        if (CameraCtr.InAnimation()) {
            return;
        }
        CommonUtils.m_textColor("2D", m_btn, CommonUtils.SetColorType.SetBlue_Black);
        _UIrayctr = UIrayctr.close;
    }



    #endregion
    //==== 工具函数 ====
    private void OnDestroy() {
        // msgHandler is static, so without removal it would keep calling into this destroyed
        // component.
        MessageInterface<MessageDef.OnViewState>.msgHandler -= OnViewState_Mess;
    }
    #region 切换视图相关
    /// <summary>
    /// 当前界面 - 二维
    /// </summary>
    private void _TurnTo2D_PingMian() {
        // A repeated request for the current view, or any request during a camera animation, has
        // no effect.
        if (CameraCtr.InAnimation() || EnumList.mType == EnumList.ViewType.TwoD)
            return;
        EnumList.mType = EnumList.ViewType.TwoD;
        UnSelecte();
        SetUIstate("2D");
        // The top view uses the same top-down placement and differs only in layer and visible
        // objects.
        CameraCtr.Top(DrawHouseUnit.unique.Center(10));
        CameraCtr.SetLayer(LyMgr.Mask_2D);

        // The grid and size-line hooks are installed only when empty, so existing handlers are
        // kept. The 3D and free views clear both hooks, and the top view leaves them as they are.
        if (Alchemy.UFrame.DrawGridEvt == null) {
            Alchemy.UFrame.DrawGridEvt = DrawHouseUnit.unique.DrawGrid;
        }
        if (Alchemy.UFrame.DrawSizeLineEvt == null) {
            Alchemy.UFrame.DrawSizeLineEvt = DrawHouseUnit.unique.DrawSizeLine;
        }

        if (m_2dText) {
            m_2dText.text = "平面";
        }

        if (DelDowning != null) {
            DelDowning.Invoke();
        }
        HouseMng.RoofVisible(true);
        HouseMng.SetRoomUIActive(true);

        // Plan view shows the 2D draft and hides the 3D house, and the top view does the reverse.
        HouseMng.GetDraft2D().gameObject.SetActive(true);
        HouseMng.GetHouse3D().gameObject.SetActive(false);

        DWMng.UI_Visible(true);

        // Both camera controllers are off in the 2D views. 3D enables Camera3D, and free view
        // enables CameraMY.
        Camera.main.GetComponent<Camera3D>().enabled = false;
        Camera.main.GetComponent<CameraMY>().enabled = false;
        JieGouRayline.ViewModeChange("2D");


        if (DelegateFunc.ActiveMgr != null) {
            DelegateFunc.ActiveMgr.Invoke();
        }
        MBaseEvent.Instane.mVisibleCtr(MEventType.EngineType.NONE, false);
    }

    /// <summary>
    /// 当前界面 - 二维
    /// </summary>
    private void _TurnTo2D_DingMian() {
        if (CameraCtr.InAnimation() || EnumList.mType == EnumList.ViewType.Top)
            return;
        EnumList.mType = EnumList.ViewType.Top;
        UnSelecte();
        SetUIstate("2D");
        CameraCtr.Top(DrawHouseUnit.unique.Center(10));
        CameraCtr.SetLayer(LyMgr.Mask_Top);
        if (m_2dText) {
            m_2dText.text = "顶面";
        }

        if (DelDowning != null) {
            DelDowning.Invoke();
        }
        DrawHouseUnit.SetActive(false);
        HouseMng.RoofVisible(false);
        HouseMng.SetRoomUIActive(false);
        HouseMng.GetHouse3D().gameObject.SetActive(true);
        HouseMng.GetDraft2D().gameObject.SetActive(false);
        DWMng.UI_Visible(false);

        Camera.main.GetComponent<Camera3D>().enabled = false;
        Camera.main.GetComponent<CameraMY>().enabled = false;

        if (DelegateFunc.ActiveMgr != null) {
            DelegateFunc.ActiveMgr.Invoke();
        }
    }

    private void _TurnTo3D() {
        if (CameraCtr.InAnimation() || EnumList.mType == EnumList.ViewType.ThreeD)
            return;
        EnumList.mType = EnumList.ViewType.ThreeD;
        UnSelecte();
        SetUIstate("3D");
        CameraCtr.SetLayer(LyMgr.Mask_3D);
        HouseMng.GetHouse3D().gameObject.SetActive(true);
        HouseMng.GetDraft2D().gameObject.SetActive(false);
        // Switches to perspective projection without repositioning, and camera control passes to
        // Camera3D.
        CameraCtr.SetOrthographic(false);
        Camera.main.GetComponent<Camera3D>().enabled = true;
        Camera.main.GetComponent<CameraMY>().enabled = false;
        DrawHouseUnit.SetActive(false);
        HouseMng.RoofVisible(true);
        HouseMng.SetRoomUIActive(false);

        Alchemy.UFrame.DrawGridEvt = null;
        Alchemy.UFrame.DrawSizeLineEvt = null;

        DWMng.UI_Visible(false);
        // 取消UIMenu面板
        CommInter.OnCloseWindow(PanelName.UIMenu, true);
    }

    private void _TurnToFreeView() {
        if (CameraCtr.InAnimation() || EnumList.mType == EnumList.ViewType.Free)
            return;
        EnumList.mType = EnumList.ViewType.Free;
        UnSelecte();
        SetUIstate("MY");
        // First-person perspective aimed at DrawHouseUnit.unique.Center(1.5f).
        CameraCtr.FPPerspective(DrawHouseUnit.unique.Center(1.5f));
        CameraCtr.SetLayer(LyMgr.Mask_My);
        // 取消UIMenu面板
        CommInter.OnCloseWindow(PanelName.UIMenu, true);
        DrawHouseUnit.SetActive(false);
        HouseMng.RoofVisible(true);
        HouseMng.SetRoomUIActive(false);

        Alchemy.UFrame.DrawGridEvt = null;
        Alchemy.UFrame.DrawSizeLineEvt = null;

        Camera.main.GetComponent<CameraMY>().enabled = true;
        Camera.main.GetComponent<Camera3D>().enabled = false;
        HouseMng.GetHouse3D().gameObject.SetActive(true);
        HouseMng.GetDraft2D().gameObject.SetActive(false);
        DWMng.UI_Visible(false);

    }
    #endregion

    /// <summary>
    /// Clears all selections before a view change. It invokes SystemEvt.mNull if assigned, then the
    /// unselect calls of DWinfo, ModelSelect, EdgeUnit and PlaneEditor.
    /// </summary>
    private void UnSelecte() {
        if (SystemEvt.mNull != null) {
            SystemEvt.mNull();
        }
        DWinfo.UnSelecteDW();
        ModelSelect.UnSelect();
        EdgeUnit.UnSelecteWall();
        PlaneEditor.UnSelecteEditPlane();

    }

    private void SetUIstate(string name) {
        CommonUtils.m_textColor(name, m_btn, CommonUtils.SetColorType.SetBlue_Black);
    }

    /// <summary>
    /// 按钮切换视图模式
    /// </summary>
    /// <param name="button"></param>
    private void SetViewMode(Button button) {
        // During a camera animation the click is ignored entirely, with no panel closing or
        // recolouring.
        if (CameraCtr.InAnimation()) {
            return;
        }
        _UIrayctr = UIrayctr.close;
        CommonUtils.SmallPanelState("UIEditorWall", false);
        CommonUtils.SmallPanelState("UIRoomPanel", false);
        // An unmatched button name triggers no request, and only the panel closing and this
        // recolouring take effect.
        CommonUtils.m_textColor(button.name, m_btn, CommonUtils.SetColorType.SetBlue_Black);
        switch (button.name) {
            case "3D":
                Mess.OnViewState(EnumList.ViewType.ThreeD);
                break;
            case "MY":
                Mess.OnViewState(EnumList.ViewType.Free);
                break;
            case "2D":
                var _text = button.transform.Find("Text").GetComponent<Text>();
                pmTog = button;
                // The label picks the sub-mode: after the dingmian sub-button sets it, clicking 2D
                // requests Top again. A label matching neither sends nothing.
                if (_text.text == "平面") {
                    Mess.OnViewState(EnumList.ViewType.TwoD);
                    UI_PingMian();
                } else if (_text.text == "顶面") {
                    Mess.OnViewState(EnumList.ViewType.Top);
                    UI_TopMian();
                }
                break;
        }
    }

    // ==== 消息 ====
    /// <summary>
    /// 接受视图切换
    /// </summary>
    /// <param name="arg"></param>
    private void OnViewState_Mess(MessageDef.OnViewState arg) {
        // Any ViewType other than these four is ignored.
        var view = arg.arg_viewTypee;

        if (view == EnumList.ViewType.TwoD) {
            _TurnTo2D_PingMian();
        } else if (view == EnumList.ViewType.Top) {
            _TurnTo2D_DingMian();
        } else if (view == EnumList.ViewType.ThreeD) {
            _TurnTo3D();
        } else if (view == EnumList.ViewType.Free) {
            _TurnToFreeView();
        }
    }
}
