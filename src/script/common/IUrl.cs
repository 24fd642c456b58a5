/*
 * Builds each server request address once, when the class is first used, by adding an action query
 * to root. root takes its host from an environment variable when that is set, and from a fixed
 * host otherwise. It then adds the key and access code and ends with an ampersand, so each action
 * string joins straight on. Entries with {0}-style holes are filled with string.Format, in
 * argument order. Entries ending in an equals sign expect a value joined onto the end.
 */
namespace script.common
{
    /// <summary>
    /// Static initializers run in textual order, so root is set before any address that uses it. An
    /// address moved above root would be built from null, which joins as an empty string. The
    /// fields stay writable, but every address is joined once, so changing root later changes no
    /// address already built.
    /// </summary>
    public class IUrl
    {
        /// <summary>
        /// Read into root when the type initializes, so assigning this field afterwards changes no
        /// address.
        /// </summary>
        private static string keyID = "YOUR_KEY_ID";
        /// <summary>
        /// Sent as the accesskey query value in every address built from root.
        /// </summary>
        private static string accesskey = "YOUR_ACCESS_KEY";//安全校验码

        //服务器链接

        public static string root = (System.Environment.GetEnvironmentVariable("DESIGNHUB_ROOT") ?? "http://www.designhub.example") + "/index.php?keyid=" + keyID + "&accesskey=" + accesskey + "&";


        //注册接口
        public static string regin = root + "controller=sapi&action=register";
        //登录接口
        public static string login = root + "controller=sapi&action=login";
        //商品大分类接口
        public static string goodscategory = root + "controller=sapi&action=getGoodsCategory&category_id={0}";
        //获取商品列表(简单初始化界面)
        public static string GoodsByCate = root + "controller=sapi&action=getGoodsByCate&cid={0}&curpage={1}";
        //获取商品列表(简单初始化界面)
        public static string goods_by_cate = root + "controller=sapi&action=getGoodsByCate&cid=";
        //获取商品搜索列表(简单初始化界面)
        public static string serach = root + "controller=sapi&action=getGoodsByCate&search[name]=name&search[keywords]={0}&cid={1}";
        //获取商品品牌搜索列表(简单初始化界面)
        public static string Brand_Serach = root + "controller=sapi&action=getBrandListByGoodsCategoryId";

        //获取商品信息
        public static string goods_info = root + "controller=sapi&action=getGoodsInfo&goods_id=";
        //获取商品推荐列表(简单初始化界面)
        public static string RecommendGoods = root + "controller=sapi&action=getGoodsList&commend_id=4";
        //根据商品颜色获取商品列表
        public static string GoodsColor = root + "controller=sapi&action=getGoodsList&color={0}";
        //根据品牌获取最新商品列表
        public static string NewGoods = root + "controller=sapi&action=getGoodsList&bid={0}&color={1}&curpage={2}&commend_id=4";


        /******************************************材质******************************************************/
        //材质类表
        public static string yigui_material = root + "controller=sapis&action=materialList&curpage=";
        //材质类型
        public static string Material_Type = root + "controller=sapis&action=materialCategoryList";
        //根据材质类型请求材质
        public static string Material_Class = root + "controller=sapis&action=materialList&cid={0}&curpage={1}";
        /******************************************效果图*****************************************************/
        //通过分类ID和sid请求相关商品列表
        public static string GetRalationGoodsByCate = root + "controller=sapi&action=getRalationGoodsByCate&cid={0}&curpage={1}";
        /// <summary>
        /// Has no placeholders. orderFloor and SpellingBrick below share the same action string, so
        /// both reach the same endpoint.
        /// </summary>
        public static string orderDesign = root + "controller=sapis&action=orderDesign";
        //定制瓷砖列表
        public static string orderFloor = root + "controller=sapis&action=orderFloor";

        /************************************瓷砖品牌模块**************************************/
        //瓷砖品牌最新列表 参数(第几页，标签id)
        public static string brand_list_goods = root + "controller=sapi&action=brand_list&curpage={0}&cid={1}";
        //品牌搜索
        public static string Search_BrandListGoods = root + "controller=sapi&action=brand_list&curpage={0}&cid={1}&search[keywords]={2}&search[name]=name";
        //根据品牌ID获取瓷砖列表 参数（最新列表ID，品牌ID）
        public static string brandGoods = root + "controller=sapi&action=getGoodsList&bid=";
        //品牌类型
        public static string brandType = root + "controller=sapis&action=getBrandCategory";

        //渲染图合成：json
        public static string renderImage = root + "controller=sapi&action=insertOrderImage&order_id=";
        //获取效果图列表
        public static string orderImageList = root + "controller=sapi&action=orderImageList&order_id=";

        /**********************************************模板户型模块*************************/

        //模板户型json数据
        public static string saveHuxingJson = root + "controller=sapi&action=getOrderAll&token={0}&curpage={1}";
        //模板户型搜索
        public static string Search_saveHuxingJson = root + "controller=sapi&action=getOrderAll&token={0}&curpage={1}&search[keywords]={2}&search[name]=name";

        //模板户型通过ID请求获取JSON
        public static string backHuxingOrderDeatail = root + "controller=sapi&action=getOrderDetail&token=";
        /**************************************************装修订单**********************************/
        //客户服务
        public static string service = root + "controller=sapi&action=createOrder";

        /******************************************小区户模块*************************************/
        //获取小区数据
        public static string CommunityData = root + "controller=sapis&action=getVillageList&province={0}&city={1}&area={2}";
        //请求小区模板
        public static string community = root + "controller=sapis&action=getVillageList&key={0}&pagesize=6&curpage={1}";
        //获取户型模板
        public static string HouseCAD = root + "controller=sapis&action=getHouseTypePic&village_id={0}&layout={1}&acreage={2}";
        /****************************模板户型*********************************************/
        //模板户型
        public static string TempletHouse = root + "controller=sapi&action=getOrderSeller&token={0}&room_type_id={1}&room_style_id={2}";
        //模板户型搜索
        public static string Search_TempletHouse = root + "controller=sapi&action=getOrderSeller&token={0}&room_type_id={1}&room_style_id={2}&search[keywords]={3}&search[name]=name";
        //房间类型
        public static string RoomType = root + "controller=sapi&action=getRoomType";
        //装修风格
        public static string RoomStyle = root + "controller=sapi&action=getRoomStyle";


        //省市区
        public static string RegionName = root + "controller=sapi&action=getArea&token={0}&pid={1}";
        //拼图
        public static string SpellingBrick = root + "controller=sapis&action=orderFloor";

        #region 【我的收藏】
        //我的收藏
        public static string MyCollection = root + "controller=sapi&action=getFavoriteData&token={0}&curpage={1}";
        //加入我的收藏
        public static string AddMyCollection = root + "controller=sapis&action=inFavorite&token={0}&rid={1}";
        //删除我的收藏
        public static string CancelMyCollection = root + "controller=sapis&action=outFavorite&token={0}&rid={1}";
        #endregion

        #region 【模型包】
        //模型包类型列表
        public static string ModelPackageCategoryList = root + "controller=sapis&action=model_package_category_list";

        //模型包列表
        public static string ModelPackageList = root + "controller=sapis&action=model_package_list&cid={0}&curpage={1}";

        //模型包搜索列表
        public static string Search_ModelPackageList = root + "controller=sapis&action=model_package_list&cid={0}&curpage={1}&search[keywords]={2}&search[name]=name";

        //模型包详情信息
        public static string modelPackageDetail = root + "controller=sapis&action=model_package_detail&id={0}";
        #endregion


        //广告空间
        public static string AdvertisingSpace = root + "controller=sapis&action=getAdList";

        //企业首页
        public static string Section = root + "controller=sapi&action=getGoodsInfo&goods_id=";

        #region 【我的购买】
        //我的购买
        public static string pay = root + "controller=sapi&action=getSoftAll&token=";
        //我要投诉
        public static string MakeComplaints = root + "controller=sapi&action=createSuggestion";
        //新建模型贴图无宽高
        public static string MapPicUrl = root + "controller=sapis&action=materialDetail&id={0}";
        //设计软件更新升级URL
        public static string NewPCUrl = "https://download.designhub.example/version/design/pc.json";
        /// <summary>
        /// Fixed full addresses like the PC one above. The environment variable that sets root's
        /// host does not affect them.
        /// </summary>
        public static string NewMacUrl = "https://download.designhub.example/version/design/mac.json";

        //购买软件
        public static string BuyFunction = root + "controller=sapi&action=getSoftDetail&token={0}&oid={1}";


        #endregion


        #region 【阿里云服务器】
        /// <summary>
        /// Separate base for the site pages below; it carries neither the key pair nor the
        /// environment override. CommonProblem and ShortcutKey reuse HelpList as it is, so all
        /// three share one address. PanoramaImg fills {0} with an id and {1} with an order value
        /// through string.Format.
        /// </summary>
        public static string wwwRoot = "http://www.designhub.example/index.php?";

        //商品详细信息
        public static string commodityDetails = wwwRoot + "controller=site&action=products&id={0}";

        //【常见问题】
        public static string HelpList = wwwRoot + "controller=site&action=help_list";
        //【常见问题】
        public static string CommonProblem = HelpList;
        //版本更新日志
        public static string UpdateLog = wwwRoot + "controller=site&action=article&id=2";
        //社区讨论
        public static string CommunityDiscussion = wwwRoot + "controller=site&action=bbs";
        //【快捷键讲解】
        public static string ShortcutKey = HelpList;
        //【视频教学】
        public static string videoCourse = wwwRoot + "controller=site&action=video";
        //全景图
        public static string PanoramaImg = wwwRoot + "controller=site&action=panorama&id={0}&order={1}";
        #endregion
    }
}
