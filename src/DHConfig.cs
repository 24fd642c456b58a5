/*
 * Holds shared drawing constants, materials and default textures for the house builder. Most
 * materials are copied from Resources assets by static field initializers when the class is first
 * used, so each field owns its own copy. Initial then colors them once and creates wallMat3D and
 * matDragLine, which stay null until it runs. GetDefaultTex is a coroutine that steps
 * MatData.GetTexturs over the ids in texs and stores the returned textures in floorTex, bodaTex
 * and yaoTex.
 */
using Enums;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DHConfig
{
    public static readonly float wallWidth = 0.12f;
    public static readonly float wallHeight = 2.9f;
    /// <summary>
    /// Points sit just above the wall tops: 2.9 + 0.005 = 2.905.
    /// </summary>
    public static readonly float pointHight = wallHeight + 0.005f;
    public static readonly float slOffset = 1.7f;
    public static readonly float slct1 = 0.15f;
    public static readonly float slct2 = 0.1f;
    public static readonly float InnerOutsideDis = 0.6f;

    /// <summary>
    /// Set at the end of Initial so that later calls return at once and do not recolor or re-create
    /// materials.
    /// </summary>
    private static bool initialed = false;
    public static Material wallMat3D;
    public static Material matDragLine;

    /// <summary>
    /// 点警告色
    /// </summary>
    public static Color32 pointWarrning = new Color32(225, 184, 50, 255);

    #region 材质
    /// <summary>
    /// Instantiate gives each field a separate copy of the loaded asset, so fields built from the
    /// same Standard or Gizm source can be colored independently.
    /// </summary>
    public static Material wallMat2D = GameObject.Instantiate(Resources.Load<Material>("Materials/Standard"));
    public static Material floorMat = GameObject.Instantiate(Resources.Load<Material>("Materials/Standard"));
    public static Material roofMat = GameObject.Instantiate(Resources.Load<Material>("Materials/Standard"));
    //绘制墙
    public static Material matAttackLine = GameObject.Instantiate(Resources.Load<Material>("Materials/Gizm"));                                                                      //吸附线条
    public static Material matDrawLine = GameObject.Instantiate(Resources.Load<Material>("Materials/Gizm"));                                                       //墙吸附线
    public static Material gridMat = GameObject.Instantiate(Resources.Load<Material>("Materials/gridMat"));
    public static Material sizeLineMat = GameObject.Instantiate(Resources.Load<Material>("Materials/Gizm"));                                                       //尺寸线墙
    public static Material pointMat = GameObject.Instantiate(Resources.Load<Material>("Materials/point_center"));
    //编辑
    public static Material matEdDrawLine = GameObject.Instantiate(Resources.Load<Material>("Materials/Gizm"));                                                	//选择线
    public static Material matEdAttackPoint = GameObject.Instantiate(Resources.Load<Material>("Materials/Gizm"));							//吸附点
    public static Material matEdAttackLine = GameObject.Instantiate(Resources.Load<Material>("Materials/Gizm"));									//吸附线
    #endregion

    #region 贴图
    public static int defaultFloorID = 1455;
    public static Texture2D floorTex = null;
    public static int defaultBodaID = 53174;
    public static Texture2D bodaTex = null;
    public static int defaultYaoID = 4004;
    public static Texture2D yaoTex = null;
    #endregion

    /// <summary>
    /// Built once from the three default ids. The ints are copied into the array, so changing a
    /// default id later does not change texs. Its order (floor, boda, yao) is the order in which
    /// GetDefaultTex reads the results back.
    /// </summary>
    public static int[] texs = new int[] { defaultFloorID, defaultBodaID, defaultYaoID };


    /// <summary>
    /// 初始化
    /// </summary>
    public static void Initial()
    {
        if (initialed) return;
        //新建墙体材质
        wallMat2D.color = new Color32(100, 100, 100, 255);
        // Copied after wallMat2D gets its color, so it keeps wallMat2D's other settings and then
        // takes a lighter color of its own.
        wallMat3D = GameObject.Instantiate(wallMat2D);
        wallMat3D.color = new Color32(210, 210, 210, 255);
        floorMat.color = new Color32(230, 230, 230, 255);
        roofMat.SetColor("_Color", new Color32(200, 200, 200, 255));
        roofMat.SetFloat("_Metallic", 0.05f);
        roofMat.SetFloat("_Glossiness", 0.01f);
        sizeLineMat.color = new Color32(0, 0, 0, 255);
        matDragLine = new Material(Shader.Find("Hidden/Internal-Colored"));
        // HideAndDontSave keeps this material out of the hierarchy and out of the
        // UnloadUnusedAssets call below.
        matDragLine.hideFlags = HideFlags.HideAndDontSave;
        matDragLine.color = new Color32(100, 100, 100, 255);
        matDrawLine.color = new Color32(178, 194, 234, 255);
        matAttackLine.color = new Color32(0, 0, 0, 255);
        matEdAttackPoint.color = new Color32(49, 77, 121, 255);
        matEdAttackLine.color = new Color32(49, 77, 121, 230);
        Resources.UnloadUnusedAssets();
        initialed = true;
    }
    public static IEnumerator GetDefaultTex()
    {
        var e = MatData.GetTexturs(texs);
        // Advances the inner enumerator one step per frame, waiting on
        // Message_Deal.IEwaitForEndOfFrame between steps.
        while (e.MoveNext())
        {
            yield return Message_Deal.IEwaitForEndOfFrame;
        }
        // Once MoveNext returns false, Current holds the last yielded value, which is expected to
        // be a Texture2D array in texs order: 0 floor, 1 boda, 2 yao.
        Texture2D[] textures = e.Current as Texture2D[];
        floorTex = textures[0];
        bodaTex = textures[1];
        yaoTex = textures[2];
        SystemEvt.StopCorouttineAction.Invoke(e);
    }
}
