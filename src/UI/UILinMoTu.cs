using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 临摹图标尺: shows the ruler when asked; the real length of the ruler sets the tracing image's scale; the image can be deleted.
/// </summary>
public class UILinMoTu : MonoBehaviour
{
    public InputField length;
    public Button delete;

    private void Start()
    {
        MessageInterface<MessageDef.OnRulerScale>.msgHandler += arg => LinMoTuMgr.ScaleSetActive(arg.m_ison);
        length.onEndEdit.AddListener(text => LinMoTuMgr.SetScale(int.Parse(text)));
        delete.onClick.AddListener(() =>
        {
            LinMoTuMgr.DelCopyCAD();
            LinMoTuMgr.SetFloorTransparent(false);
            gameObject.SetActive(false);
        });
    }
}
