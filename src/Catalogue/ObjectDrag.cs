using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 物体选择与拖动: a click on a placed model selects it; a click on a structure in the plan selects it
/// (outline, handles, measuring lines, its panel), and Delete deletes the selected structure.
/// </summary>
public class ObjectDrag : MonoBehaviour
{
    static ObjectDrag()
    {
        QuickKeyCtr.DelMgr += Del;
    }

    private void OnMouseDown()
    {
        if (!CompareTag("JieGou") || EventSystem.current.IsPointerOverGameObject() || EnumList.mType != EnumList.ViewType.TwoD)
            return;
        MBaseEvent.Instane.mVisibleCtr(MEventType.EngineType.NONE);
        ModelSelect.lastEelecObj = gameObject;
        MergeDrag.CreateParentTran(ClickModeType.JieGou);
        MergeDrag.CreateEightPoints(ClickModeType.JieGou, gameObject);
        JieGouRayline.cancleUpdate = JieGouRayline.CancleUpdate.open;
        MBaseEvent.Instane.mVisibleCtr(MEventType.EngineType.JIEGOU, true);
        ModelAttribute_Struc.GetModelSize((AttrNameType)Enum.Parse(typeof(AttrNameType), "struct_" + name.TrimEnd("0123456789".ToCharArray())));
    }

    private void OnMouseUpAsButton()
    {
        if (EventSystem.current.IsPointerOverGameObject() || !CompareTag("model"))
            return;
        ModelSelect.SelcecOBJ(gameObject, gameObject.layer == LyMgr.L_Jiaju_roof ? ModelSelect.ModelType.roof : ModelSelect.ModelType.floor);
    }

    private static void Del()
    {
        // A hole is left to QuickKeyCtr.DelKey, which deletes it as its delete button does.
        if (ModelSelect.lastEelecObj && ModelSelect.lastEelecObj.CompareTag("JieGou") && !ModelSelect.lastEelecObj.GetComponent<JieGouHoleMgr>())
        {
            JieGouMgr.DelObj();
            ModelSelect.lastEelecObj = null;
        }
    }
}
