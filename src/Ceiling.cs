/*
 * Enter and exit hooks for ceiling mode: both log, toggle the ceiling tag state and start or stop
 * HouseDeco.
 */
using UnityEngine;

public class Ceiling
{
    public static void Initialize()
    {
        Debug.Log("进入吊顶模式");
        Message_Deal.IsTagType(true, MainState.Ceiling);
        HouseDeco.Initialize();
    }
    public static void UnInitialize()
    {
        Debug.Log("退出吊顶模式");
        // Exiting first closes any open region edit.
        if (EditRegion.curEditRg != null)
            EditRegion.curEditRg.OnDownEditeBtn();
        Mess.OnViewState(EnumList.ViewType.ThreeD);
        Message_Deal.IsTagType(false, MainState.Ceiling);
        HouseDeco.UnInitialize();
    }
}
