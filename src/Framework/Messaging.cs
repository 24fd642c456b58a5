/*
 * Passes notifications between parts of the program that don't refer to each other. A sender
 * builds a MessageDef instance, and MessageInterface<T>.Dispatch hands it straight to every
 * handler on that type's channel. Mess updates the plan's drawing mode before it sends the view
 * change. Message_Deal holds shared values and the main-mode switch.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// One message channel per message class: handlers subscribe to msgHandler and Dispatch calls them at once.
/// </summary>
public static class MessageInterface<T>
{
    public delegate void MessageHandle(T arg);

    /// <summary>
    /// A static multicast delegate with one channel per T: a handler joins with += and leaves with
    /// -=, and the channel keeps every handler that never leaves.
    /// </summary>
    public static MessageHandle msgHandler;

    public static void Dispatch(T arg)
    {
        // With no subscriber the message is dropped. Handlers run synchronously in the order they
        // subscribed, so the sender continues only after all of them return.
        if (msgHandler != null)
            msgHandler(arg);
    }
}

/// <summary>
/// 消息定义
/// </summary>
public static class MessageDef
{
    public class OnViewState
    {
        public EnumList.ViewType arg_viewTypee;
    }

    public class OnRoomName
    {
        public string arg_name;
    }

    public class IsCommTexture
    {
        public string arg_id;
        public Texture arg_texture;
        public CommIngType arg_Type;
        public JsonData arg_jsondata;
    }

    public class IsOnlyTexture
    {
        public string arg_id;
        public Texture arg_texture;
        public CommData.CateGoryType arg_Type;
        public JsonData arg_jsondata;
    }

    public class OnProgrammeType
    {
        public ProgramMapType arg_type;
        public Texture2D arg_texrure;
    }

    public class OnEditorFloorTile
    {
        public GameObject arg_obj;
        public float arg_x;
        public float arg_y;
        public float arg_angle;
        public Enums.AlignmentType arg_alignMent;
    }

    public class OnEditorWidthTile
    {
        public GameObject arg_obj;
        public float arg_width;
    }

    public class OnReMaterial
    {
        public GameObject arg_obj;
        public List<Texture> arg_texture;
    }

    public class OnNotifyMatModif
    {
        public GameObject arg_obj;
        public Texture arg_texture;
    }

    public class IsPavingMethodMode
    {
        public Enums.PavingMethodType arg_type;
    }

    public class OnCutting
    {
        public bool arg_ison;
    }

    public class OnEditorInput
    {
    }

    public class OnYZAttribute
    {
        public int width;
        public int depth;
        public int hight;
        public int angle;
        public int offground;
        public Vector2 arg_width;
        public Vector2 arg_depth;
        public Vector2 arg_hight;
        public Vector2 arg_offground;
    }

    public class IsModel
    {
        public GameObject arg_obj;
    }

    public class OnOffground
    {
        public int offground;
    }

    public class OnRulerScale
    {
        public bool m_ison;
    }

    public class IsBrand
    {
        public string arg_id;
    }
}

/// <summary>
/// 消息发送
/// </summary>
public static class Mess
{
    public static void OnViewState(EnumList.ViewType view)
    {
        // The plan's corners and walls can be edited in the floor plan while no wall is being drawn.
        if (!DrawHouseUnit.Active)
            DrawHouseUnit.unique.drawType = view == EnumList.ViewType.TwoD ? Enums.DrawType.Edit : Enums.DrawType.None;
        // Dispatch comes after the drawing-mode change, so handlers already see the new drawType.
        MessageInterface<MessageDef.OnViewState>.Dispatch(new MessageDef.OnViewState { arg_viewTypee = view });
    }
}

/// <summary>
/// 消息处理
/// </summary>
public static class Message_Deal
{
    /// <summary>
    /// Coroutines reuse this one instance, so an end-of-frame wait allocates nothing new.
    /// </summary>
    public static readonly WaitForEndOfFrame IEwaitForEndOfFrame = new WaitForEndOfFrame();

    /// <summary>
    /// FloorLayerDataMgr.mDelFloorLayer accepts floors 1 to this value and lowers it by one per
    /// deletion, never below 1: deleting floor 2 of 3 leaves 2.
    /// </summary>
    public static int floorMaxID = 1;

    public static bool IsCloseDetails = true;

    /// <summary>
    /// 主功能标签: marks the main mode on or off.
    /// </summary>
    public static void IsTagType(bool on, MainState state)
    {
        // With YingZhuang on, IsTagType(false, Ceiling) changes nothing.
        if (on)
            EnumList.m_mainState = state;
        else if (EnumList.m_mainState == state)
            EnumList.m_mainState = MainState.None;
    }

    /// <summary>
    /// 画户型: switches to the floor plan and starts wall drawing.
    /// </summary>
    public static void OnDrawHouseHold()
    {
        // OnViewState sets drawType only while DrawHouseUnit is inactive, so calling it after
        // SetActive(true) would skip the switch to Edit.
        Mess.OnViewState(EnumList.ViewType.TwoD);
        DrawHouseUnit.SetActive(true);
    }
}
