using UnityEngine.UI;

/// <summary>
/// 门窗菜单: the selected door or window's goods, with flip and delete.
/// </summary>
public class UIMenu : UIPanel
{
    public Text goodsName;
    public Button rotateBtn;
    public Button deleteBtn;

    public override void OnOpen(object data)
    {
        var menu = (UIMenuData)data;
        goodsName.text = menu.info.m_name;
        transform.localPosition = menu.position;
        rotateBtn.onClick.RemoveAllListeners();
        rotateBtn.onClick.AddListener(() => menu.onRotate());
        deleteBtn.onClick.RemoveAllListeners();
        deleteBtn.onClick.AddListener(() => menu.onDel());
    }
}
