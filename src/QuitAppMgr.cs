/*
 * Handles the Escape key. It ends an MVR rendering session if one is running; otherwise it closes
 * an enlarged texture if one is shown; otherwise it opens a dialog that asks whether to save
 * before quitting.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Alchemy;
using script.common;
/// <summary>
///  退出游戏处理方式
/// </summary>
public class QuitAppMgr
{
    /// <summary>
    /// 退出UI显示界面
    /// </summary>
    static GameObject QuitUI;
    static System.Action vk;
    static UICommonTipData.OnFunc1Btn vl;
    static UICommonTipData.OnFunc2Btn vm;
  
    public QuitAppMgr()
    {
    }
    public static void QuitApp()
    {
        // This tests a key press, so it has to be polled every frame.
        if (new QuickKeyCtr().KeyDown(KeyCode.Escape))
        {
            if (RenderCtrl.rendCtrl != null &&EnumList.payProject== EnumList.PayProjec.MVR)
            {
                SystemEvt.StartCoroutineAction(GameObject.Find("rendCtrl").GetComponent<RenderCtrl>().EndRend());
                VRCameraMgr.CloseVrSet();
                // Resetting the project type means the next Escape press reaches the other branch.
                EnumList.payProject = EnumList.PayProjec.NONE;
            }
            else
            {                
                // While the enlarged texture is shown, Escape closes it rather than asking to quit.
                if (EnumList._viewTex == EnumList.ViewTex.YES)
                {
                    RenderTexList.CloseBigTexture();
                }
                else
                {
                    CreateHintRect();
                }
            }
        }
    }
    /// <summary>
    /// 创建一个窗口
    /// </summary>
    static void CreateHintRect()
    {
        
        // One dialog callback quits at once; the other goes through Quit, which saves first.
        CommInter.OnOpenWindow(PanelName.UICommonTips,new UICommonTipData("温馨提示", "是否在关闭前保存对此场景的修改？", "如果不保存你的修改将要丢失", Alchemy.TipsType.saveAndQuit, null,() =>
        {
            Application.Quit();
        }, () =>
        {
            Quit();
        }, null),true,null,UIManager.UITrasType.DefUI);
    }
    private static void Quit()
    {
        // Application.Quit is passed as the action that UISave runs after saving, and the string
        // arguments are passed as they are.
        CommonUtils.UISave("78.5", "82.6", "2", "1", "1", "1", Application.Quit);
    }
}
