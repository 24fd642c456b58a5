/*
 * Holds static hooks for door and window loading, cleanup, data source and init; Start invokes
 * Init, then lets coroutines be started through this component.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 系统事件动作
/// </summary>
public class SystemEvtAction : MonoBehaviour
{
    public static Action LoadDoorAndWindow;
    public static Action CleanData;
    public static Action<bool> GetAreDataOpen;//是否从网上获取数据
    public static Action Init;
    public static Action<IEnumerator> StartCoroutineAction;
    public static Action UpdateEvt;

    private void Start()
    {
        // Init has no null check, so it needs a subscriber before Start runs; coroutine requests
        // made during Init are not yet routed here.
        Init();
        StartCoroutineAction += AddStartCoroutineListen;
    }

    private void AddStartCoroutineListen(IEnumerator Fun)
    {
        StartCoroutine(Fun);
    }

    /// <summary>
    ///  大场景加载过程中一些Action 委托必须进行清空
    /// </summary>
    public static void CleanAction()
    {
        if (null != LoadDoorAndWindow)
            LoadDoorAndWindow = null;
    }
}
