using UnityEngine.UI;

/// <summary>
/// 线条截面: the section picture and name of the line placed or clicked.
/// </summary>
public class UILineSection : UIPanel
{
    public RawImage section;
    public Text lineName;

    public override void OnOpen(object data)
    {
        var line = (UILineSectionData)data;
        section.texture = line.info.profileTex;
        lineName.text = line.info.thisObj.name;
    }
}
