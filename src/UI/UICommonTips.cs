using UnityEngine.UI;

/// <summary>
/// 通用提示: a question with two choices (for saveAndQuit: quit without saving, save and quit) and close.
/// </summary>
public class UICommonTips : UIPanel
{
    public Text title, message, hint;
    public Button func1, func2, close;

    public override void OnOpen(object data)
    {
        var tips = (UICommonTipData)data;
        title.text = tips.title;
        message.text = tips.message;
        hint.text = tips.hint;
        func1.onClick.RemoveAllListeners();
        func1.onClick.AddListener(() => Choose(() => tips.func1?.Invoke()));
        func2.onClick.RemoveAllListeners();
        func2.onClick.AddListener(() => Choose(() => tips.func2?.Invoke()));
        close.onClick.RemoveAllListeners();
        close.onClick.AddListener(() => Choose(tips.onClose));
    }

    private void Choose(System.Action action)
    {
        CommInter.OnCloseWindow(PanelName.UICommonTips);
        action?.Invoke();
    }
}
