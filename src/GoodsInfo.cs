/// <summary>
/// 摆放商品信息
/// </summary>
public class GoodsInfo
{
    public string good_name;
    public string goods_id;
    public string num;
    /// <summary>
    /// Position, Euler rotation and local scale per axis, held as text from float.ToString; Goods
    /// writes them under these same key names.
    /// </summary>
    public string px;
    public string py;
    public string pz;
    public string rx;
    public string ry;
    public string rz;
    public string sx;
    public string sy;
    public string sz;
    /// <summary>
    /// Written under the key "src" in the order text.
    /// </summary>
    public string url;
    public string Layer;
    public string currentFace;
    public string widths;
    public string heights;
    public string lengths;
    public string qiangID;
    public string type;
    public string floorTexIndex;
    public string floorTexTiledType;
}
