using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 比例尺端点: dragging an end of the tracing image's ruler in the plan moves it while the other end stays; the
/// ruler turns and stretches to lie between them, its "scale" child as long as they are apart.
/// </summary>
public class RulerDragPoint : MonoBehaviour
{
    public Transform other;

    private Vector3 offset;

    private void OnMouseDown()
    {
        offset = Camera.main.ScreenToWorldPoint(Input.mousePosition) - transform.position;
    }

    private void OnMouseDrag()
    {
        if (EventSystem.current.IsPointerOverGameObject() || EnumList.mType != EnumList.ViewType.TwoD)
            return;
        CameraCtr.freezeCam = true;
        Vector3 stay = other.position;
        Vector3 end = Camera.main.ScreenToWorldPoint(Input.mousePosition) - offset;
        end.y = stay.y;
        float side = Mathf.Sign(transform.localPosition.x);
        float length = Vector3.Distance(end, stay);
        Transform ruler = transform.parent;
        ruler.position = (end + stay) / 2;
        ruler.right = (end - stay) * side;
        Transform bar = ruler.Find("scale");
        bar.localScale = new Vector3(length, bar.localScale.y, bar.localScale.z);
        transform.localPosition = new Vector3(side * length / 2, 0, 0);
        other.localPosition = new Vector3(-side * length / 2, 0, 0);
    }
}
