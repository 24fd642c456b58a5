using UnityEngine;

/// <summary>
/// 商品目录: category buttons fill the goods grid; the goods picked come from the category's area, and the
/// recommended strip is filled when the catalogue opens.
/// </summary>
public class UICatalogue : MonoBehaviour
{
    private void Start()
    {
        MessageInterface<MessageDef.IsBrand>.msgHandler += OnCategory;
        RecommendGoods.instance.Recommend(transform.Find("Recommend"));
    }

    private void OnDestroy()
    {
        MessageInterface<MessageDef.IsBrand>.msgHandler -= OnCategory;
    }

    private void OnCategory(MessageDef.IsBrand arg)
    {
        EnumList.m_commType = transform.Find("Categories/" + arg.arg_id).GetComponent<EnterAndExitFontColor>().m_type;
    }
}
