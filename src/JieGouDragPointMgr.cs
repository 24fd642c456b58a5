/*
 * Drag handle of a structure. A press marks a point drag, each drag frame switches the attribute
 * panel to Scale and refreshes the size for the selected piece's type, and a release resets both.
 */
using UnityEngine;

public class JieGouDragPointMgr : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    public void OnMouseDown()
    {
        JieGouMgr.dragType = JieGouMgr.DragType.DRAG_POINT;
    }

    public void OnMouseDrag()
    {
        ModelAttribute_Struc.useFunc = ModelAttribute_Struc.UseFunc.Scale;
        // lastEelecObj must be set. Names without zhuzi, hengliang or ditai refresh nothing.
        if (ModelSelect.lastEelecObj.name.Contains("zhuzi"))
        {
            ModelAttribute_Struc.GetModelSize(AttrNameType.struct_zhuzi);
        }
        else if (ModelSelect.lastEelecObj.name.Contains("hengliang"))
        {
            ModelAttribute_Struc.GetModelSize(AttrNameType.struct_hengliang);
        }
        else if (ModelSelect.lastEelecObj.name.Contains("ditai"))
        {
            ModelAttribute_Struc.GetModelSize(AttrNameType.struct_ditai);
        }
    }

    public void OnMouseUp()
    {
        JieGouMgr.mState = 0;
        JieGouMgr.dragType = JieGouMgr.DragType.NONE;
        ModelAttribute_Struc.useFunc = ModelAttribute_Struc.UseFunc.Slider;
    }
}
