using UnityEngine.UI;

/// <summary>
/// 等待面板: the progress of a restore while its parts load.
/// </summary>
public class UIWaitFor : UIPanel
{
    public Text progress;

    public override void OnOpen(object data)
    {
        UFrame.IsWaitForProgressEvt -= OnProgress;
        UFrame.IsWaitForProgressEvt += OnProgress;
    }

    private void OnProgress(float count, float toltal)
    {
        progress.text = (toltal == 0 ? 0 : (int)(count / toltal * 100)) + "%";
    }

    private void OnDestroy()
    {
        UFrame.IsWaitForProgressEvt -= OnProgress;
    }
}
