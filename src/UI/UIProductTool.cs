/*
 * Routes clicks on each child button, and the model-tool controller's SelectType hook while
 * enabled, to one handler that works on the controller's selected object by tool name. Rotate
 * turns it, flip mirrors it, replace hands it to the controller's replace mode, copy clones and
 * registers it, and delete unselects, unregisters and destroys it.
 */
using script;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 模型工具条: copy, rotate, flip, replace and delete the selected model, from its buttons or their keys.
/// </summary>
public class UIProductTool : MonoBehaviour
{
    private void Start()
    {
        foreach (Transform child in transform)
        {
            // A child named TiHuan maps to the TiHuanModel case, and any other child name is used
            // as the tool name directly; a name that matches no case does nothing.
            string tool = child.name == "TiHuan" ? "TiHuanModel" : child.name;
            child.GetComponent<Button>().onClick.AddListener(() => Use(tool, null));
        }
    }

    private void OnEnable()
    {
        // The controller calls this hook with a tool name; OnDisable clears it again.
        OverrideModelToolPlaneController.SelectType = Use;
    }

    private void OnDisable()
    {
        OverrideModelToolPlaneController.SelectType = null;
    }

    private static void Use(string tool, string categoryId)
    {
        GameObject obj = OverrideModelToolPlaneController.selectObj;
        if (!obj)
            return;
        switch (tool)
        {
            case "XuanZhuan":
                obj.transform.Rotate(0, 90, 0, Space.World);
                break;
            case "FanZhuan":
                var scale = obj.transform.localScale;
                obj.transform.localScale = new Vector3(-scale.x, scale.y, scale.z);
                break;
            case "TiHuanModel":
                OverrideModelToolPlaneController.sType = OverrideModelToolPlaneController.ToolSelect.TiHuanModel;
                CommData.m_seleObject = obj;
                break;
            case "Copy":
                GameObject copy = Instantiate(obj, obj.transform.parent);
                // The copy's name is a new GUID followed by the original name from its first '&'
                // onward.
                copy.name = ShareFunction.GetGUID() + obj.name.Substring(obj.name.IndexOf('&'));
                copy.transform.position = obj.transform.position + new Vector3(0.5f, 0, 0.5f);
                copy.GetComponent<OpenGLOutLine>().enabled = false;
                DataMgr.AllModelInfoList.Add(copy);
                break;
            case "Del":
                ModelSelect.UnSelect();
                DataMgr.AllModelInfoList.Remove(obj);
                Destroy(obj);
                break;
        }
    }
}
