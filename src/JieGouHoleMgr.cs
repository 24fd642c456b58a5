using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 空洞管理
/// </summary>
public class JieGouHoleMgr : MonoBehaviour
{
    private void OnMouseDown()
    {
        // A press in the plan makes this hole the one dragged and the one the delete button removes.
        if (EventSystem.current.IsPointerOverGameObject() || EnumList.mType != EnumList.ViewType.TwoD)
        {
            return;
        }
        JieGouAddHole.ctrType = JieGouAddHole.CtrType.MOUSE_DRAG;
        JieGouAddHole.evt.CubeObj = gameObject;
        ModelSelect.lastEelecObj = gameObject;
    }

    private void OnMouseDrag()
    {
        // Ignores drags over UI or out of the plan.
        if (EventSystem.current.IsPointerOverGameObject() || EnumList.mType != EnumList.ViewType.TwoD)
        {
            return;
        }

        JieGouAddHole.OnDrag();
    }

    private void OnMouseUp()
    {
        JieGouAddHole.OnUp();
    }

    // Update is called once per frame
    void Update()
    {
        // Bounds follow this hole every frame, but only when idle; during a drag OnDrag updates
        // them.
        if (EnumList.mType == EnumList.ViewType.TwoD && JieGouAddHole.ctrType == JieGouAddHole.CtrType.MOUSE_UP)
        {
            DragRectMgr.GetTwoBoundPos(gameObject);
        }
    }
}
