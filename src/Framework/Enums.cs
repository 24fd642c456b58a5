/*
 * Declares the program's enumerations: drawing modes, snapping axes, nine-point alignment, edge
 * and paving kinds, rendering modes, the tile-laying patterns, the main modes, the catalogue areas
 * goods come from, and some enums with a single member. A member's number is its position from 0,
 * so the first member is also what an unset field holds.
 */
using System.Collections.Generic;

namespace Enums
{
    /// <summary>
    /// Mess.OnViewState sets Edit in the two-dimensional view and None in any other view, but only
    /// while no wall is being drawn.
    /// </summary>
    public enum DrawType
    {
        None,
        Free,
        Rect,
        Edit
    }

    public enum Axis
    {
        None,
        X,
        Y,
        XY
    }

    /// <summary>
    /// Nine anchors in reading order, top row first: a member's number is row × 3 + column,
    /// counting from 0, so CenterCenter is 1 × 3 + 1 = 4 and RightDown is 8.
    /// </summary>
    public enum AlignmentType
    {
        LeftUp,
        CenterUp,
        RightUp,
        LeftCenter,
        CenterCenter,
        RightCenter,
        LeftDown,
        CenterDown,
        RightDown
    }

    public enum EdgeType
    {
        normal,
        outLine,
        bodaLine,
        yaoLine
    }

    public enum PavingMethodType
    {
        /// <summary>
        /// MessageDef.IsPavingMethodMode carries one of these.
        /// </summary>
        none,
        Tiling,
        freeMethod
    }

    public enum RenderingMode
    {
        Opaque,
        Cutout,
        Fade,
        Transparent
    }

    public enum LMClickType
    {
        None,
        ProgramTex,
        Bodaxian,
        KickingLine,
        DecoratingLine,
        cell_DecoratingLine,
        dingjiaoxian
    }
}

/// <summary>
/// 拼法 (tile-laying pattern). Saved as its number, so the order is part of the save format; None (0) is no pattern.
/// </summary>
public enum ProgramMapType
{
    None,
    WuFengZhiPu,
    ZhiPu,
    JiaoCuoPu,
    SanJiaoPu,
    SanLiuJiuPu,
    SanJiaoPu_2,
    JianGePu,
    FengChePu,
    XuanFengPu,
    DaZhuanQianXiaoZhuan,
    DaZhuanQianXiaoZhuan_201,
    DaZhuanQianXiaoZhuan_202,
    DaZhuanQianXiaoZhuan_301,
    DaZhuanQianXiaoZhuan_302,
    DaZhuanQianXiaoZhuan_303,
    GongZiPu,
    CuoWeiPu,
    BianZhiPu,
    LiTiPu,
    SanWeiYiTi,
    DaZhuanQianXiaoZhuan_304,
    XingGuangCuiCan,
    FengChePu_2,
    pxcw_2_1,
    jingzipu_2_1,
    jjxy,
    LiuJiaoPu,
    pingxingpu_1_1,
    tizipu_3,
    PingXingPu41111,
    JiaoCuoPu282,
    JiaoCuoPu3222,
    yugupin,
    fengchepu_3_1,
    fengchepu_3_2,
    fengchepu_3,
    fengchepu_4,
    fengchepu_7,
    fengchepu_8,
    MoFang211,
    MoFang241,
    MoFang246,
    MoFang253,
    MoFang3184,
    MoFang38122,
    MoFang3984,
    spgzp_1,
    spgzp_2,
    hsp_1,
    tizipu_2,
    TiZiPu4,
    TiZiPu5,
    TiZiPu7,
    TiZiPu8,
    JiaoCuoPu211,
    JiaoCuoPu222,
    JiaoCuoPu242,
    JiaoCuoPu281,
    jinzipu,
    hsp_2,
    hsp_3,
    hsp_4,
    SanWeiYiTi_2,
    pingxingpu_7_1,
    SanJiaoXingPuFa3,
    FengChePuQianXiaoZhuan304,
    tizipu_shuang,
    PingXingPu223,
    PingXingPu3511,
    PingXingPu221,
    DaZhuanQianXiaoSanJiaoZhuan,
    XingGuangCuiCan_2,
    MoFang_JuXing_1,
    MoFang_JuXing_2,
    BoDao_WuJiaoZhuan
}

public enum YZ_type
{
    ProgramTex,
    Bodaxian_WuJiao,
    KickingLine,
    DingJiaoXian,
    DecoratingLine
}

/// <summary>
/// Message_Deal.IsTagType sets a state when it is switched on, and falls back to None only when the
/// state switched off is the current one.
/// </summary>
public enum MainState
{
    None,
    YingZhuang,
    Ceiling
}

/// <summary>
/// 当前的商品功能区 (the catalogue area the picked goods come from).
/// </summary>
public enum CommIngType
{
    /// <summary>
    /// MessageDef.IsCommTexture and UILineSectionData carry one of these.
    /// </summary>
    modelLibrary,
    CombinatorialLibrary,
    yz_ceramicTile,
    yz_grindingKnife,
    cell_koubian,
    yz_Bodaxian,
    yz_KickingLine,
    yz_DecoratingLine,
    cell_DecoratingLine,
    cell_dingjiaoxian,
    yz_WallCloth,
    yz_Carpet,
    yz_Floor,
    yz_wallpaper,
    cell_tuliao,
    cell_youqi
}

/// <summary>
/// Its only member, none, is 0.
/// </summary>
public enum ClassificationID
{
    none
}

public enum HuXingType
{
    draw,
    shapeDraw,
    doorWindow,
    jieGou
}

public enum AttrNameType
{
    struct_zhuzi,
    struct_hengliang,
    struct_ditai
}

public enum ClickModeType
{
    JieGou
}

public enum AxisPlane
{
    XY,
    XZ,
    YZ
}
