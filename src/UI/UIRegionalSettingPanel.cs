/*
 * Shows a surface's material offsets, angle, alignment and grout width when opened, and turns each
 * edit into a message aimed at that surface's object. An edit to the offsets, angle or alignment
 * resends all four values together. The width goes in its own message. Swap sends the surface's
 * textures in reverse order as a new material list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 铺贴设置: a finished surface's offset (mm), angle, alignment and grout width, and swapping its tiles.
/// </summary>
public class UIRegionalSettingPanel : UIPanel
{
    public InputField offsetX;
    public InputField offsetY;
    public InputField angle;
    public InputField align;
    public InputField width;
    public Button swap;

    private YZInfo info;

    private void Start()
    {
        // Alignment is typed as the enum's integer value and cast back, matching how OnOpen writes
        // it.
        foreach (var field in new[] { offsetX, offsetY, angle, align })
            field.onEndEdit.AddListener(text => MessageInterface<MessageDef.OnEditorFloorTile>.Dispatch(new MessageDef.OnEditorFloorTile
            {
                arg_obj = info.thisObj,
                arg_x = float.Parse(offsetX.text),
                arg_y = float.Parse(offsetY.text),
                arg_angle = float.Parse(angle.text),
                arg_alignMent = (Enums.AlignmentType)int.Parse(align.text)
            }));
        width.onEndEdit.AddListener(text => MessageInterface<MessageDef.OnEditorWidthTile>.Dispatch(new MessageDef.OnEditorWidthTile { arg_obj = info.thisObj, arg_width = float.Parse(text) }));
        swap.onClick.AddListener(() =>
        {
            // The texture list is copied before it is reversed, so info.texs keeps its order; with
            // textures A, B the message carries B, A.
            var texs = new List<Texture>(info.texs);
            texs.Reverse();
            MessageInterface<MessageDef.OnReMaterial>.Dispatch(new MessageDef.OnReMaterial { arg_obj = info.thisObj, arg_texture = texs });
        });
    }

    public override void OnOpen(object data)
    {
        info = ((UIRegionalSettingData)data).info;
        offsetX.text = info.matInfo.ofstX.ToString();
        offsetY.text = info.matInfo.ofstY.ToString();
        angle.text = info.matInfo.angle.ToString();
        align.text = ((int)info.matInfo.aliType).ToString();
        width.text = info.matInfo.lineWidth.ToString();
    }
}
