using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 商品目录: category buttons fill the goods grid; the goods picked come from the category's area, and the
/// recommended strip is filled when the catalogue opens; Prev and Next page through the category's goods.
/// </summary>
public class UICatalogue : MonoBehaviour
{
    private string category;

    private void Start()
    {
        MessageInterface<MessageDef.IsBrand>.msgHandler += OnCategory;
        RecommendGoods.instance.Recommend(transform.Find("Recommend"));
        transform.Find("Prev").GetComponent<Button>().onClick.AddListener(() => Page(-1));
        transform.Find("Next").GetComponent<Button>().onClick.AddListener(() => Page(1));
    }

    private void OnDestroy()
    {
        MessageInterface<MessageDef.IsBrand>.msgHandler -= OnCategory;
    }

    private void OnCategory(MessageDef.IsBrand arg)
    {
        category = arg.arg_id;
        EnumList.m_commType = transform.Find("Categories/" + arg.arg_id).GetComponent<EnterAndExitFontColor>().m_type;
    }

    /// <summary>The category's page before or after the one shown, within the service's page count.</summary>
    private void Page(int step)
    {
        int page = UICommSliderPanel.pageIndex + step;
        if (page < 1 || page > UICommSliderPanel.totalPage)
            return;
        UICommSliderPanel.pageIndex = page;
        StartCoroutine(FunctionInterFace.RefreshSpeciesList(category, null, EnumList.OnGoodsClass.none, string.Empty));
    }
}
