/*
 * Looks up the project's layer numbers by name once, when the class is first used. It combines
 * them into named bit masks, one bit per layer. Contain tests whether a layer's bit is set in a
 * mask.
 */
using UnityEngine;

public class LyMgr {
	#region 层级号
	/// <summary>
	/// NameToLayer returns -1 for a name the project does not define. C# uses only the low five
	/// bits of a shift count, so 1 &lt;&lt; -1 sets bit 31 in any mask built from that layer.
	/// </summary>
	public static readonly int L_Default = LayerMask.NameToLayer("Default");
	public static readonly int L_WallLayer = LayerMask.NameToLayer("WallLayer");
	public static readonly int L_FloorLayer = LayerMask.NameToLayer("FloorLayer");
	public static readonly int L_RoofLayer = LayerMask.NameToLayer("RoofLayer");
	public static readonly int L_Jiaju_wall = LayerMask.NameToLayer("Jiaju_wall");
	public static readonly int L_Jiaju_floor = LayerMask.NameToLayer("Jiaju_floor");
	public static readonly int L_Jiaju_roof = LayerMask.NameToLayer("Jiaju_roof");
	public static readonly int L_Tihuan_material = LayerMask.NameToLayer("Tihuan_material");

	public static readonly int L_DiMianLayer = LayerMask.NameToLayer("DiMianLayer");
	public static readonly int L_Tool = LayerMask.NameToLayer("Tool");
	public static readonly int L_Closet = LayerMask.NameToLayer("Closet");
	public static readonly int L_Frame = LayerMask.NameToLayer("Frame");
	public static readonly int L_Board = LayerMask.NameToLayer("Board");
	public static readonly int L_JiaoXian = LayerMask.NameToLayer("JiaoXian");
	 
	public static readonly int L_JieGou = LayerMask.NameToLayer("JieGou");
    public static readonly int L_Point = LayerMask.NameToLayer("Point");
	public static readonly int L_EditRegion = LayerMask.NameToLayer("EditRegion");

    #endregion

    #region 遮罩类型
    /// <summary>
    /// These masks are built after the layer fields because static fields initialize in textual
    /// order. Moved above them, each layer would still read 0, and every mask would collapse onto
    /// bit 0. For example, if the material layer were 8, Mask_TiHuan would be 1 &lt;&lt; 8 = 256.
    /// </summary>
    public static int Mask_2D = (1 << L_Point) | (1 << L_WallLayer) | (1 << L_FloorLayer) | (1 << L_DiMianLayer) | (1 << L_Default) | (1 << L_Tool) | (1 << L_JieGou) | (1 << L_Jiaju_floor) | (1 << L_Jiaju_wall) | (1 << L_Closet) | (1 << L_Frame) | (1 << L_Board);
    public static int Mask_Top = (1 << L_Point) | (1 << L_WallLayer) | (1 << L_RoofLayer) | (1 << L_DiMianLayer) | (1 << L_Tool) | (1 << L_Jiaju_roof);
    public static int Mask_TextureLayer = (1 << L_WallLayer ) | (1 << L_FloorLayer) | (1 << L_RoofLayer) | (1 << L_JieGou);
	public static int Mask_3D = (1 << L_Default) | (1 << L_JieGou) | (1 << L_WallLayer) | (1 << L_Jiaju_wall) | (1 << L_FloorLayer) | (1 << L_Jiaju_floor) | (1 << L_Tool) | (1 << L_Closet) | (1 << L_Frame) | (1 << L_Board) | (1 << L_JiaoXian);
	public static int Mask_My = (1 << L_Default) | (1 << L_JieGou) | (1 << L_WallLayer) | (1 << L_RoofLayer) | (1 << L_Jiaju_wall) | (1 << L_FloorLayer) | (1 << L_Jiaju_floor) | (1 << L_Jiaju_roof) | (1 << L_Tool) | (1 << L_Closet) | (1 << L_Frame) | (1 << L_Board) | (1 << L_JiaoXian);
    public static int Mask_TiHuan = (1 << L_Tihuan_material);
	public static int Mask_Guid = (1 << L_WallLayer) | (1 << L_FloorLayer);
	public static int Mask_Capture = (1 << L_Default) | (1 << L_WallLayer) | (1 << L_FloorLayer) | (1 << L_JieGou);
	public static int Mask_Furniture = (1 << L_Jiaju_floor) | (1 << L_Jiaju_roof) | (1 << L_Jiaju_wall);
	#endregion

	//层级号计算
	public static bool Contain (int mask, int layer){
		if ((1 << layer & mask) == (1 << layer)) {
			return true;
		} else {
			return false;
		}
	}

}
