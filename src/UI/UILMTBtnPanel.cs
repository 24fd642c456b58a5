using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 临摹图方式: lays the tracing image by hand or automatically; the floors turn see-through over it.
/// </summary>
public class UILMTBtnPanel : UIPanel
{
    public Button manual;
    public Button auto;

    private Texture2D tex;

    private void Start()
    {
        manual.onClick.AddListener(() => Lay(false));
        auto.onClick.AddListener(() => Lay(true));
    }

    public override void OnOpen(object data)
    {
        tex = ((UILMTBtnPanelData)data).tex;
    }

    private void Lay(bool method)
    {
        LinMoTuMgr.Init(tex, method);
        LinMoTuMgr.SetFloorTransparent(true);
        CommInter.OnCloseWindow(PanelName.UILMTBtnPanel, true);
    }
}
