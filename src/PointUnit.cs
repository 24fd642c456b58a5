/*
 * Drag handle for one vertex in the 2D view while the draw type is Edit. OnMouseDown records the
 * start position, hides the linked walls and hooks GL drawing of their outlines. OnMouseDrag snaps
 * the point through Attach and marks whether it moved. OnMouseUp rebuilds and shows the walls. If
 * the point moved, it also merges with any point it landed on and recalculates regions and the
 * house, then unhooks the drawing events. CheckColor shows dangling points with warning colours.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using RegionAlgorism;
using UnityEngine.EventSystems;
using Alchemy;

public class PointUnit : MonoBehaviour
{
    public DHPoint p;
    public DrawHouseUnit DHUnit;

    Material[] mats;

    DHPoint startPoint;
    bool moved;
    /// <summary>
    /// Gap between the cursor's world point and the handle at press time; subtracting it while
    /// dragging keeps the handle from jumping to the cursor.
    /// </summary>
    Vector3 offset = new Vector3();//计算大地板 拖动 顶点 编辑

    void OnMouseEnter()//必须存在  不能删除
    {
        if (EventSystem.current.IsPointerOverGameObject()) return;
        if (EnumList.mType != EnumList.ViewType.TwoD) return;
        if (mats[0])
            mats[0].color = new Color32(255, 255, 255, 255);

        if (mats[1])
            mats[1].color = new Color32(150, 165, 200, 255);

        if (mats[2])
            mats[2].color = new Color32(150, 165, 200, 255);

    }

    void OnMouseExit()//必须存在  不能删除
    {

        CheckColor();
    }

    void OnMouseDown()
    {
        if (EventSystem.current.IsPointerOverGameObject()) return;
        if (EnumList.mType != EnumList.ViewType.TwoD || DrawHouseUnit.unique.drawType != Enums.DrawType.Edit) return;
        startPoint = new DHPoint(p.x, p.y);

        offset = Camera.main.ScreenToWorldPoint(Input.mousePosition) - transform.position;
        //去掉相连的墙
        for (int i = 0; i < p.linkedEdges.Count; i++)
        {
            GameObject wall = ((DHEdge)p.linkedEdges[i]).instanceObj;
            if (wall == null) continue;
            wall.SetActive(false);
        }

        // While the walls are hidden, these events draw the linked wall quads and the snap
        // highlight instead; OnMouseUp clears both.
        UFrame.EdgeQuadsEvt = DrawGLline;
        UFrame.AttachHltEvt = DHUnit.DrawHight;
    }

    void OnMouseUp()
    {
        // The drag OnMouseDown began ends wherever the button is released, over the UI too.
        if (EnumList.mType != EnumList.ViewType.TwoD || DrawHouseUnit.unique.drawType != Enums.DrawType.Edit) return;

        if (moved)
        {
            for (int i = 0; i < p.linkedEdges.Count; i++)
            {
                GameObject wall = ((DHEdge)p.linkedEdges[i]).instanceObj;
                if (wall == null) continue;
                // Rebuilds the wall mesh before showing the object again, so it reflects the new
                // endpoint.
                wall.GetComponent<EdgeUnit>().ReBuildMesh();

                GameObject instance = ((DHEdge)p.linkedEdges[i]).instanceObj;
                if (instance == null) continue;
                instance.SetActive(true);
            }

            // If allPoints holds an entry keyed equal to p's new position, that point's edges are
            // re-pointed at p and added to p's list, and the old point is deleted. For example,
            // dragging a corner onto (3,2), where another corner sits, leaves one point joining
            // both sets of walls.
            if (DHUnit.allPoints.ContainsKey(p))
            {
                for (int i = 0; i < ((DHPoint)DHUnit.allPoints[p]).linkedEdges.Count; i++)
                {
                    if (((DHPoint)DHUnit.allPoints[p]).linkedEdges[i].p1.Equals(p))
                        ((DHPoint)DHUnit.allPoints[p]).linkedEdges[i].p1 = p;
                    else
                        ((DHPoint)DHUnit.allPoints[p]).linkedEdges[i].p2 = p;

                    p.linkedEdges.Add(((DHPoint)DHUnit.allPoints[p]).linkedEdges[i]);
                }
                DHUnit.DelPoint(p);

                // The hash table is rebuilt before regions are recalculated, since region
                // calculation uses the updated point lookup.
                DHUnit.RefreshHashTable();
                DHUnit.ReCalcRegion();

                DHUnit.CalcHouse();
            }
            else
            {
                DHUnit.RefreshHashTable();
                DHUnit.ReCalcRegion();

                DHUnit.CalcHouse();
            }
        }
        else
        {
            // A click without movement only restores the hidden walls; no recalculation runs.
            for (int i = 0; i < p.linkedEdges.Count; i++)
            {
                GameObject instance = ((DHEdge)p.linkedEdges[i]).instanceObj;
                if (instance == null) continue;
                instance.SetActive(true);
            }
        }
        UFrame.EdgeQuadsEvt = null;
        UFrame.AttachHltEvt = null;
        moved = false;
    }

    void OnMouseDrag()
    {
        if (EventSystem.current.IsPointerOverGameObject()) return;
        if (EnumList.mType != EnumList.ViewType.TwoD || DrawHouseUnit.unique.drawType != Enums.DrawType.Edit) return;

        CameraCtr.freezeCam = true;

        Vector3 dragPos = Camera.main.ScreenToWorldPoint(Input.mousePosition) - offset;

        // The drag flags stay set only for the Attach call and are cleared right after, so they
        // never outlive one drag frame.
        p.isDrag = true;
        for (var i = 0; i < p.linkedEdges.Count; i++) ((DHEdge)p.linkedEdges[i]).isDrag = true;//捡到的点相连的墙设置为拖动
        DHUnit.attachPoint = DHUnit.Attach(new DHPoint(dragPos.x, dragPos.z), DrawHouseUnit.axiskValue, DrawHouseUnit.pointValue, null, startPoint);//捡到的点不是attachPoint属性
        p.isDrag = false;
        for (var i = 0; i < p.linkedEdges.Count; i++) ((DHEdge)p.linkedEdges[i]).isDrag = false;
        if (DHUnit.attachPoint != null)
        {
            p.x = DHUnit.attachPoint.p.x;
            p.y = DHUnit.attachPoint.p.y;
            // Snapped or not, the handle's y comes from the cursor's world point, while x and z
            // follow p.
            transform.position = new Vector3(p.x, dragPos.y, p.y);
        }
        else
        {
            p.x = dragPos.x;
            p.y = dragPos.z;
            transform.position = new Vector3(p.x, dragPos.y, p.y);
        }

        // Compared against the position recorded on press, so dragging away and back counts as not
        // moved.
        moved = !startPoint.Equals(p);
    }

    private void DrawGLline()
    {
        // GL.QUADS consumes four vertices per quad, so each wall contributes its own quads from
        // GetQuads.
        List<Vector3[]> quads = AnalyticGeometry2D.Edge.GetQuads(p.linkedEdges, DHConfig.wallWidth);
        DHConfig.matDragLine.SetPass(0);
        GL.PushMatrix();
        GL.Begin(GL.QUADS);
        for (int i = 0; i < quads.Count; i++)//多个墙体
        {
            for (int j = 0; j < quads[i].Length; j++)
            {
                GL.Vertex(quads[i][j]);
            }
        }
        GL.End();
        GL.PopMatrix();

    }

    public bool CheckColor()
    {
        if (mats == null) mats = GetComponent<MeshRenderer>().materials;
        // A point with exactly one linked edge is a dangling wall end; it gets the warning colour
        // and returns true. Otherwise material 0 becomes fully transparent and the others take the
        // normal point colour.
        if (p.linkedEdges.Count == 1)//悬挂点  显示红色
        {
            if (mats[0])
                mats[0].color = new Color32(95, 95, 95, 220);

            if (mats[1])
                mats[1].color = DHConfig.pointWarrning;

            if (mats[2])
                mats[2].color = new Color32(95, 95, 95, 220);

            return true;
        }
        else
        {
            if (mats[0])
                mats[0].color = new Color32(255, 255, 255, 0);

            if (mats[1])
                mats[1].color = DHConfig.pointMat.color;

            if (mats[2])
                mats[2].color = DHConfig.pointMat.color;

            return false;
        }
    }

}
