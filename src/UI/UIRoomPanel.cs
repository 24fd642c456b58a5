using UnityEngine.UI;

/// <summary>
/// 房间命名面板: the name typed and confirmed goes to the room that opened the panel.
/// </summary>
public class UIRoomPanel : UIPanel
{
    public InputField nameInput;
    public Button confirmBtn;

    private void Start()
    {
        confirmBtn.onClick.AddListener(() => MessageInterface<MessageDef.OnRoomName>.Dispatch(new MessageDef.OnRoomName { arg_name = nameInput.text }));
    }
}
