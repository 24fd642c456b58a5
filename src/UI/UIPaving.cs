using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 铺贴方式: while a surface is open for region editing, free laying starts tile mode.
/// </summary>
public class UIPaving : MonoBehaviour
{
    public Button freeMethod;

    private void Start()
    {
        MessageInterface<MessageDef.OnCutting>.msgHandler += arg => freeMethod.gameObject.SetActive(arg.arg_ison);
        freeMethod.onClick.AddListener(() => MessageInterface<MessageDef.IsPavingMethodMode>.Dispatch(new MessageDef.IsPavingMethodMode { arg_type = Enums.PavingMethodType.freeMethod }));
    }
}
