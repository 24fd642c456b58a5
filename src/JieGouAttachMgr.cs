/*
 * Snaps a structural piece against nearby walls. Rays are cast from child "1" forward, "5" back,
 * "3" right and "7" left on WallLayer. Each hit nearer than 0.3 shifts the object so that child
 * lands on the hit point, then turns it. The first snap of a "hengliang" object sets
 * JieGouMgr._pingXingAxis: x for forward/back, z for right/left. Children are read when each ray
 * is cast, so later rays start from the already shifted position.
 */
using UnityEngine;

/// <summary>
/// 结构吸附管理
/// </summary>
public class JieGouAttachMgr
{
    /// <summary>
    /// 吸附
    /// </summary>
    /// <param name="obj">Object.</param>
    public static void SetObjPos(GameObject obj)
    {
        // All four children must exist; Transform.Find returns null otherwise.
        Transform forwardPos = obj.transform.Find("1");
        Transform backPos = obj.transform.Find("5");
        Transform rightPos = obj.transform.Find("3");
        Transform leftPos = obj.transform.Find("7");

        RaycastHit forwardHit;

        if (Physics.Raycast(forwardPos.position, forwardPos.forward, out forwardHit, Mathf.Infinity, 1 << LayerMask.NameToLayer("WallLayer")))
        {
            UpdateP(forwardHit, obj, forwardPos.transform.position, "forward", forwardPos.forward);
        }

        RaycastHit backHit;

        if (Physics.Raycast(backPos.position, -backPos.forward, out backHit, Mathf.Infinity, 1 << LayerMask.NameToLayer("WallLayer")))
        {
            UpdateP(backHit, obj, backPos.transform.position, "back", -backPos.forward);
        }

        RaycastHit rightHit;

        if (Physics.Raycast(rightPos.position, rightPos.right, out rightHit, Mathf.Infinity, 1 << LayerMask.NameToLayer("WallLayer")))
        {
            UpdateP(rightHit, obj, rightPos.transform.position, "right", rightPos.right);
        }

        RaycastHit leftHit;

        if (Physics.Raycast(leftPos.position, -leftPos.right, out leftHit, Mathf.Infinity, 1 << LayerMask.NameToLayer("WallLayer")))
        {
            UpdateP(leftHit, obj, leftPos.transform.position, "left", -leftPos.right);
        }
    }

    private static void UpdateP(RaycastHit hit, GameObject obj, Vector3 anchorPos, string side, Vector3 direction)
    {
        if (hit.distance < 0.3f)
        {
            // For example, object at (0,0,0), anchor at (0,0,0.2), hit at (0,0,0.35): the object
            // moves to (0,0,0.15).
            Vector3 pos = obj.transform.position + hit.point - anchorPos;
            obj.transform.position = pos;
            script.common.AttachMgr.SetAnagle(hit, obj, direction, false);

            if (side == "forward" || side == "back")
            {
                // Only the first axis set is kept.
                if (JieGouMgr._pingXingAxis == JieGouMgr.PingXingAxis.none && obj.name.Contains("hengliang"))
                {
                    JieGouMgr._pingXingAxis = JieGouMgr.PingXingAxis.x;
                }
            }
            else if (side == "right" || side == "left")
            {
                if (JieGouMgr._pingXingAxis == JieGouMgr.PingXingAxis.none && obj.name.Contains("hengliang"))
                {
                    JieGouMgr._pingXingAxis = JieGouMgr.PingXingAxis.z;
                }
            }
        }
    }
}
