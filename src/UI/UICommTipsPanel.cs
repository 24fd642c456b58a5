using System;
using UnityEngine.UI;

/// <summary>
/// 表面提示: edit, clear or help for the surface clicked; a choice closes the panel.
/// </summary>
public class UICommTipsPanel : UIPanel
{
    public Button edit;
    public Button clear;
    public Button help;

    private UICommTipsData tips;

    private void Start()
    {
        edit.onClick.AddListener(() => Choose(tips.onEdit));
        clear.onClick.AddListener(() => Choose(tips.onClear));
        help.onClick.AddListener(() => Choose(tips.onHelp));
    }

    public override void OnOpen(object data)
    {
        tips = (UICommTipsData)data;
        transform.localPosition = tips.position;
    }

    private void Choose(Action action)
    {
        CommInter.OnCloseWindow(PanelName.UICommTips);
        action();
    }
}
