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
    public static void CollisionMove(Transform moved, Transform other)
    {
        throw new NotImplementedException("Tracing image, VR and quitting");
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
    }
}
