using System;
using UnityEngine;

/// <summary>
/// The sizes shown for a model in the VR product panel (mm, degrees).
/// </summary>
public class VRProductValue
{
    public int width;
    public int depth;
    public int hight;
    public int angle;
    public int offground;
}

public static class VREnum
{
    public enum LoadModelState
    {
        None,
        TiHuan
    }

    public static LoadModelState loadModelState;
}

/// <summary>
/// 替换模型: the pose kept for the model that replaces another.
/// </summary>
public static class ReplaceModel
{
    public static Vector3 storagePosition;
    public static Vector3 storageRotate;
    public static Vector3 storageScale;
}

public static class VRPublicFunc
{
    /// <summary>Moves a model along x until its box no longer overlaps the other's.</summary>
    public static void CollisionMove(Transform moved, Transform other)
    {
        var box = other.GetComponent<BoxCollider>();
        while (moved.GetComponent<BoxCollider>().bounds.Intersects(box.bounds))
            moved.position += new Vector3(box.bounds.size.x, 0, 0);
    }
}

namespace VRTK
{
    /// <summary>
    /// The controller's pointer ray: the model it points at.
    /// </summary>
    public class VRTK_Ray : MonoBehaviour
    {
        public static GameObject target;
        public static string preTargetName = string.Empty;

        public Transform headset;

        /// <summary>
        /// Pointing at a placed model opens its product panel. The controller is a device; here the mouse
        /// stands for where it points.
        /// </summary>
        private void Update()
        {
            RaycastHit hit;
            if (!Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, float.PositiveInfinity, LyMgr.Mask_Furniture))
                return;
            GameObject model = hit.collider.gameObject;
            if (!model.CompareTag("model") || model.name == preTargetName)
                return;
            target = model;
            preTargetName = model.name;
            Vector3 size = Vector3.Scale(model.GetComponent<BoxCollider>().size, model.transform.localScale) * 1000;
            VRProductCanvas.instance.SetVrCanvasPos(model, headset, new VRProductValue
            {
                width = (int)size.x, depth = (int)size.z, hight = (int)size.y,
                angle = (int)model.transform.eulerAngles.y, offground = (int)(model.transform.position.y * 1000)
            });
        }
    }
}
