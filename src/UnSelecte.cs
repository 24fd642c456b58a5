/*
 * On a left click off UI, raises SystemEvt.mNull, then clears selections according to what a ray
 * from the mouse hits, ignoring the roof layer. In the 2D view the hit's tag decides which
 * selection survives; in the other views, any non-furniture hit clears the model selection.
 */
using Enums;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


/// <summary>
/// 取消选择
/// </summary>
public class UnSelecte
{
    private static RaycastHit hit;

    public static void UnSelectCheck()
    {
        if (ShareFunction.CheckGuiRaycastObjects())
        {
            return;
        }
        if (null != SystemEvt.mNull)
            SystemEvt.mNull();
        switch (EnumList.mType)
        {
            case EnumList.ViewType.TwoD:
                    // DH_UI keeps the DWinfo selection, WALL keeps the EdgeUnit wall selection and
                    // EditRegion_PL keeps the PlaneEditor selection; any other tag clears all
                    // three, and a miss clears none.
                    if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, float.MaxValue, ~(1 << LyMgr.L_RoofLayer)))
                    {
                        switch (hit.collider.tag)
                        {
                            case "DH_UI":
                                EdgeUnit.UnSelecteWall();
                                PlaneEditor.UnSelecteEditPlane();
                                break;
                            case "WALL":
                                DWinfo.UnSelecteDW();
                                PlaneEditor.UnSelecteEditPlane();
                                break;
                            case "EditRegion_PL":
                                DWinfo.UnSelecteDW();
                                EdgeUnit.UnSelecteWall();
                                break;
                            default:
                                PlaneEditor.UnSelecteEditPlane();
                                EdgeUnit.UnSelecteWall();
                                DWinfo.UnSelecteDW();
                                break;
                        }
                    }
                break;
            case EnumList.ViewType.Top:
            case EnumList.ViewType.ThreeD:
            case EnumList.ViewType.Free:
                if (Physics.Raycast(
                    Camera.main.ScreenPointToRay(Input.mousePosition),
                    out hit,
                    float.MaxValue,
                    ~(1 << LyMgr.L_RoofLayer)))
                {
                    // A furniture-layer hit returns early and keeps the current selection; a miss
                    // also changes nothing.
                    if (LyMgr.Contain(LyMgr.Mask_Furniture, hit.collider.gameObject.layer))
                    {
                        return;
                    }
                    ModelSelect.UnSelect();
                }
                break;
        }
    }
}
