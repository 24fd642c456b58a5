/*
 * Runs free tiling mode for one edit region, with all state held in static fields. StartTileMode
 * hooks EveryFrame to the per-frame event; that handler moves the dragged tile under the mouse and
 * snaps it with AttachToPoint, first to region points and then to corners of other tiles kept in
 * attachPoints. StartPadding hooks PrePadding to the post-render event, which computes a grid of
 * cell centres from a template tile toward the mouse and outlines the cells. Padding turns those
 * centres into tiles, whole where they fit the region outline and clipped where they do not.
 * EndTilePading and EndTileMode remove the hooks and reset the shared fields.
 */
using UnityEngine;
using System.Collections.Generic;
using Alchemy;
using AnalyticGeometry2D;

public class Tile
{
    /// <summary>
    /// This is the tile that EveryFrame moves. seltObj is the selected tile, and tileSeltObj is the
    /// template that Padding copies; ObjectMeta outlines the first two.
    /// </summary>
    public static GameObject dragObj = null;
    public static GameObject seltObj = null;
    public static GameObject tileSeltObj = null;

    /// <summary>
    /// Tile size is the grid step, the UV repeat size and the outline size for single cells.
    /// </summary>
    public static Vector2 tileSize = new Vector2(0.6f, 0.6f);
    /// <summary>
    /// One instantiated material is shared by both DrawGird overloads, and each call sets its
    /// colour before SetPass.
    /// </summary>
    public static Material lineMat = GameObject.Instantiate(Resources.Load<Material>("Materials/Gizm"));

    /// <summary>
    /// This counter gives names such as Tile0 and Tile1. Names are the keys that ObjectMeta uses to
    /// remove entries from yzInfo and createdObjs, so they must stay unique.
    /// </summary>
    public static int nextTileNum = 0;
    public static bool firstTile = false;
    public static bool skipNextTileUI = false;

    /// <summary>
    /// This flag guards StartTileMode and EndTileMode, so EveryFrame is added to the update event
    /// once and removed once.
    /// </summary>
    public static bool Active { get; private set; } = false;

    /// <summary>
    /// The region is captured by StartTileMode. AttachToPoint reads its allPoints, and Padding
    /// reads its outPoly and adds new tiles to it.
    /// </summary>
    static EditRegion editRegion;
    
    /// <summary>
    /// Free method starts tile mode on the current region. Any other type ends tile mode. With no
    /// current region, an error is logged and the mode stays off.
    /// </summary>
    public static void SetActive(MessageDef.IsPavingMethodMode arg)
    {
        if (arg.arg_type == Enums.PavingMethodType.freeMethod)
        {
           if(EditRegion.curEditRg != null)
                StartTileMode(EditRegion.curEditRg);
            else
                Debug.LogError(null);
            return;
         }
         EndTileMode();
        return;
    }

    public static void StartTileMode(EditRegion _editRegion)
    {
        // A second start is ignored; otherwise EveryFrame would be added again and run twice per
        // frame.
        if (Active)
        {
            return;
        }
        Active = true;

        editRegion = _editRegion;
        SystemEvt.updateEvt += EveryFrame;

        // The editor button is wired to EndTileMode as its callback.
        CommonUtils.SetEditorButton(true, EndTileMode);
    }

    /// <summary>
    /// Clears drag and selection state and unsubscribes the per-frame handler and the fill
    /// preview. It then tells listeners the mode is back to Tiling and ends editing of the current
    /// region.
    /// </summary>
    public static void EndTileMode()
    {
        if (!Active)
        {
            return;
        }
        Active = false;

        dragObj = null;
        seltObj = null;
        tileSeltObj = null;


        SystemEvt.updateEvt -= EveryFrame;
        // This also stops any padding preview still running. Removing a handler that is not
        // subscribed leaves the event unchanged.
        UFrame.OnPostREvt -= PrePadding;

        // Active is already false here, so if this message comes back into SetActive, the nested
        // EndTileMode stops at its guard.
        MessageInterface<MessageDef.IsPavingMethodMode>.Dispatch(new MessageDef.IsPavingMethodMode()
        {
            arg_type = Enums.PavingMethodType.Tiling
        });
        HouseDeco.OnEndEditeBtn(EditRegion.curEditRg);
        return;
    }

    /// <summary>
    /// Builds one flat tile from a 2D outline. It gets its own material copy with the given
    /// texture, is extruded 0.01 thick, and has its UVs rebuilt at tileSize so the texture repeats
    /// once per tile. It gets a BoxCollider, which AttachToPoint and DrawGird read for its
    /// footprint, and an ObjectMeta. Its tag makes that ObjectMeta add it to attachPoints in Start.
    /// </summary>
    public static GameObject CreateTileObj(Vector2[] _tileProfile, Texture _texture, string name = "t_mesh", Transform _trans = null)
    {
        Material mat = GameObject.Instantiate(Resources.Load("Materials/Mat")) as Material;
        mat.color = new Color32(235, 235, 235, 255);

        // 设置贴图
        mat.mainTexture = _texture;

        // 获取模型
        GameObject _goTile = MeshGenerator.O_Extrude(_tileProfile, 0.01f, mat, name);

        // 生成偏移后的UV索引
        Mesh m = _goTile.GetComponent<MeshFilter>().mesh;
        m.uv = MeshGenerator.T_BuildUV(m, tileSize, Vector2.zero, 0, Enums.AlignmentType.CenterCenter, false);

        _goTile.AddComponent<BoxCollider>();
        _goTile.AddComponent<ObjectMeta>();

        _goTile.layer = LyMgr.L_EditRegion;
        _goTile.tag = "YZ_ceramicTile";

        return _goTile;
    }

    /// <summary>
    /// While a tile is dragged, the camera is frozen and the mouse ray is cast against the
    /// edit-region layer. If the ray misses, the tile stays where it was for that frame.
    /// </summary>
    static void EveryFrame()
    {
        if (dragObj != null)
        {
            CameraCtr.freezeCam = true;
            RaycastHit hitInfo;
            if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hitInfo, Mathf.Infinity, 1 << LyMgr.L_EditRegion))
            {
                // The tile is placed at the hit point plus HouseDeco.offset and held at height
                // 0.01, the same height Padding gives clipped pieces; then it is snapped.
                dragObj.transform.position = new Vector3(hitInfo.point.x + HouseDeco.offset.x, 0.01f, hitInfo.point.z + HouseDeco.offset.z);

                AttachToPoint(dragObj);
            }
        }
    }

    /// <summary>
    /// The preview runs after each render until Padding or EndTilePading unsubscribes it.
    /// </summary>
    public static void StartPadding(GameObject _obj)
    {
        tileSeltObj = _obj;
        UFrame.OnPostREvt += PrePadding;
    }


    /// <summary>
    /// These are the cell centres from the latest preview frame. Padding reads them and
    /// EndTilePading clears them.
    /// </summary>
    static Vector3[] objsPos;


    static void PrePadding()
    {
        RaycastHit hitInfo;

        if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hitInfo, Mathf.Infinity, CameraCtr.cam.cullingMask))
        {
            if (!tileSeltObj)
            {
                return;
            }

            Vector3 pos = tileSeltObj.transform.position;
            Vector2 vec = new Vector2(hitInfo.point.x - pos.x, hitInfo.point.z - pos.z);

            // Cell counts round the mouse offset to whole tiles and add the template's own cell.
            // Example with tileSize 0.6: an offset of (1.3, 0.2) gives row = (int)(2.17+0.5)+1 = 3
            // and cln = (int)(0.33+0.5)+1 = 1, so three cells at x offsets 0, 0.6 and 1.2.
            int row = (int)(Mathf.Abs(vec.x / Tile.tileSize.x) + 0.5f) + 1;
            int cln = (int)(Mathf.Abs(vec.y / Tile.tileSize.y) + 0.5f) + 1;

            objsPos = new Vector3[row * cln];

            int times = 0;

            for (int i = 0; i < row; i++)
            {
                for (int j = 0; j < cln; j++)
                {
                    // The sign of each offset sets the direction of the grid. A zero component
                    // goes to the negative branch, which does no harm because it also makes that
                    // count 1, so only index 0 is used.
                    if (vec.x > 0)
                    {
                        if (vec.y > 0)
                        {
                            objsPos[times++] = pos + new Vector3(i * Tile.tileSize.x, 0, j * Tile.tileSize.y);
                        }
                        else
                        {
                            objsPos[times++] = pos + new Vector3(i * Tile.tileSize.x, 0, -j * Tile.tileSize.y);
                        }
                    }
                    else
                    {
                        if (vec.y > 0)
                        {
                            objsPos[times++] = pos + new Vector3(-i * Tile.tileSize.x, 0, j * Tile.tileSize.y);
                        }
                        else
                        {
                            objsPos[times++] = pos - new Vector3(i * Tile.tileSize.x, 0, j * Tile.tileSize.y);
                        }
                    }

                    // Each cell is outlined as soon as its centre is stored, so the preview
                    // matches objsPos exactly.
                    DrawGird(objsPos[times - 1]);
                }
            }
        }
    }

    public static void Padding()
    {
        // Tiles are placed only when the preview has produced more than one cell. A null or
        // single-cell preview just ends padding.
        if (objsPos != null && objsPos.Length != 1)
        {
            // Copy first, then destroy the original. Its OnDestroy removes its snap point; the
            // template copy is destroyed at the end.
            GameObject obj = GameObject.Instantiate(tileSeltObj);
            GameObject.DestroyImmediate(tileSeltObj);

            for (int i = 0; i < objsPos.Length; i++)
            {
                Vector2[] vecs = new Vector2[4];
                // Half a tile on each side gives the cell's four corners in world x/z, in the same
                // order as AttachToPoint uses.
                Vector3 offset = new Vector3(Tile.tileSize.x / 2f, 0, Tile.tileSize.y / 2f);

                vecs[0] = new Vector2(objsPos[i].x - offset.x, objsPos[i].z - offset.z);
                vecs[1] = new Vector2(objsPos[i].x + offset.x, objsPos[i].z - offset.z);
                vecs[2] = new Vector2(objsPos[i].x + offset.x, objsPos[i].z + offset.z);
                vecs[3] = new Vector2(objsPos[i].x - offset.x, objsPos[i].z + offset.z);

                // The region outline is offset by 0.01 for the containment test and by -0.003 for
                // the clipping boundary. Both are recomputed for every cell.
                Vector2[] vecs_outer = Polygon.PolygonOffset(editRegion.outPoly, 0.01f);
                Vector2[] vecs_inner = Polygon.PolygonOffset(editRegion.outPoly, -0.003f);

                // A cell whose four corners all pass the test becomes a full copy of the template
                // at the cell centre.
                if (CheckInPoly(vecs_outer, vecs))
                {
                    GameObject tmp = GameObject.Instantiate(obj);
                    tmp.name = "Tile" + (nextTileNum++);
                    editRegion.AddObj(tmp);
                    tmp.transform.position = objsPos[i];
                }
                else
                {

                    // Otherwise the cell square is intersected with the region outline. When
                    // CalcIntersection returns null, no tile is made for that cell.
                    List<Vector2> proList = Polygon.CalcIntersection(vecs, vecs_inner);

                    if (proList != null)
                    {
                        proList.Reverse();

                        // Clipped pieces take the template's texture, so they match the full
                        // tiles.
                        Texture t = obj.GetComponent<MeshRenderer>().material.mainTexture;

                        // The profile holds world x/z coordinates of the clipped piece, so only
                        // the height is set after creation.
                        GameObject tmp = CreateTileObj(proList.ToArray(), t, "Tile" + (nextTileNum++));

                        editRegion.AddObj(tmp);
                        tmp.transform.position = new Vector3(
                            tmp.transform.position.x,
                            0.01f,
                            tmp.transform.position.z
                            );
                    }
                    else
                    {
                        Debug.Log(proList);
                    }
                }
            }

            // The tag is cleared before destroying the template so its OnDestroy skips the tile
            // cleanup (snap points), which its copies should not get.
            obj.tag = "Untagged";
            GameObject.DestroyImmediate(obj);

            UFrame.OnPostREvt -= PrePadding;
        }
        // This runs even when nothing was placed, so the preview always stops and the template
        // reference is dropped.
        EndTilePading();
    }

    public static void EndTilePading()
    {
        UFrame.OnPostREvt -= PrePadding;
        tileSeltObj = null;
        objsPos = null;
    }

    /// <summary>
    /// Returns true only if every point is inside the polygon; an empty point array returns true.
    /// </summary>
    static bool CheckInPoly(Vector2[] _poly, Vector2[] _points)
    {
        for (int i = 0; i < _points.Length; i++)
        {
            if (!Polygon.Contains(_poly, _points[i]))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Snaps a tile by its collider footprint, with corners ordered min-min, max-min, max-max,
    /// min-max. The first corner that comes within threshold of a region point, and then of another
    /// tile's corner, moves the object so that corner lands on that point. Example with half size
    /// 0.3: corner 0 at (1.05, 2.0) near the point (1.0, 2.0) gives position (1.3, y, 2.3). This
    /// lands exactly when the collider is centred on the pivot.
    /// </summary>
    public static void AttachToPoint(GameObject _obj, float threshold = 0.1f)
    {
        Vector2[] vecs = new Vector2[4];
        Vector3 center;

        BoxCollider bc = _obj.GetComponent<BoxCollider>();

        center = _obj.transform.TransformPoint(bc.center);

        Vector2 center2d = new Vector2(center.x, center.z);

        // Half sizes come from the collider's local size, so the footprint does not follow the
        // object's scale or rotation.
        Vector2 size2d = new Vector2(bc.size.x / 2f, bc.size.z / 2f);

        vecs[0] = new Vector2(center2d.x - size2d.x, center2d.y - size2d.y);
        vecs[1] = new Vector2(center2d.x + size2d.x, center2d.y - size2d.y);
        vecs[2] = new Vector2(center2d.x + size2d.x, center2d.y + size2d.y);
        vecs[3] = new Vector2(center2d.x - size2d.x, center2d.y + size2d.y);

        //tip: logic 1
        var itor = editRegion.allPoints.GetEnumerator();
        while (itor.MoveNext())
        {
            for (int i = 0; i < vecs.Length; i++)
            {
                if (Point.Distance(itor.Current.Key, new Point(vecs[i])) < threshold)
                {
                    switch (i)
                    {
                        case 0:
                            _obj.transform.position = new Vector3(itor.Current.Key.x + size2d.x, _obj.transform.position.y, itor.Current.Key.y + size2d.y);
                            return;
                        case 1:
                            _obj.transform.position = new Vector3(itor.Current.Key.x - size2d.x, _obj.transform.position.y, itor.Current.Key.y + size2d.y);
                            return;
                        case 2:
                            _obj.transform.position = new Vector3(itor.Current.Key.x - size2d.x, _obj.transform.position.y, itor.Current.Key.y - size2d.y);
                            return;
                        case 3:
                            _obj.transform.position = new Vector3(itor.Current.Key.x + size2d.x, _obj.transform.position.y, itor.Current.Key.y - size2d.y);
                            return;
                        default: break;
                    }
                }
            }
        }

        //tip: logic 2
        if (attachPoints.Contains(_obj))
        {
            attachPoints.Remove(_obj);
        }

        foreach (GameObject go in attachPoints)
        {
            // Destroyed objects test false under Unity's null check; they are logged and skipped.
            if (go)
            {
                Vector3 center_ap = go.transform.TransformPoint(go.GetComponent<BoxCollider>().center);
                Vector3 halfSize_ap = go.GetComponent<BoxCollider>().size / 2f;
                Vector2[] vecs_ap = new Vector2[4];

                vecs_ap[0] = new Vector2(center_ap.x - halfSize_ap.x, center_ap.z - halfSize_ap.z);
                vecs_ap[1] = new Vector2(center_ap.x + halfSize_ap.x, center_ap.z - halfSize_ap.z);
                vecs_ap[2] = new Vector2(center_ap.x + halfSize_ap.x, center_ap.z + halfSize_ap.z);
                vecs_ap[3] = new Vector2(center_ap.x - halfSize_ap.x, center_ap.z + halfSize_ap.z);

                for (int i_ap = 0; i_ap < vecs_ap.Length; i_ap++)
                {
                    for (int i = 0; i < vecs.Length; i++)
                    {
                        // Every corner of the target is tested against every corner of the dragged
                        // tile, and the first pair within threshold wins.
                        if (Vector2.Distance(vecs_ap[i_ap], vecs[i]) < threshold)
                        {
                            switch (i)
                            {
                                case 0:
                                    _obj.transform.position = new Vector3(vecs_ap[i_ap].x + size2d.x, _obj.transform.position.y, vecs_ap[i_ap].y + size2d.y);
                                    // After snapping, the object is put back into the set, so
                                    // other tiles can snap to it.
                                    attachPoints.Add(_obj);
                                    return;
                                case 1:
                                    _obj.transform.position = new Vector3(vecs_ap[i_ap].x - size2d.x, _obj.transform.position.y, vecs_ap[i_ap].y + size2d.y);
                                    attachPoints.Add(_obj);
                                    return;
                                case 2:
                                    _obj.transform.position = new Vector3(vecs_ap[i_ap].x - size2d.x, _obj.transform.position.y, vecs_ap[i_ap].y - size2d.y);
                                    attachPoints.Add(_obj);
                                    return;
                                case 3:
                                    _obj.transform.position = new Vector3(vecs_ap[i_ap].x + size2d.x, _obj.transform.position.y, vecs_ap[i_ap].y - size2d.y);
                                    attachPoints.Add(_obj);
                                    return;
                                default: break;
                            }
                        }
                    }
                }
            }
            else
            {
                Debug.Log(go);
            }
        }
        // With no snap, the object is still added, so it becomes a target where it was dropped.
        attachPoints.Add(_obj);

    }
    /// <summary>
    /// This set holds the tiles whose corners are snap targets. ObjectMeta.Start and AttachToPoint
    /// fill it, and ObjectMeta.OnDestroy empties it through DeleteAttachPoint.
    /// </summary>
    private static HashSet<GameObject> attachPoints = new HashSet<GameObject>();

    public static void AddAttachPoint(GameObject _tileObj)
    {
        attachPoints.Add(_tileObj);
    }

    public static void DeleteAttachPoint(GameObject _tileObj)
    {
        if (attachPoints.Contains(_tileObj))
        {
            attachPoints.Remove(_tileObj);
        }
    }


    /// <summary>
    /// These scratch buffers are shared and are overwritten on every draw call.
    /// </summary>
    static Vector3 girdCenter = new Vector3();
    static Vector3[] girdP = new Vector3[4];

    static Vector2[] v2s = new Vector2[4];
    /// <summary>
    /// Draws a blue frame around the object's collider footprint in GL immediate mode, so it has to
    /// be called during rendering, as ObjectMeta.OnRenderObject does. Each edge is the first vertex
    /// array from Edge.GetQuad with arguments 0.02 and 0.1, sent as a quad.
    /// </summary>
    public static void DrawGird(GameObject _obj)
    {
        lineMat.color = new Color32(88, 163, 243, 255);
        lineMat.SetPass(0);

        GL.PushMatrix();

        girdCenter = _obj.transform.TransformPoint(_obj.GetComponent<BoxCollider>().center);

        Vector3 offset = _obj.GetComponent<BoxCollider>().size / 2f;

        v2s[0] = new Vector2(girdCenter.x - offset.x, girdCenter.z - offset.z);
        v2s[1] = new Vector2(girdCenter.x + offset.x, girdCenter.z - offset.z);
        v2s[2] = new Vector2(girdCenter.x + offset.x, girdCenter.z + offset.z);
        v2s[3] = new Vector2(girdCenter.x - offset.x, girdCenter.z + offset.z);

        Vector3[] up = Edge.GetQuad(v2s[0], v2s[1], 0.02f, 0.1f)[0];
        Vector3[] right = Edge.GetQuad(v2s[1], v2s[2], 0.02f, 0.1f)[0];
        Vector3[] down = Edge.GetQuad(v2s[2], v2s[3], 0.02f, 0.1f)[0];
        Vector3[] left = Edge.GetQuad(v2s[3], v2s[0], 0.02f, 0.1f)[0];

        List<Vector3[]> list = new List<Vector3[]>(4) { up, right, down, left };
        GL.Begin(GL.QUADS);
        for (int i = 0; i < list.Count; i++)
        {
            for (int j = 0; j < list[i].Length; j++)
            {
                GL.Vertex3(list[i][j].x, list[i][j].y, list[i][j].z);
            }
        }
        GL.End();

        GL.PopMatrix();
    }
    public static void Selecte(GameObject obj)
    {
    }

    /// <summary>
    /// Draws a yellow outline of one tileSize cell at height 0.1. Vertex i pairs with (i+1)%4, so
    /// the last edge closes the square.
    /// </summary>
    public static void DrawGird(Vector3 center)
    {
        lineMat.color = new Color(1, 1, 0.1f, 1);
        lineMat.SetPass(0);

        Vector3 offset = new Vector3(Tile.tileSize.x / 2f, 0, Tile.tileSize.y / 2f);
        girdP[0] = new Vector3(center.x - offset.x, offset.y + 0.1f, center.z - offset.z);
        girdP[1] = new Vector3(center.x + offset.x, offset.y + 0.1f, center.z - offset.z);
        girdP[2] = new Vector3(center.x + offset.x, offset.y + 0.1f, center.z + offset.z);
        girdP[3] = new Vector3(center.x - offset.x, offset.y + 0.1f, center.z + offset.z);

        GL.PushMatrix();
        GL.Begin(GL.LINES);

        for (int i = 0; i < girdP.Length; i++)
        {
            GL.Vertex3(girdP[i].x, girdP[i].y, girdP[i].z);
            GL.Vertex3(girdP[(i + 1) % girdP.Length].x, girdP[(i + 1) % girdP.Length].y, girdP[(i + 1) % girdP.Length].z);
        }

        GL.End();
        GL.PopMatrix();
    }
}
