using UnityEngine.UI;

/// <summary>
/// 商品属性提示: a goods' name, seller and picture.
/// </summary>
public class UIProperty : UIPanel
{
    public Text goodsName;
    public Text seller;
    public RawImage image;

    public override void OnOpen(object data)
    {
        var property = (UIPropertyData)data;
        goodsName.text = property.name;
        seller.text = property.sellerId;
        image.texture = property.image;
    }
}
