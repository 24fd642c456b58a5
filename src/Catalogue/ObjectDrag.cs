using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 物体选择: a click on a placed model selects it.
/// </summary>
public class ObjectDrag : MonoBehaviour
{
    private void OnMouseUpAsButton()
    {
        if (EventSystem.current.IsPointerOverGameObject() || !CompareTag("model"))
            return;
        ModelSelect.SelcecOBJ(gameObject, gameObject.layer == LyMgr.L_Jiaju_roof ? ModelSelect.ModelType.roof : ModelSelect.ModelType.floor);
    }
}
