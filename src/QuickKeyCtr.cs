/*
 * Polls keyboard shortcuts each time KeyDel is called, so it must run every frame to catch
 * key-down events. Delete removes the selected wall edge, runs the DelMgr hook, then deletes the
 * selected model along with its cabinet records. Otherwise, while a SelectType handler is set, a
 * key picks a model tool, which is passed to that handler with the selected model's category.
 */
using UnityEngine;
using script;

//快捷键，适用于空间视图函数操作
public class QuickKeyCtr {
    /// <summary>
    /// Optional hook that runs on Delete; when it is null, the step is skipped.
    /// </summary>
    public static System.Action DelMgr;

    public static void KeyDel()
    {
        //删除
        if (Input.GetKeyDown(KeyCode.Delete))
        {
            EdgeUnit.DeleteEdge(EdgeUnit.selectedWall); 
            if (DelMgr == null) { }
            else
                DelMgr();
            // DelKey runs after the hook, so the hook still finds the model in
            // ModelSelect.lastEelecObj.
            DelKey();
        }
        else if (OverrideModelToolPlaneController.SelectType != null)
        { 
            OverrideModelToolPlaneController.ToolSelect tool=OverrideModelToolPlaneController.ToolSelect.None;
            // C is tested with GetKey, so it fires on every call while held, and only without
            // Control. That leaves Ctrl+C to the copy branch, which fires when C is released.
            if (Input.GetKey(KeyCode.C) && !Input.GetKey(KeyCode.LeftControl) && !Input.GetKey(KeyCode.RightControl))
            {//替换
                tool =  OverrideModelToolPlaneController.ToolSelect.TiHuanModel;
            }
            else if (kDown(KeyCode.G))
            {//翻转
                tool = OverrideModelToolPlaneController.ToolSelect.FanZhuan;
            }
            else if (kDown(KeyCode.R))
            {//旋转
                tool = OverrideModelToolPlaneController.ToolSelect.XuanZhuan;
            }
            else if(kDown(KeyCode.Delete))
            {
                tool = OverrideModelToolPlaneController.ToolSelect.Del;
            }
            else if (Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl))
            {
                if (Input.GetKeyUp(KeyCode.C))
                {
                    tool = OverrideModelToolPlaneController.ToolSelect.Copy;
                }
            }

            // A tool is sent only in the ThreeD and Free views. Its name goes as text, for example
            // "FanZhuan" for G, together with the category_id of the last selected model.
            if (tool != OverrideModelToolPlaneController.ToolSelect.None && (EnumList.mType != EnumList.ViewType.Top && EnumList.mType != EnumList.ViewType.TwoD))
                OverrideModelToolPlaneController.SelectType(tool.ToString(), ModelSelect.lastEelecObj.GetComponent<ModelInfo>().info.json["category_id"].ToString());
        }
    }

    private static void DelKey()
    {
        // Unity's bool conversion is false for a missing or destroyed object. Objects whose names
        // contain cube are not deleted here.
        if (ModelSelect.lastEelecObj && !ModelSelect.lastEelecObj.name.Contains("cube"))
        {
            if (ModelSelect.lastEelecObj.name == "floor0")
            {
                GameObject floorObj = GameObject.Find("/floor0(Clone)");
                if (floorObj)
                {
                    MonoBehaviour.Destroy(floorObj);
                }
                CommonUtils.CleanScene();
            }
            else
            {
                Factroy.CreateInstance<JieGouAddHole>("RomeListElm");
                BoxData data = Alchemy.ClosetTools.GetData(ModelSelect.lastEelecObj);
                if (data.type == BoxType.Frame)
                {
                    // GetComponentsInChildren includes the frame itself. Each closet or kitchen
                    // box under it loses its CabinetData entry, by name, before the frame is
                    // destroyed.
                    foreach (var child in ModelSelect.lastEelecObj.GetComponentsInChildren<Transform>())
                    {
                        data = Alchemy.ClosetTools.GetData(child.gameObject);
                        if (data.type == BoxType.ClosetFloor || data.type == BoxType.ClosetCeil || data.type == BoxType.KitchenBox || data.type == BoxType.KitchenCeil)
                        {
                            CabinetData.RemoveValue(child.name);
                        }
                    }
                }
                CabinetData.RemoveValue(ModelSelect.lastEelecObj.name);
                Object.Destroy(ModelSelect.lastEelecObj);
                ModelSelect.UnSelect();
            }
        }
    }

    private static bool kDown(KeyCode type)
    {
        if (Input.GetKeyDown(type))
            return true;
        return false;
    }

    public bool KeyDown(KeyCode type)
    {
        if (Input.GetKeyDown(type))
            return true;
        return false;
    }
}
