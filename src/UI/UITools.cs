using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 工具栏: imports a tracing image from a file, and enters VR (a render session).
/// </summary>
public class UITools : MonoBehaviour
{
    public InputField path;
    public Button import;
    public Button vr;

    private void Start()
    {
        import.onClick.AddListener(() =>
        {
            var tex = new Texture2D(2, 2);
            tex.LoadImage(File.ReadAllBytes(path.text));
            LinMoTuMgr.CreatePlane(tex);
        });
        vr.onClick.AddListener(() =>
        {
            EnumList.payProject = EnumList.PayProjec.MVR;
            new GameObject("rendCtrl").AddComponent<RenderCtrl>();
            VRCameraMgr.OpenVrSet();
        });
    }
}
