/*
 * Drives a house decoration mode: UI pick messages choose a material, tiling pattern or line item,
 * and later mouse clicks turn that choice into textured surfaces, tile objects, kicking lines,
 * decorating lines or crown lines. Pick handlers set shared static state (clickType, texType, Ids,
 * json, tmpTex) and start loaders on SystemEvt.texCorou that refill the textures list while
 * readyToClick is false; ClickOnObj reads that state on the next left press. Applied surfaces and
 * lines are recorded in MatData.yzInfo by GameObject name, which SetMat, the property handlers,
 * ClearBtn, Clear, SaveMatInfo and RestoreMat use. SetMat gets a pattern texture from
 * CreareTileTex by ProgramMapType, then rebuilds UVs.
 */
using Alchemy_AssetBundle_Interface;
using DBPro;
using LitJson;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Enums;
using static PanelName;
using static UICommEditorData;
using static UICommTipsData;
using static UIManager;

/// <summary>
/// Every member is static, so one selection and loading state exists for the whole scene and each
/// pick replaces the previous one. OnItemClick and OnTexItemClick stop the loaders running on
/// texCorou before starting their own, so only the newest pick's textures land in the shared list.
/// </summary>
public class HouseDeco
{
    /// <summary>
    /// Scratch image passed by ref to every FloorTiledMgr generator in CreareTileTex; being static,
    /// whatever a generator leaves in it is still there for the next pattern build on any object.
    /// </summary>
    private static Texture2D noBorderImage;
    /// <summary>
    /// Textures of the current pick. GetTextures and GetTexture replace the list object, and
    /// OnTexItemClick seeds it for plain materials; ClickOnObj and DecoratingLine copy it into each
    /// new YZInfo, so replacing this list later does not change a stored record. KickingLine
    /// placement and tile creation read element 0, so it must not be empty when they run.
    /// </summary>
    static List<Texture> textures = new List<Texture>();
    /// <summary>
    /// Texture of the last picked item. DownTexByUrl, OnItemClick, OnTexItemClick and OnOnlyTexture
    /// set it; ShowInfo, the crown-line branch and DecoratingLine copy it into YZInfo.profileTex
    /// for the line panels.
    /// </summary>
    static Texture tmpTex = null;
    /// <summary>
    /// String ids of the current pick, parsed to int by GetTextures and copied into
    /// YZInfo.texturIds, which SaveMatInfo writes as stitchingIDs. OnTexItemClick clears and
    /// refills this same list object while OnItemClick swaps in a new one; stored records hold
    /// copies, so neither touches them.
    /// </summary>
    static List<string> Ids = new List<string>();
    /// <summary>
    /// Pattern for the next ProgramTex click, copied into info.matInfo.programMapType in ClickOnObj
    /// where it selects the CreareTileTex branch. OnItemClick takes it from the message;
    /// OnTexItemClick sets ZhiPu for tile-like items outside tile mode and WuFengZhiPu for plain
    /// materials.
    /// </summary>
    static ProgramMapType texType = ProgramMapType.ZhiPu;

    /// <summary>
    /// Data of the picked catalogue item. CreateDecoratObj and the crown-line branch read this
    /// static field rather than a parameter, so a decorating or crown line takes its cross-section
    /// from whichever pick last set json.
    /// </summary>
    static JsonData json = null;

    /// <summary>
    /// Decides what the next left press on a scene object does in ClickOnObj. Each branch that
    /// places something resets it to None afterwards, so a pick is applied once;
    /// _RightMouseButtonDown also resets it to cancel a pick.
    /// </summary>
    public static Enums.LMClickType clickType = Enums.LMClickType.None;

    /// <summary>
    /// False while a texture loader runs; ClickOnObj ignores presses until it is true again, so a
    /// press cannot apply a half-loaded textures list. A loader stopped early never sets it back,
    /// which is why _RightMouseButtonDown restores it.
    /// </summary>
    static bool readyToClick = true;

    /// <summary>
    /// Set when a material or pattern is picked and cleared on a left release over the scene; while
    /// set, CreateYingZhuangUI opens no tips window, so releasing the click that applied a pick
    /// shows no popup.
    /// </summary>
    public static bool matPicked = false;
    public static bool selecFlag = false;
    /// <summary>
    /// Tile position minus the hit point, recorded in ClickOnObj's None branch when a
    /// YZ_ceramicTile is pressed.
    /// </summary>
    public static Vector3 offset = default(Vector3);

    #region 初始化函数
    /// <summary>
    /// Enters the mode once: the payProject check makes a second call a no-op, so the three message
    /// handlers are not subscribed twice, which would make each run twice per message.
    /// </summary>
    public static void Initialize()
    {

        if (EnumList.payProject == EnumList.PayProjec.YingZhuang) return;

        EnumList.payProject = EnumList.PayProjec.YingZhuang;

        Debug.Log("初始化");


        MessageInterface<MessageDef.OnEditorFloorTile>.msgHandler += OnTilePropertyChange;
        MessageInterface<MessageDef.OnEditorWidthTile>.msgHandler += OnWidthChange;
        MessageInterface<MessageDef.OnProgrammeType>.msgHandler += OnItemClick;

    }
    /// <summary>
    /// Mirrors Initialize: the NONE check makes repeated calls harmless; then the regional settings
    /// panel is closed, Message_Deal.IsTagType is called with false for YingZhuang,
    /// SystemEvt.lastAction is dropped and the three handlers are removed.
    /// </summary>
    public static void UnInitialize()
    {
        if (EnumList.payProject == EnumList.PayProjec.NONE) return;
        EnumList.payProject = EnumList.PayProjec.NONE;
        CommInter.OnCloseWindow(UIRegionalSetting, true);
        Debug.Log("注销");
        Message_Deal.IsTagType(false, MainState.YingZhuang);
        SystemEvt.lastAction = null;
        MessageInterface<MessageDef.OnEditorFloorTile>.msgHandler -= OnTilePropertyChange;
        MessageInterface<MessageDef.OnEditorWidthTile>.msgHandler -= OnWidthChange;
        MessageInterface<MessageDef.OnProgrammeType>.msgHandler -= OnItemClick;
    }
    /// <summary>
    /// Handles a pattern chosen from the programme list: clickType becomes ProgramTex so the next
    /// press paints a surface, texType and Ids come from the message and GetIDs, and DownTex loads
    /// those ids. Earlier loaders are stopped first so a late result cannot replace the textures
    /// this pick loads.
    /// </summary>
    private static void OnItemClick(MessageDef.OnProgrammeType arg)
    {
        Debug.Log(arg.arg_type);
        clickType = Enums.LMClickType.ProgramTex;

        matPicked = true;
        selecFlag = true;
        texType = arg.arg_type;
        // A fresh list each time keeps the GetIDs array and lists held elsewhere independent;
        // JianGePu, for example, gives two ids, so two textures are loaded.
        Ids = new List<string>(GetIDs(texType));
        SystemEvt.texCorou.StopAllCoroutines();
        tmpTex = arg.arg_texrure;
        SystemEvt.texCorou.StartCoroutine(DownTex(arg.arg_texrure));
    }
    /// <summary>
    /// Loader for pattern picks: shows the wait cursor and blocks presses, waits for GetTextures
    /// (which sets readyToClick back), then shows the picked texture as the cursor.
    /// StopAllCoroutines ends every coroutine on texCorou, this one included, so nothing resumes
    /// after the following yield.
    /// </summary>
    static IEnumerator DownTex(Texture2D tex)
    {
        readyToClick = false;
        MouseController.SetMouseCursor(CoordinateTrans.cursor[0], EnumList.MouseStyle.Wait);
        yield return GetTextures(Ids);
        MouseController.SetMouseCursor(CommonUtils.ConvertPictures(tex), EnumList.MouseStyle.Tex);
        SystemEvt.texCorou.StopAllCoroutines();
        yield return null;
    }
    /// <summary>
    /// Turns the string ids into ints (int.Parse throws on a non-numeric id such as "12a"), steps
    /// MatData.GetTexturs by hand and treats the enumerator's last Current as the Texture[] result.
    /// Only then is textures replaced and readyToClick set, so presses stay blocked for the whole
    /// download.
    /// </summary>
    static IEnumerator GetTextures(List<string> picIDs)
    {
        int[] ids = new int[picIDs.Count];
        for (int i = 0; i < picIDs.Count; i++)
        {
            ids[i] = int.Parse(picIDs[i]);
        }
        var ie = MatData.GetTexturs(ids);
        while (ie.MoveNext())
        {
            // One end-of-frame wait per enumerator step spreads the load over frames instead of
            // finishing it inside one frame.
            yield return Message_Deal.IEwaitForEndOfFrame;
        }
        textures.Clear();
        textures = new List<Texture>((ie.Current as Texture[]));
        readyToClick = true;
        yield return true;
    }
    /// <summary>
    /// Loader for catalogue items: blocks presses and shows the wait cursor while GetTexture
    /// fetches the item image. With tile true, GetTexture has already built a tile to drag, so the
    /// cursor is cleared and the operation finished; with tile false, the item texture becomes the
    /// cursor and the next press places it according to clickType.
    /// </summary>
    static IEnumerator DownTexByUrl(JsonData json, Texture mouseTex, bool tile)
    {
        readyToClick = false;

        tmpTex = mouseTex;

        MouseController.SetMouseCursor(CoordinateTrans.cursor[0], EnumList.MouseStyle.Wait);
        yield return GetTexture(json, tile);

        if (tile)
        {
            MouseController.SetMouseCursor(null, EnumList.MouseStyle.None);
            MouseController.FinishOperate();
        }
        else
        {
            MouseController.SetMouseCursor(CommonUtils.ConvertPictures(mouseTex as Texture2D), EnumList.MouseStyle.Tex);
        }
        SystemEvt.texCorou.StopAllCoroutines();
        yield return null;
    }
    /// <summary>
    /// Fetches the single image named by json["img"] into textures. In tile mode it also reads
    /// json["size"], builds a rectangular tile object of that size wearing the image, and makes it
    /// the dragged tile.
    /// </summary>
    static IEnumerator GetTexture(JsonData json, bool tile)
    {
        var ie = MatData.GetTextur(json["img"].ToString());
        while (ie.MoveNext())
        {
            yield return Message_Deal.IEwaitForEndOfFrame;
        }
        textures.Clear();
        textures = new List<Texture>() { ie.Current as Texture
                                       };
        if (tile)
        {
            Debug.Log(json["size"].ToString());
            // size is a JSON object string; only keys L and W are used, each divided by 1000. E.g.
            // {"L":"800","W":"400"} gives length 0.8 and width 0.4; an empty value is skipped, and
            // an empty or missing key keeps the 0.5 default.
            var size = JsonConvert.DeserializeObject<JObject>(json["size"].ToString()).GetEnumerator();
            float length = 0.5f;
            float width = 0.5f;
            while (size.MoveNext())
            {
                if (size.Current.Value.ToString().Length != 0)
                {
                    if (size.Current.Key == "L") length = float.Parse(size.Current.Value.ToString()) / 1000;
                    if (size.Current.Key == "W") width = float.Parse(size.Current.Value.ToString()) / 1000;
                }
            }
            Vector2 mySize = new Vector2(length, width);

            // A side parsed as zero (e.g. "L":"0") would give a zero-area tile, so any zero side
            // replaces both sides with 0.6 x 0.6.
            if (mySize.x == 0 || mySize.y == 0)
            {
                mySize = new Vector2(0.6f, 0.6f);
            }

            // Tile.skipNextTileUI makes the next CreateTileUI call skip opening its editor panel once, so
            // releasing the click that placed the tile does not pop up the panel.
            Tile.skipNextTileUI = true;
            Tile.tileSize = mySize;
            // One tile is dragged at a time: a tile still being dragged from an earlier pick is
            // destroyed before the new one is made.
            if (Tile.dragObj)
            {
                Debug.Log("Destroy(Tile.dragObj)");
                GameObject.Destroy(Tile.dragObj);
            }

            // Rectangle corners in the tile's plane starting at the origin: for a 0.8 x 0.4 tile
            // they are (0,0), (0,0.4), (0.8,0.4), (0.8,0).
            Vector2[] profiles =
            {
                new Vector2(0.0f, 0.0f),
                new Vector2(0.0f, Tile.tileSize.y),
                Tile.tileSize,
                new Vector2(Tile.tileSize.x, 0.0f)
            };
            // Post-increment naming: with nextTileNum at 5 this tile is named Tile5 and the
            // counter becomes 6.
            Tile.dragObj = Tile.CreateTileObj(profiles, textures[0], "Tile" + Tile.nextTileNum++);
            EditRegion.curEditRg.AddObj(Tile.dragObj);
            // Marks the new tile so the next left press starts padding from it (see
            // _LeftMouseButtonDown).
            Tile.firstTile = true;
        }

        readyToClick = true;
        yield return true;
    }
    /// <summary>
    /// Routes a catalogue pick by category. Each pick stops running loaders, records its texture,
    /// json and single id, and sets matPicked; tile-like items load as a draggable tile in tile
    /// mode or as a ZhiPu pattern otherwise, line items load a texture and set the matching
    /// clickType, and plain materials are painted as WuFengZhiPu.
    /// </summary>
    public static void OnTexItemClick(MessageDef.IsCommTexture arg)
    {
        Debug.Log(arg.arg_Type);
        matPicked = true;

        selecFlag = true;
        tmpTex = arg.arg_texture;
        json = arg.arg_jsondata;

        SystemEvt.texCorou.StopAllCoroutines();

        // Clear and Add reuse the list object; records made earlier hold their own copies, so they
        // keep their ids.
        Ids.Clear();
        Ids.Add(arg.arg_id);
        switch (arg.arg_Type)
        {
            case CommIngType.yz_ceramicTile://瓷砖;
            case CommIngType.yz_grindingKnife://磨边
            case CommIngType.cell_koubian://扣边
                {
                    // In tile mode clickType is left as it was, since GetTexture itself creates
                    // the tile to drag.
                    if (Tile.Active)
                    {
                        SystemEvt.texCorou.StartCoroutine(DownTexByUrl(arg.arg_jsondata, arg.arg_texture, true));
                    }
                    else
                    {
                        SystemEvt.texCorou.StartCoroutine(DownTexByUrl(arg.arg_jsondata, arg.arg_texture, false));
                        clickType = Enums.LMClickType.ProgramTex;
                        texType = ProgramMapType.ZhiPu;
                    }
                }
                break;
            //必要缺失配件
            case CommIngType.yz_Bodaxian:
                clickType = Enums.LMClickType.Bodaxian;
                Debug.Log("未处理");
                break;
            case CommIngType.yz_KickingLine://踢脚线
                // Kicking, decorating and crown line items download their image first; the
                // matching clickType decides which builder ClickOnObj calls on the next press, and
                // readyToClick holds that press back until the image arrives.
                SystemEvt.texCorou.StartCoroutine(DownTexByUrl(arg.arg_jsondata, arg.arg_texture, false));
                clickType = Enums.LMClickType.KickingLine;
                break;
            case CommIngType.yz_DecoratingLine: //装饰线
                SystemEvt.texCorou.StartCoroutine(DownTexByUrl(arg.arg_jsondata, arg.arg_texture, false));
                clickType = Enums.LMClickType.DecoratingLine;
                break;
            case CommIngType.cell_DecoratingLine:
                SystemEvt.texCorou.StartCoroutine(DownTexByUrl(arg.arg_jsondata, arg.arg_texture, false));
                clickType = Enums.LMClickType.cell_DecoratingLine;
                break;
            case CommIngType.cell_dingjiaoxian:
                SystemEvt.texCorou.StartCoroutine(DownTexByUrl(arg.arg_jsondata, arg.arg_texture, false));
                clickType = Enums.LMClickType.dingjiaoxian;
                break;

            //普通材料
            case CommIngType.yz_WallCloth://墙布
            case CommIngType.yz_Carpet://地毯
            case CommIngType.yz_Floor://地板
            case CommIngType.yz_wallpaper://壁纸
            case CommIngType.cell_tuliao:
            case CommIngType.cell_youqi:
                // Plain materials are not pattern-built: WuFengZhiPu makes CreareTileTex return
                // the first texture as it is. textures is seeded with the message texture, but
                // DownTex then reloads Ids (here only arg_id) and replaces the list once that
                // download finishes.
                clickType = Enums.LMClickType.ProgramTex;
                texType = ProgramMapType.WuFengZhiPu;
                textures.Clear();
                textures.Add(arg.arg_texture);
                SystemEvt.texCorou.StopAllCoroutines();
                SystemEvt.texCorou.StartCoroutine(DownTex(arg.arg_texture as Texture2D));
                break;
        }
    }
    /// <summary>
    /// Picks a line item without downloading: only json and tmpTex are set and the item texture
    /// becomes the cursor at once. The shared textures list is not touched, so a decorating line
    /// placed after this pick uses whatever textures the last loader left; other categories only
    /// update json and tmpTex.
    /// </summary>
    public static void OnOnlyTexture(MessageDef.IsOnlyTexture arg)
    {
        json = arg.arg_jsondata;
        tmpTex = arg.arg_texture;
        switch (arg.arg_Type)
        {
            case CommData.CateGoryType.crownMouldingID://顶角线
                MouseController.SetMouseCursor(CommonUtils.ConvertPictures(arg.arg_texture as Texture2D), EnumList.MouseStyle.Tex);
                clickType = Enums.LMClickType.dingjiaoxian;
                break;
            case CommData.CateGoryType.decorativeLineID://装饰线
                MouseController.SetMouseCursor(CommonUtils.ConvertPictures(arg.arg_texture as Texture2D), EnumList.MouseStyle.Tex);
                clickType = Enums.LMClickType.DecoratingLine;
                break;
        }
    }
    #endregion

    #region  加载处理

    #region 加载材料
    /// <summary>
    /// Left press in the 3D view. Presses over UI, and presses while payProject is YiGui or ChuGui,
    /// are ignored. A raycast limited to the camera's culling mask hands any hit to ClickOnObj; in
    /// tile mode a press that hits nothing drops the dragged and selected tile.
    /// </summary>
    public static void _LeftMouseButtonDown()
    {
        if (ShareFunction.CheckGuiRaycastObjects() ||
            EnumList.payProject == EnumList.PayProjec.YiGui ||
            EnumList.payProject == EnumList.PayProjec.ChuGui
            ) return;

        RaycastHit hit;
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        if (Physics.Raycast(ray, out hit, float.PositiveInfinity, CameraCtr.cam.cullingMask))
        {
            ClickOnObj(hit);

        }
        else if (Tile.Active)
        {
            Tile.dragObj = null;
            Tile.seltObj = null;
        }
        if (Tile.Active)
        {
            // A tile fresh from GetTexture or the copy button has firstTile set; the first press
            // after that starts padding from it and releases the drag. firstTile is cleared on
            // every tile-mode press, so StartPadding runs at most once per such tile.
            if (Tile.dragObj && Tile.firstTile)
            {
                Tile.StartPadding(Tile.dragObj);
                Tile.dragObj = null;
            }
            Tile.firstTile = false;
        }
    }
    /// <summary>
    /// matPicked is cleared on every release, so CreateYingZhuangUI opens its tips only on a later click
    /// that was not consumed by applying a material.
    /// </summary>
    public static void _LeftMouseButtonUp()
    {
        // A release over UI returns here, before matPicked is cleared, so the flag stays set until
        // a release over the scene.
        if (ShareFunction.CheckGuiRaycastObjects()) return;
        RaycastHit hit;
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        if (Physics.Raycast(ray, out hit, float.PositiveInfinity, CameraCtr.cam.cullingMask))
        {
            // In tile mode a release on an object offers the tile editor (skipped once after a
            // tile is created), pads the selected tile if there is one, and ends padding; a
            // release that hits nothing leaves tile state alone.
            if (Tile.Active)
            {
                CreateTileUI(hit.collider.gameObject);
                if (Tile.tileSeltObj)
                {
                    Tile.Padding();
                }

                Tile.dragObj = null;
                Tile.firstTile = false;
                Tile.EndTilePading();
            }
            else if (EnumList.payProject == EnumList.PayProjec.YingZhuang)
            {
                CreateYingZhuangUI(hit.collider.gameObject);
            }
        }
        matPicked = false;
    }
    /** 鼠标右键 按下 */
    public static void _RightMouseButtonDown()
    {
        // Right press cancels a pick: loaders are stopped, readyToClick is restored because a
        // stopped loader never sets it back, and clickType returns to None; in tile mode padding
        // is ended too. The cursor is not reset here.
        SystemEvt.texCorou.StopAllCoroutines();
        readyToClick = true;
        clickType = Enums.LMClickType.None;
        if (Tile.Active)
        {
            Tile.firstTile = false;
            Tile.EndTilePading();
        }
    }
    /** 鼠标右键抬起 */
    public static void _RightMouseButtonUp()
    {
        // Right release over the scene in tile mode destroys the tile still being dragged; over UI
        // nothing happens.
        if (ShareFunction.CheckGuiRaycastObjects()) return;
        if (Tile.Active)
        {
            if (Tile.dragObj)
            {
                GameObject.Destroy(Tile.dragObj);
                Tile.dragObj = null;
            }
        }
    }
    #endregion
    #endregion

    #region 属性处理
    /// <summary>
    /// Applies tile-editor values (offsets, angle, alignment) to an object's record and recomputes
    /// its UVs without rebuilding its texture. The object must already have a yzInfo entry under
    /// its name, or the dictionary lookup throws; Bodaxian_WuJiao records are left unchanged.
    /// </summary>
    private static void OnTilePropertyChange(MessageDef.OnEditorFloorTile arg)
    {
        if (MatData.yzInfo[arg.arg_obj.name].YZ_Type == YZ_type.Bodaxian_WuJiao)
            return; //增加YZ_Type作为不同构件的唯一标识type  
        YZInfo obj = MatData.yzInfo[arg.arg_obj.name];
        obj.matInfo.ofstX = arg.arg_x;
        obj.matInfo.ofstY = arg.arg_y;
        obj.matInfo.angle = arg.arg_angle;
        obj.matInfo.aliType = arg.arg_alignMent;
        // Walls get UVs from a flattened copy of their outline, the same steps as in SetMat, so
        // both blocks must change together. The polygon is centred on the origin, turned so
        // polyNormal points up, then turned so its first edge runs along +Z.
        if (arg.arg_obj.CompareTag("WALL"))
        {
            var polyInfor = arg.arg_obj.GetComponent<PolygonInfo>();

            Quaternion q = Quaternion.FromToRotation(polyInfor.polyNormal, Vector3.up);

            List<Vector3> np = new List<Vector3>(polyInfor.polygon);

            Vector3 center = AnalyticGeometry3D.CalcCenter(np.ToArray());
            for (int i = 0; i < np.Count; i++)
                np[i] -= center;
            for (int i = 0; i < np.Count; i++)
                np[i] = q * np[i];
            Quaternion q2;
            // FromToRotation has no single answer for opposite directions, so an edge already
            // along -Z gets an explicit 180-degree turn about Y (quaternion 0,1,0,0). E.g.
            // np[0]=(0,0,1), np[1]=(0,0,-1) gives direction (0,0,-1), which the turn maps to +Z.
            if ((np[1] - np[0]).normalized == -Vector3.forward) q2 = new Quaternion(0f, 1f, 0f, 0f);
            else
                q2 = Quaternion.FromToRotation(np[1] - np[0], Vector3.forward);
            for (int i = 0; i < np.Count; i++)
                np[i] = q2 * np[i];
            // The temporary mesh only carries the flattened vertices and their bounds into
            // T_BuildUV; the result is written to the wall's own MeshFilter mesh.
            Mesh mesh = new Mesh();
            mesh.vertices = np.ToArray();
            mesh.RecalculateBounds();
            arg.arg_obj.GetComponent<MeshFilter>().mesh.uv = Alchemy.MeshGenerator.T_BuildUV
                (
                mesh,
                new Vector2(obj.matInfo.width, obj.matInfo.height),
                new Vector2(obj.matInfo.ofstX / 1000, obj.matInfo.ofstY / 1000),
                obj.matInfo.angle,
                obj.matInfo.aliType
                );
            return;
        }
        // Objects that are not walls map UVs on their own mesh directly.
        arg.arg_obj.GetComponent<MeshFilter>().mesh.uv = Alchemy.MeshGenerator.T_BuildUV
            (
            arg.arg_obj.GetComponent<MeshFilter>().mesh,
               new Vector2(obj.matInfo.width, obj.matInfo.height),
            new Vector2(obj.matInfo.ofstX / 1000, obj.matInfo.ofstY / 1000),
            obj.matInfo.angle,
            obj.matInfo.aliType
            );
    }

    /// <summary>
    /// Stores the new line width and rebuilds the whole pattern texture through SetMat, since
    /// CreareTileTex hands the width, truncated to int, to the generator. Same key precondition and
    /// Bodaxian_WuJiao exclusion as OnTilePropertyChange.
    /// </summary>
    static void OnWidthChange(MessageDef.OnEditorWidthTile arg)
    {
        //用于铺贴线宽处理
        if (MatData.yzInfo[arg.arg_obj.name].YZ_Type == YZ_type.Bodaxian_WuJiao)
            return;//增加YZ_Type作为不同构件的唯一标识type  

        MatData.yzInfo[arg.arg_obj.name].matInfo.lineWidth = arg.arg_width;

        SetMat(MatData.yzInfo[arg.arg_obj.name]);
    }
    /// <summary>
    /// Replaces an object's texture list from the material editor. Bodaxian_WuJiao objects get
    /// texs[0] on every renderer material directly; other objects go through SetMat, which rebuilds
    /// the pattern from the new list, so the list must hold as many textures as the object's
    /// pattern reads.
    /// </summary>
    public static void OnTexChangge(MessageDef.OnReMaterial arg)
    {
        MatData.yzInfo[arg.arg_obj.name].texs = arg.arg_texture;
        if (MatData.yzInfo[arg.arg_obj.name].YZ_Type == YZ_type.Bodaxian_WuJiao)
        {
            Material[] mats = MatData.yzInfo[arg.arg_obj.name].thisObj.GetComponent<MeshRenderer>().materials;
            for (int i = 0; i < mats.Length; i++)
            {
                mats[i].mainTexture = MatData.yzInfo[arg.arg_obj.name].texs[0];
            }
        }
        else
        {
            SetMat(MatData.yzInfo[arg.arg_obj.name]); //增加YZ_Type作为不同构件的唯一标识type 
        }
    }
    /// <summary>
    /// Same as the overload above, but the single texture is wrapped in a new one-element list, so
    /// CreareTileTex sees exactly one texture.
    /// </summary>
    public static void OnTexChangge(MessageDef.OnNotifyMatModif arg)
    {
        Debug.Log("ssss");
        var yzinfo = MatData.yzInfo[arg.arg_obj.name];
        yzinfo.texs = new List<Texture>() { arg.arg_texture
                                          };
        if (MatData.yzInfo[arg.arg_obj.name].YZ_Type == YZ_type.Bodaxian_WuJiao)
        {
            Material[] mats = MatData.yzInfo[arg.arg_obj.name].thisObj.GetComponent<MeshRenderer>().materials;
            for (int i = 0; i < mats.Length; i++)
            {
                mats[i].mainTexture = MatData.yzInfo[arg.arg_obj.name].texs[0];
            }
        }
        else
        {
            SetMat(MatData.yzInfo[arg.arg_obj.name]); //增加YZ_Type作为不同构件的唯一标识type 
        }
    }

    #endregion

    #region UI
    /// <summary>
    /// Offers the edit/clear/help tips for a scene object outside tile mode. It does nothing right
    /// after a pick was applied (matPicked) or while an edit region is open, and only for the
    /// listed tags.
    /// </summary>
    private static void CreateYingZhuangUI(GameObject obj)
    {
        if (matPicked || EditRegion.curEditRg != null) return;
        switch (obj.tag)
        {
            //墙||地面||  瓷砖平铺的瓷砖||  砖铺的地等||  薄搭线||      瓷砖      ||   编辑地砖   ||地墙布||楼顶
            case "WALL":
            case "FLOOR":
            case "tile_cube":
            case "tile_floor":
            case "YZ_BoDa":
            case "YZ_ceramicTile":
            case "EditRegion_Edge":
            case "EditRegion_PL":
            case "roof":
                {
                    // The window sits at the cursor converted to UGUI coordinates, shifted by
                    // (180, -40); each callback captures obj, so the buttons act on the object
                    // that was released on.
                    Vector2 tips = ShareFunction.TurnToUGUI(Input.mousePosition);
                    tips += new Vector2(180, -40);
                    CommInter.OnOpenWindow(UICommTips, new UICommTipsData(tips, null, null,
                            () => { EditeBtn(obj); },//编辑按钮
                            () => { ClearBtn(obj); },//清除按钮
                            () => { HelpBtn(obj); }//帮助按钮
                            ), true); break;

                }
        }
    }
    /// <summary>
    /// Opens an edit region for obj in YingZhuang mode; if EditRegion.EditeRegion returns one, the
    /// editor button is shown and its callback ends that region's editing through OnEndEditeBtn.
    /// </summary>
    private static void EditeBtn(GameObject obj)
    {
        CommInter.OnCloseWindow(UIRegionalSetting, true);
        if (EnumList.payProject == EnumList.PayProjec.YingZhuang)
        {
            var _region = EditRegion.EditeRegion(obj);
            if (_region != null)
            {
                CommonUtils.SetEditorButton(true, () => { OnEndEditeBtn(_region); });
            }
        }
    }
    /// <summary>
    /// Clears the decoration on obj. Placed pieces (tiles, lines, PinHua, YZ_BoDa) are destroyed;
    /// surfaces (walls, floors, region parts) get back origTex, unit width and height and default
    /// UVs, and their yzInfo entry is removed so SaveMatInfo no longer writes it. A surface without
    /// an entry is only logged.
    /// </summary>
    private static void ClearBtn(GameObject obj)
    {
        CommInter.OnCloseWindow(UIRegionalSetting, true);
        switch (obj.tag)
        {
            case "tile_cube":
            case "tile_floor":
            case "PinHua":
            case "YZ_DecoratingLine":
            case "YZ_ceramicTile":
            case "YZ_KickingLine":
            case "YZ_BoDa":
                GameObject.Destroy(obj);
                break;
            case "EditRegion_Edge":
            case "EditRegion_PL":
            case "WALL":
            case "FLOOR":
                Debug.Log("clear");
                if (MatData.yzInfo.ContainsKey(obj.name))
                {
                    MatData.yzInfo[obj.name].mainTex = MatData.yzInfo[obj.name].origTex;
                    obj.GetComponent<MeshRenderer>().material.mainTexture = MatData.yzInfo[obj.name].mainTex;
                    MatData.yzInfo[obj.name].matInfo.width = 1;
                    MatData.yzInfo[obj.name].matInfo.height = 1;
                    // T_BuildUVW with 1, 1, 1 matches the width and height of 1 set just above;
                    // Clear uses the same values.
                    obj.GetComponent<MeshFilter>().mesh.uv = Alchemy.MeshGenerator.T_BuildUVW(obj.GetComponent<MeshFilter>().mesh, 1, 1, 1);
                    MatData.yzInfo.Remove(obj.name);
                }
                else
                {
                    Debug.Log("none info");
                }
                break;
        }
    }
    private static void HelpBtn(GameObject obj)
    {
        Debug.Log("帮助");
    }

    /// <summary>
    /// Ends editing of a region and switches to the 3D view; a null region does nothing.
    /// </summary>
    public static void OnEndEditeBtn(EditRegion _region)
    {
        if (_region == null) return;
        _region.OnDownEditeBtn();
        Mess.OnViewState(EnumList.ViewType.ThreeD);
    }

    /// <summary>
    /// If Tile.skipNextTileUI is set, the call is consumed and nothing opens; see GetTexture.
    /// </summary>
    private static void CreateTileUI(GameObject obj)
    {
        if (Tile.skipNextTileUI)
        {
            Tile.skipNextTileUI = false;
            return;
        }
        // Only YZ_ceramicTile objects get the tile editor, opened at the cursor shifted by (80,
        // 40). Callbacks in order: an empty one, move, copy and clear.
        if (obj.CompareTag("YZ_ceramicTile"))
        {
            Vector2 tips = ShareFunction.TurnToUGUI(Input.mousePosition);
            tips += new Vector2(80, 40);
            CommInter.OnOpenWindow(PanelName.UICommEditor, new UICommEditorData
                (EditorType.tile,
                tips,
                () =>
                {
                },
                () =>
                {
                    // Move: obj becomes the dragged tile and the editor closes.
                    Tile.dragObj = obj;
                    CommInter.OnCloseWindow(PanelName.UICommEditor, false);
                },
                () =>
                {


                    //处理
                    GameObject new_obj = GameObject.Instantiate(obj);
                    new_obj.name = "Tile" + Tile.nextTileNum++;
                    EditRegion.curEditRg.AddObj(new_obj);
                    Tile.dragObj = new_obj;
                    Tile.firstTile = true;
                    CommInter.OnCloseWindow(PanelName.UICommEditor, false);
                },
                () =>
                {
                    ClearBtn(obj);
                    CommInter.OnCloseWindow(PanelName.UICommEditor, false);
                },
                null
                ), true);
        }
    }
    #endregion
    /// <summary>
    /// 物体的不同类型处理
    /// </summary>
    /// <param name="hit"></param>
    private static void ClickOnObj(RaycastHit hit)
    {
        // A press arriving while a loader still runs is dropped, not queued.
        if (!readyToClick) return;
        GameObject hitObj = hit.collider.gameObject;
        switch (clickType)
        {
            #region 瓷砖平铺
            case Enums.LMClickType.ProgramTex://图片拼法   Floor.Pinpu
                {
                    YZInfo info;
                    // An object already in yzInfo keeps its origTex in the new record, so Clear
                    // and ClearBtn can still restore the texture it had before its first
                    // decoration. New records start at LeftUp alignment with zero offsets and
                    // angle, and take copies of textures and Ids.
                    if (MatData.yzInfo.ContainsKey(hit.collider.name))
                    {
                        info = new YZInfo
                                        (
                                        new List<Texture>(textures),
                                        hitObj,
                                        YZ_type.ProgramTex,
                                        Enums.AlignmentType.LeftUp,
                                        0.0f,
                                        0.0f,
                                        0.0f
                                        )
                        {
                            texturIds = new List<string>(Ids),
                            origTex = MatData.yzInfo[hit.collider.name].origTex
                        };
                    }
                    else
                    {
                        info = new YZInfo
                                        (
                                        new List<Texture>(textures),
                                        hitObj,
                                        YZ_type.ProgramTex,
                                        Enums.AlignmentType.LeftUp,
                                        0.0f,
                                        0.0f,
                                        0.0f
                                        )
                        {
                            texturIds = new List<string>(Ids)
                        };

                    }
                    // texType picks the generator; if CreareTileTex has no texture for it, SetMat
                    // returns null before storing anything and a tip is shown instead.
                    info.matInfo.programMapType = texType;
                    MouseController.SetMouseCursor(null, EnumList.MouseStyle.None);
                    MouseController.FinishOperate();
                    if (SetMat(info) == null)
                    {
                        CommonUtils.SetTips(true, "暂未实现此拼法");
                    }
                    // One application per pick: the next press in None mode selects or inspects
                    // instead.
                    clickType = Enums.LMClickType.None;
                }
                break;
            #endregion
            #region 踢脚线
            case Enums.LMClickType.KickingLine: //地面踢脚线
                Debug.Log("KickingLine");
                // Kicking lines go on floors: a press on a decorating line, an object whose name
                // contains tile_cube, or a wall cancels the pick with a tip.
                if (hit.collider.CompareTag("YZ_DecoratingLine") ||
                hit.collider.name.Contains("tile_cube") ||
                hit.collider.CompareTag("WALL"))
                {
                    CommonUtils.SetTips(true, "请选择地面");
                    MouseController.SetMouseCursor(null, EnumList.MouseStyle.None);
                    MouseController.FinishOperate();
                    clickType = Enums.LMClickType.None;
                    return;
                }
                // A press outside every room (-1) shows a tip but keeps the pick, so the user can
                // press again inside a room.
                int roomIndex = DrawHouseUnit.unique.CheckWhichRoomIn(hit.point);
                if (roomIndex == -1)
                {
                    CommonUtils.SetTips(true, "请点击房间内区域");
                    return;
                }
                // The line is named KickingLine_ plus the room index, e.g. KickingLine_2 for room
                // 2, so a second line in the same room replaces the first: the old object is
                // destroyed at once and its record swapped. This line gets no SetMat; its texture
                // is set inside KickingLine.
                GameObject kickingLine = KickingLine(textures[0], roomIndex);
                kickingLine.transform.SetParent(hitObj.transform);
                YZInfo kickingInfo = new YZInfo
                    (
                    new List<Texture>(textures),
                    kickingLine,
                    YZ_type.KickingLine,
                    Enums.AlignmentType.LeftUp,
                    0.0f,
                    0.0f,
                    0.0f
                    )
                { texturIds = new List<string>(Ids) };

                if (MatData.yzInfo.ContainsKey(kickingLine.name))
                {
                    GameObject.DestroyImmediate(MatData.yzInfo[kickingLine.name].thisObj);
                    if (MatData.yzInfo.ContainsKey(kickingLine.name)) MatData.yzInfo.Remove(kickingLine.name);
                    MatData.yzInfo.Add(kickingLine.name, kickingInfo);
                }
                else MatData.yzInfo.Add(kickingLine.name, kickingInfo);
                MouseController.SetMouseCursor(null, EnumList.MouseStyle.None);
                MouseController.FinishOperate();
                clickType = Enums.LMClickType.None;
                break;
            #endregion
            #region 装饰线
            case Enums.LMClickType.DecoratingLine://装饰线
            case Enums.LMClickType.cell_DecoratingLine:
                // DecoratingLine resets the cursor and clickType itself.
                DecoratingLine(hitObj, hit, clickType);
                break;
            #endregion
            #region 顶角线
            case Enums.LMClickType.dingjiaoxian://顶角线
                // json is the chosen item's data (OnOnlyTexture or OnTexItemClick), so crown
                // moulding needs an item chosen before a click can do anything.
                if (json == null) return;
                // A press outside any room makes CeilingLine return null after showing a tip; the
                // pick stays active.
                GameObject ceilingLine = CeilingLine(hit, json);
                if (ceilingLine == null) return;
                // The record has no textures and is not added to yzInfo here; it only goes to the
                // line-section panel together with the item texture.
                YZInfo ceilingInfo = new YZInfo
                    (
                    null,
                    ceilingLine,
                    YZ_type.DingJiaoXian,
                    Enums.AlignmentType.LeftUp,
                    0.0f,
                    0.0f,
                    0.0f
                    );
                ceilingInfo.profileTex = tmpTex;

                CommInter.OnOpenWindow(PanelName.UILineSection, new UILineSectionData(
                    ceilingInfo,
                    CommIngType.cell_dingjiaoxian,
                    null
                    ), true
                );

                MouseController.SetMouseCursor(null, EnumList.MouseStyle.None);
                MouseController.FinishOperate();
                clickType = Enums.LMClickType.None;
                break;
            #endregion

            #region 瓷砖平铺类型操作
            // With no pick active a press selects: a YZ_ceramicTile becomes the dragged and
            // selected tile with its grab offset, anything else clears the tile selection, and an
            // object with a record opens its property panel.
            case Enums.LMClickType.None:
                //属性
                if (hitObj.CompareTag("YZ_ceramicTile"))
                {
                    offset = hitObj.transform.position - hit.point;
                    Tile.dragObj = hitObj;
                    Tile.seltObj = hitObj;
                }
                else
                {
                    Tile.dragObj = null;
                    Tile.seltObj = null;
                }
                if (MatData.yzInfo.ContainsKey(hit.collider.name))
                {
                    YZInfo info = MatData.yzInfo[hit.collider.name];
                    ShowInfo(info);
                }
                break;
                #endregion 
        }
    }
    #region 属性编辑
    /// <summary>
    /// 查看编辑静态构建属性；
    /// </summary>
    /// <param name="info"></param>
    private static void ShowInfo(YZInfo info)
    {
        // profileTex is taken from tmpTex, the last picked item's texture, not from anything
        // stored for this object.
        info.profileTex = tmpTex;
        // Kicking and decorating lines both open the line-section panel with yz_DecoratingLine;
        // every other record opens the regional settings panel.
        switch (info.YZ_Type)
        {
            case YZ_type.DecoratingLine:
            case YZ_type.KickingLine://
                CommInter.OnOpenWindow(PanelName.UILineSection, new UILineSectionData(info, CommIngType.yz_DecoratingLine, info.thisObj), true);
                break;
            default:
                //瓷砖平铺的属性
                CommInter.OnOpenWindow(PanelName.UIRegionalSetting, new UIRegionalSettingData(info), true);
                break;
        }
    }
    #endregion
    #region 材质
    /// <summary>
    /// 设置材料/贴图
    /// </summary>
    /// <param name="info"></param>
    /// <param name="_obj"></param>
    public static Texture SetMat(YZInfo info, GameObject _obj = null)
    {
        // Passing _obj rebinds the record to that object before anything else, as DecoratingLine
        // does for a new line.
        if (_obj != null) info.thisObj = _obj;

        GameObject obj = info.thisObj;
        // Renderer.material gives this renderer its own material instance, so the texture change
        // below affects only this object.
        Material mat = obj.GetComponent<MeshRenderer>().material;

        Texture tex = CreareTileTex(info);

        // A null texture means no pattern was built; returning before the yzInfo update leaves the
        // previous record and look in place.
        if (tex == null)
        {
            return tex;
        }

        // Records are keyed by object name, so an object whose name matches an existing record
        // overwrites it.
        if (MatData.yzInfo.ContainsKey(obj.name))
        {
            MatData.yzInfo[obj.name] = info;
        }
        else
        {
            MatData.yzInfo.Add(obj.name, info);
        }
        mat.mainTexture = tex;
        info.mainTex = mat.mainTexture;
        obj.GetComponent<MeshFilter>().mesh.RecalculateBounds();

        Vector2[] uvs;
        PolygonInfo polyinfo = obj.GetComponent<PolygonInfo>();
        // Walls with a PolygonInfo get UVs from their flattened outline (same steps as
        // OnTilePropertyChange); kicking and decorating lines get plain UVW mapping at scale 1;
        // everything else maps its own mesh with the record's size, offsets divided by 1000, angle
        // and alignment.
        bool wall = obj.CompareTag("WALL");
        if (wall && polyinfo != null)
        {
            Quaternion q = Quaternion.FromToRotation(polyinfo.polyNormal, Vector3.up);
            List<Vector3> np = new List<Vector3>(polyinfo.polygon);
            Vector3 center = AnalyticGeometry3D.CalcCenter(np.ToArray());
            for (int i = 0; i < np.Count; i++)
                np[i] -= center;
            for (int i = 0; i < np.Count; i++)
                np[i] = q * np[i];
            Quaternion q2;
            if ((np[1] - np[0]).normalized == -Vector3.forward) q2 = new Quaternion(0f, 1f, 0f, 0f);
            else
                q2 = Quaternion.FromToRotation(np[1] - np[0], Vector3.forward);
            for (int i = 0; i < np.Count; i++)
                np[i] = q2 * np[i];
            Mesh mesh = new Mesh();
            mesh.vertices = np.ToArray();
            mesh.RecalculateBounds();
            uvs = Alchemy.MeshGenerator.T_BuildUV
                (
                mesh,
                new Vector2(info.matInfo.width, info.matInfo.height),
                new Vector2(info.matInfo.ofstX / 1000, info.matInfo.ofstY / 1000),
                info.matInfo.angle,
                info.matInfo.aliType
                );
        }
        else
        {
            switch (info.YZ_Type)
            {
                case YZ_type.KickingLine:
                case YZ_type.DecoratingLine:
                    uvs = Alchemy.MeshGenerator.T_BuildUVW(obj.GetComponent<MeshFilter>().mesh, 1, 1, 1);
                    break;
                default:
                    uvs = Alchemy.MeshGenerator.T_BuildUV
                    (
                    obj.GetComponent<MeshFilter>().mesh,
                    new Vector2(info.matInfo.width, info.matInfo.height),
                    new Vector2(info.matInfo.ofstX / 1000, info.matInfo.ofstY / 1000),
                    info.matInfo.angle,
                    info.matInfo.aliType
                    );
                    break;
            }
        }

        obj.GetComponent<MeshFilter>().mesh.uv = uvs;
        // Returns the texture just assigned, the same one as tex, which callers test against null.
        return mat.mainTexture;
    }

    /// <summary>
    /// Builds the surface texture for the record's pattern. Each case first cuts info.texs down to
    /// the number that pattern uses, then passes them with the object, the shared noBorderImage and
    /// the line width truncated to int (2.9 becomes 2). texs must hold at least that many entries;
    /// texturIds is not trimmed, so saved ids can outnumber stored textures.
    /// </summary>
    private static Texture CreareTileTex(YZInfo info)
    {
        switch (info.matInfo.programMapType)
        {
            // WuFengZhiPu is not generated: the first texture is used as it is.
            case ProgramMapType.WuFengZhiPu:
                info.texs = new List<Texture>() { info.texs[0],
                                             };
                return info.texs[0];
            // JiaoCuoPu, like most cases below, keeps exactly two textures; for a pattern pick
            // these are the first two loaded from GetIDs, in list order.
            case ProgramMapType.JiaoCuoPu:
                info.texs = new List<Texture>() { info.texs[0],
                                              info.texs[1],
                                             };
                return Alchemy.FloorTiledMgr.JiaoCuoPu(info.texs[0] as Texture2D, info.texs[1] as Texture2D, info.thisObj,  ref noBorderImage, (int)info.matInfo.lineWidth);
            case ProgramMapType.SanJiaoPu:
                info.texs = new List<Texture>() { info.texs[0],
                                              info.texs[1],
                                             };
                return Alchemy.FloorTiledMgr.SanJiaoPu(info.texs[0] as Texture2D, info.texs[1] as Texture2D, info.thisObj,  ref noBorderImage, (int)info.matInfo.lineWidth);
            case ProgramMapType.SanLiuJiuPu:
                info.texs = new List<Texture>() { info.texs[0],
                                             };
                return Alchemy.FloorTiledMgr.SanLiuJiuPu(info.texs[0] as Texture2D, info.thisObj , ref noBorderImage, (int)info.matInfo.lineWidth);
            case ProgramMapType.SanJiaoPu_2:
                info.texs = new List<Texture>() { info.texs[0],
                                              info.texs[1],
                                             };
                return Alchemy.FloorTiledMgr.SanJiaoPu_2(info.texs[0] as Texture2D, info.texs[1] as Texture2D, info.thisObj,  ref noBorderImage, (int)info.matInfo.lineWidth);
            case ProgramMapType.JianGePu:
                info.texs = new List<Texture>() { info.texs[0],
                                              info.texs[1],
                                             };
                return Alchemy.FloorTiledMgr.JianGePu(info.texs[0] as Texture2D, info.texs[1] as Texture2D, info.thisObj,  ref noBorderImage, (int)info.matInfo.lineWidth);
            case ProgramMapType.ZhiPu:
                info.texs = new List<Texture>() { info.texs[0],
                                             };
                return Alchemy.FloorTiledMgr.ZhiPu(info.texs[0] as Texture2D, info.thisObj, ref noBorderImage, (int)info.matInfo.lineWidth);
            case ProgramMapType.FengChePu:
                info.texs = new List<Texture>() { info.texs[0],
                                              info.texs[1],
                                             };
                return Alchemy.FloorTiledMgr.FengChePu(info.texs[0] as Texture2D, info.texs[1] as Texture2D, info.thisObj,  ref noBorderImage, (int)info.matInfo.lineWidth);
            case ProgramMapType.XuanFengPu:
                info.texs = new List<Texture>() { info.texs[0],
                                             };
                return Alchemy.FloorTiledMgr.XuanFengPu(info.texs[0] as Texture2D, info.thisObj, ref noBorderImage, (int)info.matInfo.lineWidth);
            case ProgramMapType.DaZhuanQianXiaoZhuan:
                info.texs = new List<Texture>() { info.texs[0],
                                              info.texs[1],
                                             };
                return Alchemy.FloorTiledMgr.DaZhuanQianXiaoZhuan(info.texs[0] as Texture2D, info.texs[1] as Texture2D, info.thisObj,  ref noBorderImage, (int)info.matInfo.lineWidth);
            case ProgramMapType.DaZhuanQianXiaoZhuan_201:
                info.texs = new List<Texture>() { info.texs[0],
                                              info.texs[1],
                                              info.texs[2],
                                             };
                return Alchemy.FloorTiledMgr.DaZhuanQianXiaoZhuan_201(
                    info.texs[0] as Texture2D,
                    info.texs[1] as Texture2D,
                    info.texs[2] as Texture2D,
                    info.thisObj, ref noBorderImage, (int)info.matInfo.lineWidth);
            case ProgramMapType.DaZhuanQianXiaoZhuan_202:
                info.texs = new List<Texture>() { info.texs[0],
                                              info.texs[1],
                                              info.texs[2],
                                             };
                return Alchemy.FloorTiledMgr.DaZhuanQianXiaoZhuan_202(
                    info.texs[0] as Texture2D,
                    info.texs[1] as Texture2D,
                    info.texs[2] as Texture2D,
                    info.thisObj, ref noBorderImage, (int)info.matInfo.lineWidth);
            case ProgramMapType.DaZhuanQianXiaoZhuan_301:
                info.texs = new List<Texture>() { info.texs[0],
                                              info.texs[1],
                                              info.texs[2],
                                             };
                return Alchemy.FloorTiledMgr.DaZhuanQianXiaoZhuan_301(
                    info.texs[0] as Texture2D,
                    info.texs[1] as Texture2D,
                    info.texs[2] as Texture2D,
                    info.thisObj, ref noBorderImage, (int)info.matInfo.lineWidth);
            case ProgramMapType.DaZhuanQianXiaoZhuan_302:
                info.texs = new List<Texture>() { info.texs[0],
                                              info.texs[1],
                                              info.texs[2],
                                             };
                return Alchemy.FloorTiledMgr.DaZhuanQianXiaoZhuan_302(
                    info.texs[0] as Texture2D,
                    info.texs[1] as Texture2D,
                    info.texs[2] as Texture2D,
                    info.thisObj, ref noBorderImage, (int)info.matInfo.lineWidth);
            case ProgramMapType.DaZhuanQianXiaoZhuan_303:
                info.texs = new List<Texture>() { info.texs[0],
                                              info.texs[1],
                                              info.texs[2],
                                             };
                return Alchemy.FloorTiledMgr.DaZhuanQianXiaoZhuan_303(
                    info.texs[0] as Texture2D,
                    info.texs[1] as Texture2D,
                    info.texs[2] as Texture2D,
                    info.thisObj, ref noBorderImage, (int)info.matInfo.lineWidth);
            case ProgramMapType.GongZiPu:
                info.texs = new List<Texture>() { info.texs[0],
                                             };
                return Alchemy.FloorTiledMgr.GongZiPu(info.texs[0] as Texture2D, info.thisObj, ref noBorderImage, (int)info.matInfo.lineWidth);
            case ProgramMapType.CuoWeiPu:
                info.texs = new List<Texture>() { info.texs[0],
                                              info.texs[1],
                                             };
                return Alchemy.FloorTiledMgr.CuoWeiPu(info.texs[0] as Texture2D, info.texs[1] as Texture2D, info.thisObj,  ref noBorderImage, (int)info.matInfo.lineWidth);
            case ProgramMapType.BianZhiPu:
                info.texs = new List<Texture>() { info.texs[0],
                                              info.texs[1],
                                             };
                return Alchemy.FloorTiledMgr.BianZhiPu(info.texs[0] as Texture2D, info.texs[1] as Texture2D, info.thisObj,  ref noBorderImage, (int)info.matInfo.lineWidth);
            case ProgramMapType.LiTiPu:
                info.texs = new List<Texture>() { info.texs[0],
                                              info.texs[1],
                                              info.texs[2],
                                             };
                return Alchemy.FloorTiledMgr.LiTiPu(
                    info.texs[0] as Texture2D,
                    info.texs[1] as Texture2D,
                    info.texs[2] as Texture2D,
                    info.thisObj, ref noBorderImage, (int)info.matInfo.lineWidth);
            case ProgramMapType.SanWeiYiTi:
                info.texs = new List<Texture>() { info.texs[0],
                                              info.texs[1],
                                              info.texs[2],
                                             };
                return Alchemy.FloorTiledMgr.SanWeiYiTi(
                     info.texs[0] as Texture2D,
                     info.texs[1] as Texture2D,
                     info.texs[2] as Texture2D,
                    info.thisObj, ref noBorderImage, (int)info.matInfo.lineWidth);
            case ProgramMapType.DaZhuanQianXiaoZhuan_304:
                info.texs = new List<Texture>() { info.texs[0],
                                              info.texs[1],
                                             };
                return Alchemy.FloorTiledMgr.DaZhuanQianXiaoZhuan_304(
                     info.texs[0] as Texture2D,
                     info.texs[1] as Texture2D,
                    info.thisObj, ref noBorderImage, (int)info.matInfo.lineWidth);

            case ProgramMapType.XingGuangCuiCan:
                info.texs = new List<Texture>() { info.texs[0],
                                              info.texs[1],
                                             };
                return Alchemy.FloorTiledMgr.XingGuangCuiCan(
                     info.texs[0] as Texture2D,
                     info.texs[1] as Texture2D,
                info.thisObj, ref noBorderImage, (int)info.matInfo.lineWidth);
            case ProgramMapType.FengChePu_2:
                info.texs = new List<Texture>() { info.texs[0],
                                              info.texs[1],
                                             };
                return Alchemy.FloorTiledMgr.FengChePu_2(
                    info.texs[0] as Texture2D,
                    info.texs[1] as Texture2D,
                    info.thisObj, ref noBorderImage, (int)info.matInfo.lineWidth);
            case ProgramMapType.pxcw_2_1:
                info.texs = new List<Texture>() { info.texs[0],
                                              info.texs[1],
                                             };
                return Alchemy.FloorTiledMgr.PingXingCuoWei21(
                     info.texs[0] as Texture2D,
                     info.texs[1] as Texture2D,
                    info.thisObj, ref noBorderImage, (int)info.matInfo.lineWidth);
            case ProgramMapType.jingzipu_2_1:
                info.texs = new List<Texture>() { info.texs[0],
                                              info.texs[1],
                                             };
                return Alchemy.FloorTiledMgr.JingZiPu21(
                     info.texs[0] as Texture2D,
                     info.texs[1] as Texture2D,
                    info.thisObj, ref noBorderImage, (int)info.matInfo.lineWidth);
            case ProgramMapType.jjxy:
                info.texs = new List<Texture>() { info.texs[0],
                                              info.texs[1],
                                             };
                return Alchemy.FloorTiledMgr.JinJinXiangYi(
                     info.texs[0] as Texture2D,
                     info.texs[1] as Texture2D,
                    info.thisObj, ref noBorderImage, (int)info.matInfo.lineWidth);
            case ProgramMapType.LiuJiaoPu:
                info.texs = new List<Texture>() { info.texs[0],
                                             };
                return Alchemy.FloorTiledMgr.LiuBianPu(info.texs[0] as Texture2D, info.thisObj, ref noBorderImage, (int)info.matInfo.lineWidth);
            case ProgramMapType.pingxingpu_1_1:
                info.texs = new List<Texture>() { info.texs[0],
                                              info.texs[1],
                                             };
                return Alchemy.FloorTiledMgr.PingXingPu1(
                     info.texs[0] as Texture2D,
                     info.texs[1] as Texture2D,
                    info.thisObj, ref noBorderImage, (int)info.matInfo.lineWidth);
            case ProgramMapType.tizipu_3:
                info.texs = new List<Texture>() { info.texs[0],
                                              info.texs[1],
                                             };
                return Alchemy.FloorTiledMgr.TiZiPu3(
                     info.texs[0] as Texture2D,
                     info.texs[1] as Texture2D,
                    info.thisObj, ref noBorderImage, (int)info.matInfo.lineWidth);
            case ProgramMapType.PingXingPu41111:
                info.texs = new List<Texture>() { info.texs[0],
                                              info.texs[1],
                                              info.texs[2],
                                              info.texs[3],
                                             };
                return Alchemy.FloorTiledMgr.PingXingPu41111(
                     info.texs[0] as Texture2D,
                     info.texs[1] as Texture2D,
                     info.texs[2] as Texture2D,
                     info.texs[3] as Texture2D,
                    info.thisObj, ref noBorderImage, (int)info.matInfo.lineWidth);
            case ProgramMapType.JiaoCuoPu282:
                info.texs = new List<Texture>() { info.texs[0],
                                              info.texs[1],
                                             };
                return Alchemy.FloorTiledMgr.JiaoCuoPu282(
                     info.texs[0] as Texture2D,
                     info.texs[1] as Texture2D,
                    info.thisObj, ref noBorderImage, (int)info.matInfo.lineWidth);
            case ProgramMapType.JiaoCuoPu3222:
                info.texs = new List<Texture>() { info.texs[0],
                                              info.texs[1],
                                              info.texs[2],
                                             };
                return Alchemy.FloorTiledMgr.JiaoCuoPu3222(
                     info.texs[0] as Texture2D,
                     info.texs[1] as Texture2D,
                     info.texs[2] as Texture2D,
                    info.thisObj, ref noBorderImage, (int)info.matInfo.lineWidth);
            case ProgramMapType.yugupin:
                info.texs = new List<Texture>() { info.texs[0],
                                              info.texs[1],
                                              info.texs[2],
                                             };
                return Alchemy.FloorTiledMgr.YuGuPin(
                     info.texs[0] as Texture2D,
                     info.texs[1] as Texture2D,
                     info.texs[2] as Texture2D,
                    info.thisObj, ref noBorderImage, (int)info.matInfo.lineWidth);
            case ProgramMapType.fengchepu_3_1:
                info.texs = new List<Texture>() { info.texs[0],
                                              info.texs[1],
                                              info.texs[2],
                                              info.texs[3],
                                              info.texs[4],
                                             };
                return Alchemy.FloorTiledMgr.FengChePu31(
                     info.texs[0] as Texture2D,
                     info.texs[1] as Texture2D,
                     info.texs[2] as Texture2D,
                     info.texs[3] as Texture2D,
                     info.texs[4] as Texture2D,
                    info.thisObj, ref noBorderImage, (int)info.matInfo.lineWidth);
            // The largest patterns here (this one and pingxingpu_7_1) read seven textures, the
            // size of GetIDs' default list.
            case ProgramMapType.fengchepu_3_2:
                info.texs = new List<Texture>() { info.texs[0],
                                              info.texs[1],
                                              info.texs[2],
                                              info.texs[3],
                                              info.texs[4],
                                              info.texs[5],
                                              info.texs[6],
                                             };
                return Alchemy.FloorTiledMgr.FengChePu32(
                     info.texs[0] as Texture2D,
                     info.texs[1] as Texture2D,
                     info.texs[2] as Texture2D,
                     info.texs[3] as Texture2D,
                     info.texs[4] as Texture2D,
                     info.texs[5] as Texture2D,
                     info.texs[6] as Texture2D,
                    info.thisObj, ref noBorderImage, (int)info.matInfo.lineWidth);
            case ProgramMapType.fengchepu_3:
                info.texs = new List<Texture>() { info.texs[0],
                                              info.texs[1],
                                             };
                return Alchemy.FloorTiledMgr.FengChePu3(
                     info.texs[0] as Texture2D,
                     info.texs[1] as Texture2D,
                    info.thisObj, ref noBorderImage, (int)info.matInfo.lineWidth);
            case ProgramMapType.fengchepu_4:
                info.texs = new List<Texture>() { info.texs[0],
                                              info.texs[1],
                                             };
                return Alchemy.FloorTiledMgr.FengChePu4(
                     info.texs[0] as Texture2D,
                     info.texs[1] as Texture2D,
                    info.thisObj, ref noBorderImage, (int)info.matInfo.lineWidth);
            case ProgramMapType.fengchepu_7:
                info.texs = new List<Texture>() { info.texs[0],
                                              info.texs[1],
                                             };
                return Alchemy.FloorTiledMgr.FengChePu7(
                     info.texs[0] as Texture2D,
                     info.texs[1] as Texture2D,
                    info.thisObj, ref noBorderImage, (int)info.matInfo.lineWidth);
            case ProgramMapType.fengchepu_8:
                info.texs = new List<Texture>() { info.texs[0],
                                              info.texs[1],
                                              info.texs[2],
                                              info.texs[3],
                                             };
                return Alchemy.FloorTiledMgr.FengChePu8(
                     info.texs[0] as Texture2D,
                     info.texs[1] as Texture2D,
                     info.texs[2] as Texture2D,
                     info.texs[3] as Texture2D,
                    info.thisObj, ref noBorderImage, (int)info.matInfo.lineWidth);


            case ProgramMapType.MoFang211://------------------------------//每片显示
                info.texs = new List<Texture>() { info.texs[0],
                                              info.texs[1],
                                             };
                return Alchemy.FloorTiledMgr.MoFangPu211(
                     info.texs[0] as Texture2D,
                     info.texs[1] as Texture2D,
                    info.thisObj, ref noBorderImage, (int)info.matInfo.lineWidth);
            case ProgramMapType.MoFang241:
                info.texs = new List<Texture>() { info.texs[0],
                                              info.texs[1],
                                             };
                return Alchemy.FloorTiledMgr.MoFangPu241(
                     info.texs[0] as Texture2D,
                     info.texs[1] as Texture2D,
                    info.thisObj, ref noBorderImage, (int)info.matInfo.lineWidth);
            case ProgramMapType.MoFang246:
                info.texs = new List<Texture>() { info.texs[0],
                                              info.texs[1],
                                             };
                return Alchemy.FloorTiledMgr.MoFangPu246(
                     info.texs[0] as Texture2D,
                     info.texs[1] as Texture2D,
                    info.thisObj, ref noBorderImage, (int)info.matInfo.lineWidth);
            case ProgramMapType.MoFang253:
                info.texs = new List<Texture>() { info.texs[0],
                                              info.texs[1],
                                             };
                return Alchemy.FloorTiledMgr.MoFangPu253(
                     info.texs[0] as Texture2D,
                     info.texs[1] as Texture2D,
                    info.thisObj, ref noBorderImage, (int)info.matInfo.lineWidth);
            case ProgramMapType.MoFang3184:
                info.texs = new List<Texture>() { info.texs[0],
                                              info.texs[1],
                                              info.texs[2],
                                             };
                return Alchemy.FloorTiledMgr.MoFangPu3184(
                     info.texs[0] as Texture2D,
                     info.texs[1] as Texture2D,
                     info.texs[2] as Texture2D,
                    info.thisObj, ref noBorderImage, (int)info.matInfo.lineWidth);
            case ProgramMapType.MoFang38122:
                info.texs = new List<Texture>() { info.texs[0],
                                              info.texs[1],
                                              info.texs[2],
                                             };
                return Alchemy.FloorTiledMgr.MoFangPu38122(
                     info.texs[0] as Texture2D,
                     info.texs[1] as Texture2D,
                     info.texs[2] as Texture2D,
                    info.thisObj, ref noBorderImage, (int)info.matInfo.lineWidth);
            case ProgramMapType.MoFang3984:
                info.texs = new List<Texture>() { info.texs[0],
                                              info.texs[1],
                                              info.texs[2],
                                             };
                return Alchemy.FloorTiledMgr.MoFangPu3984(
                     info.texs[0] as Texture2D,
                     info.texs[1] as Texture2D,
                     info.texs[2] as Texture2D,
                    info.thisObj, ref noBorderImage, (int)info.matInfo.lineWidth);
            case ProgramMapType.spgzp_1:
                info.texs = new List<Texture>() { info.texs[0],
                                              info.texs[1],
                                             };
                return Alchemy.FloorTiledMgr.ShuangPinGongZi1(
                     info.texs[0] as Texture2D,
                     info.texs[1] as Texture2D,
                    info.thisObj, ref noBorderImage, (int)info.matInfo.lineWidth);
            case ProgramMapType.spgzp_2:
                info.texs = new List<Texture>() { info.texs[0],
                                              info.texs[1],
                                             };
                return Alchemy.FloorTiledMgr.ShuangPinGongZi2(
                     info.texs[0] as Texture2D,
                     info.texs[1] as Texture2D,
                    info.thisObj, ref noBorderImage, (int)info.matInfo.lineWidth);
            case ProgramMapType.hsp_1:
                info.texs = new List<Texture>() { info.texs[0],
                                              info.texs[1],
                                             };
                return Alchemy.FloorTiledMgr.HengShuPin1(
                     info.texs[0] as Texture2D,
                     info.texs[1] as Texture2D,
                    info.thisObj, ref noBorderImage, (int)info.matInfo.lineWidth);
            case ProgramMapType.tizipu_2:
                info.texs = new List<Texture>() { info.texs[0],
                                              info.texs[1],
                                              info.texs[2],
                                             };
                return Alchemy.FloorTiledMgr.TiZiPu2(
                     info.texs[0] as Texture2D,
                     info.texs[1] as Texture2D,
                     info.texs[2] as Texture2D,
                    info.thisObj, ref noBorderImage, (int)info.matInfo.lineWidth);
            case ProgramMapType.TiZiPu4:
                info.texs = new List<Texture>() { info.texs[0],
                                              info.texs[1],
                                              info.texs[2],
                                             };
                return Alchemy.FloorTiledMgr.TiZiPu4(
                     info.texs[0] as Texture2D,
                     info.texs[1] as Texture2D,
                     info.texs[2] as Texture2D,
                    info.thisObj, ref noBorderImage, (int)info.matInfo.lineWidth);
            case ProgramMapType.TiZiPu5:
                info.texs = new List<Texture>() { info.texs[0],
                                              info.texs[1],
                                              info.texs[2],
                                             };
                return Alchemy.FloorTiledMgr.TiZiPu5(
                     info.texs[0] as Texture2D,
                     info.texs[1] as Texture2D,
                     info.texs[2] as Texture2D,
                    info.thisObj, ref noBorderImage, (int)info.matInfo.lineWidth);
            case ProgramMapType.TiZiPu7:
                info.texs = new List<Texture>() { info.texs[0],
                                              info.texs[1],
                                              info.texs[2],
                                             };
                return Alchemy.FloorTiledMgr.TiZiPu7(
                     info.texs[0] as Texture2D,
                     info.texs[1] as Texture2D,
                     info.texs[2] as Texture2D,
                    info.thisObj, ref noBorderImage, (int)info.matInfo.lineWidth);
            case ProgramMapType.TiZiPu8:
                info.texs = new List<Texture>() { info.texs[0],
                                              info.texs[1],
                                              info.texs[2],
                                              info.texs[3],
                                             };
                return Alchemy.FloorTiledMgr.TiZiPu8(
                     info.texs[0] as Texture2D,
                     info.texs[1] as Texture2D,
                     info.texs[2] as Texture2D,
                    info.texs[3] as Texture2D,
                    info.thisObj, ref noBorderImage, (int)info.matInfo.lineWidth);
            case ProgramMapType.JiaoCuoPu211:
                info.texs = new List<Texture>() { info.texs[0],
                                              info.texs[1],
                                             };
                return Alchemy.FloorTiledMgr.JiaoCuoPu211(
                     info.texs[0] as Texture2D,
                     info.texs[1] as Texture2D,
                    info.thisObj, ref noBorderImage, (int)info.matInfo.lineWidth);
            case ProgramMapType.JiaoCuoPu222:
                info.texs = new List<Texture>() { info.texs[0],
                                              info.texs[1],
                                             };
                return Alchemy.FloorTiledMgr.JiaoCuoPu222(
                     info.texs[0] as Texture2D,
                     info.texs[1] as Texture2D,
                    info.thisObj, ref noBorderImage, (int)info.matInfo.lineWidth);
            case ProgramMapType.JiaoCuoPu242:
                info.texs = new List<Texture>() { info.texs[0],
                                              info.texs[1],
                                             };
                return Alchemy.FloorTiledMgr.JiaoCuoPu242(
                     info.texs[0] as Texture2D,
                     info.texs[1] as Texture2D,
                    info.thisObj, ref noBorderImage, (int)info.matInfo.lineWidth);
            case ProgramMapType.JiaoCuoPu281:
                info.texs = new List<Texture>() { info.texs[0],
                                              info.texs[1],
                                             };
                return Alchemy.FloorTiledMgr.JiaoCuoPu281(
                     info.texs[0] as Texture2D,
                     info.texs[1] as Texture2D,
                    info.thisObj, ref noBorderImage, (int)info.matInfo.lineWidth);
            case ProgramMapType.jinzipu:
                info.texs = new List<Texture>() { info.texs[0],
                                              info.texs[1],
                                              info.texs[2],
                                             };
                return Alchemy.FloorTiledMgr.JingZiPu31(
                     info.texs[0] as Texture2D,
                     info.texs[1] as Texture2D,
                     info.texs[2] as Texture2D,
                    info.thisObj, ref noBorderImage, (int)info.matInfo.lineWidth);
            case ProgramMapType.hsp_2:
                info.texs = new List<Texture>() { info.texs[0],
                                              info.texs[1],
                                              info.texs[2],
                                              info.texs[3],
                                             };
                return Alchemy.FloorTiledMgr.HengShuPu25(
                     info.texs[0] as Texture2D,
                     info.texs[1] as Texture2D,
                     info.texs[2] as Texture2D,
                     info.texs[3] as Texture2D,
                    info.thisObj, ref noBorderImage, (int)info.matInfo.lineWidth);
            case ProgramMapType.hsp_3:
                info.texs = new List<Texture>() { info.texs[0],
                                              info.texs[1],
                                             };
                return Alchemy.FloorTiledMgr.HengShuPu32(
                     info.texs[0] as Texture2D,
                     info.texs[1] as Texture2D,
                    info.thisObj, ref noBorderImage, (int)info.matInfo.lineWidth);
            case ProgramMapType.hsp_4:
                info.texs = new List<Texture>() { info.texs[0],
                                              info.texs[1],
                                             };
                return Alchemy.FloorTiledMgr.HengShuPu43(
                     info.texs[0] as Texture2D,
                     info.texs[1] as Texture2D,
                    info.thisObj, ref noBorderImage, (int)info.matInfo.lineWidth);
            case ProgramMapType.SanWeiYiTi_2:
                info.texs = new List<Texture>() { info.texs[0],
                                              info.texs[1],
                                              info.texs[2],
                                             };
                return Alchemy.FloorTiledMgr.SanWeiYiTi2(
                     info.texs[0] as Texture2D,
                     info.texs[1] as Texture2D,
                     info.texs[2] as Texture2D,
                    info.thisObj, ref noBorderImage, (int)info.matInfo.lineWidth);
            case ProgramMapType.pingxingpu_7_1:
                info.texs = new List<Texture>() { info.texs[0],
                                              info.texs[1],
                                              info.texs[2],
                                              info.texs[3],
                                              info.texs[4],
                                              info.texs[5],
                                              info.texs[6],
                                             };
                return Alchemy.FloorTiledMgr.PingXing71(
                     info.texs[0] as Texture2D,
                     info.texs[1] as Texture2D,
                     info.texs[2] as Texture2D,
                     info.texs[3] as Texture2D,
                     info.texs[4] as Texture2D,
                     info.texs[5] as Texture2D,
                     info.texs[6] as Texture2D,
                    info.thisObj, ref noBorderImage, (int)info.matInfo.lineWidth);
            case ProgramMapType.SanJiaoXingPuFa3:
                info.texs = new List<Texture>() { info.texs[0],
                                              info.texs[1],
                                             };
                return Alchemy.FloorTiledMgr.SanJiaoXingPuFa3(
                     info.texs[0] as Texture2D,
                     info.texs[1] as Texture2D,
                    info.thisObj, ref noBorderImage, (int)info.matInfo.lineWidth);
            case ProgramMapType.FengChePuQianXiaoZhuan304:
                info.texs = new List<Texture>() { info.texs[0],
                                              info.texs[1],
                                              info.texs[2],
                                             };
                return Alchemy.FloorTiledMgr.FengCheQianXiaoZhuan3448(
                     info.texs[0] as Texture2D,
                     info.texs[1] as Texture2D,
                     info.texs[2] as Texture2D,
                    info.thisObj, ref noBorderImage, (int)info.matInfo.lineWidth);
            case ProgramMapType.tizipu_shuang:
                info.texs = new List<Texture>() { info.texs[0],
                                              info.texs[1],
                                             };
                return Alchemy.FloorTiledMgr.TiZiPuShuang(
                     info.texs[0] as Texture2D,
                     info.texs[1] as Texture2D,
                    info.thisObj, ref noBorderImage, (int)info.matInfo.lineWidth);

            case ProgramMapType.PingXingPu223:
                info.texs = new List<Texture>() { info.texs[0],
                                              info.texs[1],
                                             };
                return Alchemy.FloorTiledMgr.PingXingPu223(
                     info.texs[0] as Texture2D,
                     info.texs[1] as Texture2D,
                    info.thisObj, ref noBorderImage, (int)info.matInfo.lineWidth);
            case ProgramMapType.PingXingPu3511:
                info.texs = new List<Texture>() { info.texs[0],
                                              info.texs[1],
                                              info.texs[2],
                                             };
                return Alchemy.FloorTiledMgr.PingXingPu3511(
                     info.texs[0] as Texture2D,
                     info.texs[1] as Texture2D,
                     info.texs[2] as Texture2D,
                    info.thisObj, ref noBorderImage, (int)info.matInfo.lineWidth);
            case ProgramMapType.PingXingPu221:
                info.texs = new List<Texture>() { info.texs[0],
                                              info.texs[1],
                                             };
                return Alchemy.FloorTiledMgr.PingXingPu221(
                     info.texs[0] as Texture2D,
                     info.texs[1] as Texture2D,
                    info.thisObj, ref noBorderImage, (int)info.matInfo.lineWidth);
            case ProgramMapType.DaZhuanQianXiaoSanJiaoZhuan:
                info.texs = new List<Texture>() { info.texs[0],
                                              info.texs[1],
                                              info.texs[2],
                                             };
                return Alchemy.FloorTiledMgr.DaZhuanQianXiaoSanJiaoZhuan(
                     info.texs[0] as Texture2D,
                     info.texs[1] as Texture2D,
                     info.texs[2] as Texture2D,
                    info.thisObj, ref noBorderImage, (int)info.matInfo.lineWidth);
            case ProgramMapType.XingGuangCuiCan_2:
                info.texs = new List<Texture>() { info.texs[0],
                                              info.texs[1],
                                              info.texs[2],
                                             };
                return Alchemy.FloorTiledMgr.XingGuangCuiCan2(
                     info.texs[0] as Texture2D,
                     info.texs[1] as Texture2D,
                     info.texs[2] as Texture2D,
                    info.thisObj, ref noBorderImage, (int)info.matInfo.lineWidth);
            case ProgramMapType.MoFang_JuXing_1:
                info.texs = new List<Texture>() { info.texs[0],
                                              info.texs[1],
                                              info.texs[2],
                                              info.texs[3],
                                             };
                return Alchemy.FloorTiledMgr.MoFangJuXing1(
                     info.texs[0] as Texture2D,
                     info.texs[1] as Texture2D,
                     info.texs[2] as Texture2D,
                     info.texs[3] as Texture2D,
                    info.thisObj, ref noBorderImage, (int)info.matInfo.lineWidth);
            case ProgramMapType.MoFang_JuXing_2:
                info.texs = new List<Texture>() { info.texs[0],
                                              info.texs[1],
                                              info.texs[2],
                                             };
                return Alchemy.FloorTiledMgr.MoFangJuXing2(
                     info.texs[0] as Texture2D,
                     info.texs[1] as Texture2D,
                     info.texs[2] as Texture2D,
                    info.thisObj, ref noBorderImage, (int)info.matInfo.lineWidth);
            // Patterns without a case here, such as BoDao_WuJiaoZhuan, which GetIDs does list,
            // fall back to the first texture, or to null when there is none, which makes SetMat
            // skip the object.
            default:
                if (info.texs != null && info.texs.Count > 0)
                {
                    return info.texs[0];
                }
                else
                {
                    return null;
                }
        }
    }
    #endregion
    #region 贴图

    /// <summary>
    /// Gives the texture id strings DownTex loads for a pattern pick. For each listed pattern that
    /// CreareTileTex also handles, the count matches what it reads (e.g. ZhiPu one, CuoWeiPu two,
    /// the DaZhuanQianXiaoZhuan 201 to 303 variants three).
    /// </summary>
    private static string[] GetIDs(ProgramMapType type)
    {
        switch (type)
        {
            case ProgramMapType.ZhiPu: return new string[] { "4754" };
            case ProgramMapType.JianGePu: return new string[] { "4253", "4257" };
            case ProgramMapType.SanLiuJiuPu: return new string[] { "4253" };
            case ProgramMapType.FengChePu: return new string[] { "4763", "4764" };
            case ProgramMapType.SanJiaoPu: return new string[] { "4253", "4257" };
            case ProgramMapType.SanJiaoPu_2: return new string[] { "4253", "4257" };
            case ProgramMapType.JiaoCuoPu: return new string[] { "4253", "4257" };
            case ProgramMapType.XuanFengPu: return new string[] { "4429" };
            case ProgramMapType.DaZhuanQianXiaoZhuan: return new string[] { "4663", "4662" };
            case ProgramMapType.DaZhuanQianXiaoZhuan_201: return new string[] { "4264", "4297", "4293" };
            case ProgramMapType.DaZhuanQianXiaoZhuan_202: return new string[] { "4267", "4297", "4293" };
            case ProgramMapType.DaZhuanQianXiaoZhuan_301: return new string[] { "4270", "4297", "4293" };
            case ProgramMapType.DaZhuanQianXiaoZhuan_302: return new string[] { "4273", "4297", "4293" };
            case ProgramMapType.DaZhuanQianXiaoZhuan_303: return new string[] { "4276", "4297", "4293" };
            case ProgramMapType.LiTiPu: return new string[] { "4276", "4297", "4293" };
            case ProgramMapType.SanWeiYiTi: return new string[] { "4276", "4297", "4293" };
            case ProgramMapType.GongZiPu: return new string[] { "4763" };
            case ProgramMapType.CuoWeiPu: return new string[] { "4380", "4381" };
            case ProgramMapType.BianZhiPu: return new string[] { "4253", "4257" };
            case ProgramMapType.DaZhuanQianXiaoZhuan_304: return new string[] { "4253", "4257" };
            case ProgramMapType.XingGuangCuiCan: return new string[] { "4253", "4257" };
            case ProgramMapType.FengChePu_2: return new string[] { "4253", "4257" };
            case ProgramMapType.BoDao_WuJiaoZhuan:return new string[] { "5668" };
            // The default list has seven ids, enough for the seven-texture patterns in
            // CreareTileTex; patterns that read fewer keep only the first ones.
            default: return new string[] { "4276", "4297", "4293", "4253", "4257", "4267", "4662" };
        }
    }
    #endregion
    #region 物件图生成
    /// <summary>
    /// 生成顶脚线
    /// </summary>
    /// <param name="hit"></param>
    /// <param name="json"></param>
    /// <returns></returns>
    private static GameObject CeilingLine(RaycastHit hit, JsonData json)
    {
        // Builds a crown line for the room under the hit: the item's cross-section from json is
        // swept round the room outline at wall height. Returns null, after a tip, when the point
        // is in no room.
        Vector2[] profiles = GetProfile(json);
        AnalyticGeometry2D.Point roomId;
        var eg = DrawHouseUnit.unique.CheckRoomPoly(hit.point, out roomId);
        if (eg == null)
        {
            CommonUtils.SetTips(true, "请点击房间内区域");
            return null;
        }
        // Outline points (x, y) become (x, wallHeight, y); e.g. (3, 4) with a wall height of 2.8
        // becomes (3, 2.8, 4).
        List<Vector3> _pos = new List<Vector3>(eg.Count);
        for (int i = 0; i < eg.Count; i++)
            _pos.Add(new Vector3(eg[i].x, DHConfig.wallHeight, eg[i].y));
        // Outlines with positive signed area are reversed so every path has the same winding
        // before lofting, and a closing point equal to the first is added when missing.
        if (AnalyticGeometry2D.Polygon.Area(eg) > 0) _pos.Reverse();
        if (_pos[0] != _pos[_pos.Count - 1]) _pos.Add(_pos[0]);
        // Each line gets its own instance of Materials/Mat, grey and non-metallic, so changing it
        // does not affect other objects using the asset.
        Material mat = GameObject.Instantiate(Resources.Load("Materials/Mat")) as Material;
        mat.color = new Color(0.75f, 0.75f, 0.75f);
        mat.SetFloat("_Metallic", 0);
        mat.SetFloat("_Glossiness", 0);
        // The name joins the truncated room point coordinates: roomId (3.7, 12.2) gives
        // CeilingLine_312. Smoothing runs in a separate coroutine, and the collider shares the
        // mesh so raycasts can hit the line.
        GameObject _obj = Alchemy.MeshGenerator.T_Lofting(_pos.ToArray(), profiles, mat, Vector3.down, "CeilingLine_" + (int)roomId.x + ((int)roomId.y));
        SystemEvt.StartCoroutineAction(Alchemy.MeshGenerator.SmoothMesh(_obj.GetComponent<MeshFilter>().mesh, 30));
        _obj.layer = LayerMask.NameToLayer("RoofLayer");
        _obj.tag = "Ceil_DingJiaoXian";
        _obj.AddComponent<ObjectMeta>();
        _obj.AddComponent<MeshCollider>().sharedMesh = _obj.GetComponent<MeshFilter>().mesh;
        return _obj;
    }
    /// <summary>
    /// 装饰线
    /// </summary>
    /// <param name="hitObj"></param>
    /// <param name="hit"></param>
    /// <param name="clickMode"></param>
    private static void DecoratingLine(GameObject hitObj, RaycastHit hit, Enums.LMClickType clickMode)
    {
        // Builds a decorating line along the outline in the pressed object's PolygonInfo, swept
        // with the picked item's profile. The outline is closed and, as hasPoly is true, reversed
        // when its signed area is negative. Objects without PolygonInfo get a tip instead.
        bool hasPoly = true;
        PolygonInfo info = hitObj.GetComponent<PolygonInfo>();
        if (info != null)
        {
            List<Vector3> _pos = new List<Vector3>(info.polygon);
            if (_pos[0] != _pos[_pos.Count - 1]) _pos.Add(_pos[0]);
            if (AnalyticGeometry2D.Polygon.Area(_pos) < 0f)
            {
                if (hasPoly) _pos.Reverse();
            }
            else
            {
                if (!hasPoly) _pos.Reverse();
            }
            GameObject lineObj = CreateDecoratObj(textures, _pos.ToArray(), hit);
            // Parented with worldPositionStays false and placed at local zero, so the line sits at
            // its parent's origin; it also takes the parent's layer.
            lineObj.transform.SetParent(hitObj.transform, false);
            lineObj.layer = hitObj.layer;
            lineObj.transform.localPosition = Vector3.zero;
            YZInfo lineInfo = new YZInfo
                (
                new List<Texture>(textures),
                lineObj,
                YZ_type.DecoratingLine,
                Enums.AlignmentType.LeftUp,
                0.0f,
                0.0f,
                0.0f
                )
            { texturIds = new List<string>(Ids) };

            // The name is DecoratingLine_ plus the pressed object's name (set in
            // CreateDecoratObj), so a second line on the same surface replaces the first, as with
            // kicking lines.
            if (MatData.yzInfo.ContainsKey(lineObj.name))
            {
                GameObject.DestroyImmediate(MatData.yzInfo[lineObj.name].thisObj);
                if (MatData.yzInfo.ContainsKey(lineObj.name)) MatData.yzInfo.Remove(lineObj.name);
                MatData.yzInfo.Add(lineObj.name, lineInfo);
            }
            else
                MatData.yzInfo.Add(lineObj.name, lineInfo);
            // SetMat sees a DecoratingLine record, so it maps UVs with plain UVW scale 1 rather
            // than the pattern mapping.
            SetMat(lineInfo, lineObj);

            lineInfo.profileTex = tmpTex;
            // The panel category follows the mode the line was placed in, so yz and cell lines
            // open the line-section panel under their own type.
            if (clickMode == Enums.LMClickType.DecoratingLine)
            {
                CommInter.OnOpenWindow(PanelName.UILineSection, new UILineSectionData(
               lineInfo,
               CommIngType.yz_DecoratingLine,
               null
               ), true
           );
            }
            else if (clickMode == LMClickType.cell_DecoratingLine)
            {
                CommInter.OnOpenWindow(PanelName.UILineSection, new UILineSectionData(
             lineInfo,
             CommIngType.cell_DecoratingLine,
             null
             ), true
         );
            }
        }
        else
        {
            CommonUtils.SetTips(true, "此区域无法生成装饰线条");
        }
        // Cursor and pick are reset whether or not a line was built.
        MouseController.SetMouseCursor(null, EnumList.MouseStyle.None);
        MouseController.FinishOperate();
        clickType = Enums.LMClickType.None;
    }
    /// <summary>
    /// Reads the cross-section from json["package"], a JSON array string of points with x and y.
    /// E.g. [{"x":"0","y":"0"},{"x":"0.02","y":"0.05"}] gives (0,0) and (0.02,0.05). float.Parse
    /// follows the current culture, and a non-numeric value throws.
    /// </summary>
    private static Vector2[] GetProfile(JsonData json)
    {
        JsonData jsondata = JsonMapper.ToObject(json["package"].ToString());
        Vector2[] profiles = new Vector2[jsondata.Count];
        for (int i = 0; i < jsondata.Count; i++)
        {
            profiles[i] = new Vector2(float.Parse(jsondata[i]["x"].ToString()),
                               float.Parse(jsondata[i]["y"].ToString())
                               );
        }
        return profiles;
    }
    /// <summary>
    /// 踢脚线
    /// </summary>
    /// <param name="_tex">贴图</param>
    /// <param name="roomIndex">roomid</param>
    /// <returns>物件</returns>
    private static GameObject KickingLine(Texture _tex, int roomIndex)
    {
        // Builds a room's kicking line: the room region is copied, closed, offset by minus half
        // the wall width, and lifted 0.01 above the floor before the sweep.
        List<AnalyticGeometry2D.Point> eg
            = new List<AnalyticGeometry2D.Point>(DrawHouseUnit.unique.regions[roomIndex]);
        if (eg[0] != eg[eg.Count - 1]) eg.Add(eg[0]);
        Vector2[] pos = AnalyticGeometry2D.Polygon.PolygonOffset(eg, -(DHConfig.wallWidth / 2));
        Vector3[] _pos = new Vector3[pos.Length];
        for (int i = 0; i < pos.Length; i++)
        {
            _pos[i] = new Vector3(pos[i].x, 0.01f, pos[i].y);
        }
        // Rectangular section 0.015 wide and 0.1 high, swept upward; the last point repeats the
        // first to close the section.
        Vector2[] profiles =
        {
                new Vector2(0.0f, 0.0f),
                new Vector2(0.0f, 0.1f),
                new Vector2(0.015f, 0.1f),
                new Vector2(0.015f, 0.0f),
                new Vector2(0f,0f)
            };
        // The line gets its own material instance; mainTexture is set only when a texture is
        // given, otherwise it is left as instantiated.
        Material mat = GameObject.Instantiate(Resources.Load("Materials/Mat")) as Material;
        if (_tex != null)
        {
            mat.mainTexture = _tex;
        }
        mat.SetFloat("_Metallic", 0.3f);
        mat.SetFloat("_Glossiness", 0.5f);
        // Named per room index, which ClickOnObj uses to replace an earlier line in the same room.
        GameObject lineObj = Alchemy.MeshGenerator.T_Lofting(_pos, profiles, mat, Vector3.up, "KickingLine_" + roomIndex);
        lineObj.layer = LayerMask.NameToLayer("FloorLayer");
        lineObj.tag = "YZ_KickingLine";
        lineObj.AddComponent<ObjectMeta>();
        lineObj.AddComponent<MeshCollider>().sharedMesh = lineObj.GetComponent<MeshFilter>().mesh;
        return lineObj;
    }
    private static GameObject CreateDecoratObj(List<Texture> _tex, Vector3[] path, RaycastHit hit)
    {
        // The profile comes from the static json, not a parameter, so it is the last picked
        // item's. Only the first texture is used, or null when the list is empty; the sweep
        // follows hit.normal.
        Vector2[] profiles = GetProfile(json);
        Material mat = GameObject.Instantiate(Resources.Load("Materials/Mat")) as Material;
        mat.color = new Color(0.8f, 0.8f, 0.8f);
        mat.SetFloat("_Metallic", 0.33f);
        mat.SetFloat("_Glossiness", 0.6f);

        Texture thisTex = null;
        if (_tex != null && _tex.Count != 0)
        {
            thisTex = _tex[0];
        }
        mat.mainTexture = thisTex;
        GameObject _decoratObj = Alchemy.MeshGenerator.T_Lofting(path, profiles, mat, hit.normal, "DecoratingLine_" + hit.collider.name);
        _decoratObj.tag = "YZ_DecoratingLine";
        SystemEvt.StartCoroutineAction(Alchemy.MeshGenerator.SmoothMesh(_decoratObj.GetComponent<MeshFilter>().mesh, 30));//计算误差较大
        _decoratObj.AddComponent<MeshCollider>().sharedMesh = _decoratObj.GetComponent<MeshFilter>().mesh;
        return _decoratObj;
    }


    /// <summary>
    /// Resets decoration across the scene: each recorded object that GameObject.Find can locate
    /// (active objects only) gets its first material back to origTex and unit-scale UVs, then every
    /// edit region is cleared and the region dictionary emptied. The yzInfo entries themselves
    /// stay.
    /// </summary>
    public static void Clear()
    {
        foreach (var arg in MatData.yzInfo)
        {
            GameObject obj = GameObject.Find(arg.Key);
            if (obj != null)
            {
                Material[] mat = obj.GetComponent<MeshRenderer>().materials;

                mat[0].mainTexture = arg.Value.origTex;
                arg.Value.mainTex = arg.Value.origTex;
                arg.Value.matInfo.width = 1;
                arg.Value.matInfo.height = 1;
                obj.GetComponent<MeshFilter>().mesh.uv =
                    Alchemy.MeshGenerator.T_BuildUVW(obj.GetComponent<MeshFilter>().mesh, arg.Value.matInfo.width, arg.Value.matInfo.height, arg.Value.matInfo.width);
            }
        }

        //清除全部编辑区域列表
        Dictionary<string, EditRegion>.Enumerator erei = EditRegion.allEdRegions.GetEnumerator();
        while (erei.MoveNext())
        {
            erei.Current.Value.Clear();
        }
        EditRegion.allEdRegions.Clear();
    }
    /// <summary>
    /// Serialises each yzInfo record as a dictionary of string lists: objName, floorTiledType (the
    /// ProgramMapType as an int), stitchingIDs (texturIds) and otherInfo. RestoreMat reads these
    /// same keys.
    /// </summary>
    public static List<Dictionary<string, List<string>>> SaveMatInfo()
    {
        List<Dictionary<string, List<string>>> jsonArry = new List<Dictionary<string, List<string>>>();
        foreach (var obj in MatData.yzInfo)
        {
            Dictionary<string, List<string>> jsonDict = new Dictionary<string, List<string>>();

            List<string> objName = new List<string>() { obj.Key };
            List<string> floorTiledType = new List<string>() { ((int)obj.Value.matInfo.programMapType).ToString() };
            jsonDict.Add("objName", objName);
            jsonDict.Add("floorTiledType", floorTiledType);
            List<string> ids = new List<string>();
            for (int i = 0; i < obj.Value.texturIds.Count; i++)
            {
                ids.Add(obj.Value.texturIds[i].ToString());
            }
            jsonDict.Add("stitchingIDs", ids);

            // Order matters: Restore reads index 0 alignment, 1 width, 2 height, 3 lineWidth, 4
            // ofstX, 5 ofstY, 6 angle, so change both together. Floats are written with ToString,
            // so reading them back needs the same culture.
            List<string> otherInfo
                = new List<string>()
                {
                    ((int)obj.Value.matInfo.aliType).ToString(),
                    obj.Value.matInfo.width.ToString(),
                    obj.Value.matInfo.height.ToString(),
                    obj.Value.matInfo.lineWidth.ToString(),
                    obj.Value.matInfo.ofstX.ToString(),
                    obj.Value.matInfo.ofstY.ToString(),
                    obj.Value.matInfo.angle.ToString()
                };
            jsonDict.Add("otherInfo", otherInfo);
            jsonArry.Add(jsonDict);
        }
        return jsonArry;
    }
    /// <summary>
    /// Replays saved records: per entry it parses the pattern type, ids and otherInfo numbers,
    /// finds the object by name under HouseMng.Root, and starts a Restore coroutine for it. Entries
    /// without stitchingIDs are skipped without a progress report. The loop does not yield until
    /// the end, so every Restore starts in the same frame.
    /// </summary>
    public static IEnumerator RestoreMat(JsonData jsondata)
    {
        for (int i = 0; i < jsondata.Count; i++)//遍历地面砖，墙
        {
            JsonData wallName = jsondata[i]["objName"][0];
            ProgramMapType tiledType = (ProgramMapType)int.Parse(jsondata[i]["floorTiledType"][0].ToString());
            string[] strs = null;
            if (ReadJSON.ContainsKey(jsondata[i], "stitchingIDs"))
            {
                strs = new string[jsondata[i]["stitchingIDs"].Count];
            }
            else
            {
                continue;
            }
            for (int j = 0; j < jsondata[i]["stitchingIDs"].Count; j++)
                strs[j] = jsondata[i]["stitchingIDs"][j].ToString();

            // otherInfo must hold at least seven numbers, as Restore reads indices 0 to 6; e.g.
            // ["0","1","1","2","250","0","90"] gives alignment 0, width 1, height 1, line width 2,
            // offsets 250 and 0, angle 90.
            float[] propts = new float[jsondata[i]["otherInfo"].Count];

            for (int j = 0; j < propts.Length; j++)
                propts[j] = float.Parse(jsondata[i]["otherInfo"][j].ToString());

            List<Transform> pList = new List<Transform>();
            var root = HouseMng.Root();
            // Lookup is by exact name in the house hierarchy; only the first match is restored.
            ShareFunction.FindChild(root, new HashSet<string>() { wallName.ToString() }, ref pList);
            if (pList.Count == 0)
            {
                // A missing object still advances the progress counter, so the count can reach the
                // total.
                Alchemy.UFrame.IsWaitForProgressEvt?.Invoke(++RegainHouseMgr.count, RegainHouseMgr.toltal);
            }
            else
            {
                SystemEvt.StartCoroutineAction(Restore(pList[0].gameObject, tiledType, strs, propts));
            }
        }
        yield return null;
    }
    /// <summary>
    /// Loads each saved id's texture in order, waiting an end of frame per step; a missing texture
    /// reports progress and abandons the object. Then it rebuilds a ProgramTex record from the
    /// saved values and pattern type, applies it with SetMat and reports progress.
    /// </summary>
    private static IEnumerator Restore(GameObject obj, ProgramMapType tiledType, string[] strs, float[] propts)
    {
        if (obj == null)
        {
            Debug.Log(null);
            Alchemy.UFrame.IsWaitForProgressEvt?.Invoke(++RegainHouseMgr.count, RegainHouseMgr.toltal);
            yield return null;
        }
        List<Texture> texs = new List<Texture>();
        YZ_type YZtype = YZ_type.ProgramTex;
        List<string> ids = new List<string>();
        for (int i = 0; i < strs.Length; i++)
        {
            ids.Add(strs[i]);
            var ie = Alchemy.MatData.GetTextur(int.Parse(strs[i]));
            while (ie.MoveNext())
            {
                yield return Message_Deal.IEwaitForEndOfFrame;
            }
            if (ie.Current == null)
            {
                Debug.Log(null);
                Alchemy.UFrame.IsWaitForProgressEvt?.Invoke(++RegainHouseMgr.count, RegainHouseMgr.toltal);
                yield break;
            }
            texs.Add(ie.Current as Texture);
            SystemEvt.StopCorouttineAction(ie);
        }

        // The float alignment is cast through int to the enum, e.g. 2.0 gives AlignmentType value
        // 2.
        AlignmentType aliType = (AlignmentType)(int)propts[0];
        float ofx = propts[4];
        float ofy = propts[5];
        float angle = propts[6];
        float lineWid = propts[3];
        float width = propts[1];
        float height = propts[2];

        YZInfo info = new YZInfo
        (
        texs,
        obj,
        YZtype,
        aliType,
        ofx,
        ofy,
        angle,
        lineWid,
        width,
        height,
        null
        )
        { texturIds = ids };
        info.matInfo.programMapType = tiledType;
        // SetMat stores the record in yzInfo under the object's name, unless the pattern yields no
        // texture.
        SetMat(info);//设置材质
        Alchemy.UFrame.IsWaitForProgressEvt?.Invoke(++RegainHouseMgr.count, RegainHouseMgr.toltal);
    }
    #endregion
}
