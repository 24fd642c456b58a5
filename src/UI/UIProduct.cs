/*
 * Fills the five fields from the selected model's attribute data without firing their events, then
 * binds every field so that finishing an edit in any one sends all five current values together as
 * one attribute message.
 */
using UnityEngine.UI;

/// <summary>
/// 模型属性面板: the selected model's width, depth, height, angle and height off the ground; an edited value
/// is sent back.
/// </summary>
public class UIProduct : UIPanel
{
    public InputField width;
    public InputField depth;
    public InputField hight;
    public InputField angle;
    public InputField offground;

    public override void OnOpen(object data)
    {
        var attribute = ((UIProductData)data).attribute;
        width.SetTextWithoutNotify(attribute.width.ToString());
        depth.SetTextWithoutNotify(attribute.depth.ToString());
        hight.SetTextWithoutNotify(attribute.hight.ToString());
        angle.SetTextWithoutNotify(attribute.angle.ToString());
        offground.SetTextWithoutNotify(attribute.offground.ToString());
        foreach (var field in new[] { width, depth, hight, angle, offground })
        {
            // Each open adds new listeners, so the old ones are cleared first; otherwise one edit
            // would send the message once per earlier open.
            field.onEndEdit.RemoveAllListeners();
            // All five texts are parsed as integers, not only the edited one: changing the angle
            // to 90 resends width, depth, height and offground as they stand.
            field.onEndEdit.AddListener(value => MessageInterface<MessageDef.OnYZAttribute>.Dispatch(new MessageDef.OnYZAttribute
            {
                width = int.Parse(width.text),
                depth = int.Parse(depth.text),
                hight = int.Parse(hight.text),
                angle = int.Parse(angle.text),
                offground = int.Parse(offground.text)
            }));
        }
    }
}
