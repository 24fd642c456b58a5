using UnityEngine;

/// <summary>
/// 启动: builds what the first scene holds (the main camera, the event system and the UI) from their views,
/// then starts the program.
/// </summary>
public class GameStart : MonoBehaviour
{
    private void Awake()
    {
        Create("Scene/Main Camera");
        Create("Scene/EventSystem");
        GameObject ui = Create("Scene/UIRoot");
        ReceiveMessage.m_CanvasSizeDelta = ui.transform.Find("Canvas").GetComponent<RectTransform>().sizeDelta;
        gameObject.AddComponent<SystemEvt>();
    }

    private void Start()
    {
        SystemEvt.InitManager();
        SystemEvt.StartCoroutineAction(DHConfig.GetDefaultTex());
    }

    private static GameObject Create(string view)
    {
        GameObject go = Instantiate(Resources.Load<GameObject>(view));
        go.name = view.Substring(view.LastIndexOf('/') + 1);
        return go;
    }
}
