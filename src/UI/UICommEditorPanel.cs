using UnityEngine.UI;

/// <summary>
/// 通用编辑: move, copy or delete the tile clicked; each choice closes the panel.
/// </summary>
public class UICommEditorPanel : UIPanel
{
    public Button move;
    public Button copy;
    public Button delete;

    private UICommEditorData editor;

    private void Start()
    {
        move.onClick.AddListener(() => editor.onMove());
        copy.onClick.AddListener(() => editor.onCopy());
        delete.onClick.AddListener(() => editor.onDelete());
    }

    public override void OnOpen(object data)
    {
        editor = (UICommEditorData)data;
        transform.localPosition = editor.position;
    }
}
