/*
 * Click on a category button: pageIndex resets to 1 and the object's name is used as the id. A
 * coroutine refreshes the species list, formatting the id into the model package list URL for the
 * combinatorial library or passing it directly otherwise, then dispatches IsBrand. Hovering
 * recolours the first child's Text. PointerEnterExit shows a child named like its own object on
 * hover and hides it on exit.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class EnterAndExitFontColor : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public CommIngType m_type;
    private PointerEnterExit pointerEnterExit;

    void Start()
    {
        GetComponent<Button>().onClick.AddListener(() =>
        {
            UICommSliderPanel.pageIndex = 1;
            string _id = transform.name;
            if (m_type == CommIngType.CombinatorialLibrary)
            {
                StartCoroutine(FunctionInterFace.RefreshSpeciesList(string.Format(script.common.IUrl.ModelPackageList, _id, string.Empty, string.Empty), 0));
            }
            else
            {
                StartCoroutine(FunctionInterFace.RefreshSpeciesList(_id, null, EnumList.OnGoodsClass.none, string.Empty));
            }
            MessageInterface<MessageDef.IsBrand>.Dispatch(new MessageDef.IsBrand() { arg_id = _id });

        });
    }
    public void OnPointerEnter(PointerEventData data)
    {
        transform.GetChild(0).GetComponent<Text>().color = new Color32(93, 148, 248, 255);
    }

    public void OnPointerExit(PointerEventData data)
    {
        transform.GetChild(0).GetComponent<Text>().color = new Color32(66, 66, 66, 255);
    }

}
public class PointerEnterExit : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    Transform _trans;
    // Use this for initialization
    void Start()
    {
        // Finds a direct child whose name equals this object's name; if none exists, hover does
        // nothing.
        _trans = transform.Find(transform.name);

    }

    public void OnPointerEnter(PointerEventData data)
    {
        if (_trans) _trans.gameObject.SetActive(true);
    }

    public void OnPointerExit(PointerEventData data)
    {
        if (_trans) _trans.gameObject.SetActive(false);
    }
    
}
