/*
 * Adds per-object behaviour to scene objects. On start, ceramic tiles register with Tile as snap
 * targets. A mouse release in the 2D view toggles one selection shared by all instances, opening
 * or closing the room panel for floors. While tile mode is active, it runs the render callback and
 * outlines the dragged or selected tile. On destroy, it drops the object's entry from the material
 * data by name, and tiles also leave the current region and the snap set.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System;
using System.Collections.Generic;
using Alchemy;

public class ObjectMeta : MonoBehaviour
{
    public Action RendAction;

    public AnalyticGeometry2D.Point index;

    // 当前选择的物体
    private static ObjectMeta selected;

    private void Start()
    {
        switch (tag)
        {
            case "YZ_ceramicTile":
                Tile.AddAttachPoint(gameObject);
                break;
        }
    }

    private void OnMouseUp()
    {
        // A click that lands on UI is ignored, so pressing a button does not also select the
        // object behind it.
        if (EventSystem.current.IsPointerOverGameObject())
        {
            return;
        }
        switch (EnumList.mType)
        {
            case EnumList.ViewType.TwoD:
                Selecte();
                break;
        }
    }

    private void Selecte()
    {
        // Clicking the object that is already selected deselects it, so each click toggles.
        if (this == selected)
        {
            UnSelecte();
            return;
        }

        // The previous selection is released first, so its room panel closes before this object's
        // panel can open.
        if (ObjectMeta.selected != null)
        {
            selected.UnSelecte();
        }
        selected = this;

        switch (tag)
        {
            case "FLOOR":
                HouseMng.OpenRoomPanel(index);
                break;
        }
    }

    public void UnSelecte()
    {
        // This is public, so the guard makes sure that only the current selection can clear the
        // shared field and close the panel.
        if (ObjectMeta.selected != this)
        {
            return;
        }
        selected = null;

        switch (tag)
        {
            case "FLOOR":
                HouseMng.CloseRoomPanel();
                break;
        }
    }

    private void OnRenderObject()
    {
        if (Tile.Active)
        {
            if (null != RendAction)
            {
                RendAction();
            }

            // The outline is drawn only for the one tile being dragged or the one selected, and
            // only while tile mode is active.
            if (gameObject == Tile.dragObj || gameObject == Tile.seltObj)
            {
                Tile.DrawGird(this.gameObject);
            }
        }
    }

    private void OnDestroy()
    {
        switch (tag)
        {
            case "tile_cube":
            case "tile_floor":
            case "PinHua":
            case "YZ_DecoratingLine":
            case "YZ_KickingLine":
            case "YZ_BoDa":
                // Entries are keyed by GameObject name, so renaming an object after creation
                // breaks this removal.
                if (MatData.yzInfo.ContainsKey(name))
                {
                    MatData.yzInfo.Remove(name);
                }
                break;
            case "YZ_ceramicTile":
                if (MatData.yzInfo.ContainsKey(name))
                {
                    MatData.yzInfo.Remove(name);
                }
                if (EditRegion.curEditRg != null && EditRegion.curEditRg.createdObjs.ContainsKey(name))
                {
                    EditRegion.curEditRg.createdObjs.Remove(name);
                }
                // A deleted tile also leaves the region's created list and the snap targets.
                // Otherwise later drags would snap to a tile that no longer exists.
                Tile.DeleteAttachPoint(gameObject);
                break;
            case "Ceil_DingJiaoXian":
                break;
        }
    }
}
