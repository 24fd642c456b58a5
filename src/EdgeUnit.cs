/*
 * Makes a 2D wall object clickable while the draw type is Edit. One static selectedWall tracks the
 * selected wall at a time. Selecting tints the material and opens the wall editor panel, and
 * unselecting restores the 2D wall colour and closes the panel. ReBuildMesh re-extrudes the wall
 * from its edge's current endpoints after a point drag, and DeleteEdge removes the wall through
 * its owning DrawHouseUnit.
 */
using RegionAlgorism;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class EdgeUnit : MonoBehaviour
{
    public DHEdge e;
    public Region region;

    private Material mat;
    private bool foucus;

    private void Start()
    {
        mat = GetComponent<MeshRenderer>().material;
    }


    private void OnMouseEnter()//必须存在  不能删除
    {
        if (DrawHouseUnit.unique.drawType != Enums.DrawType.Edit || EventSystem.current.IsPointerOverGameObject()) return;
    }

    private void OnMouseExit()//必须存在  不能删除
    {
        if (DrawHouseUnit.unique.drawType != Enums.DrawType.Edit || EventSystem.current.IsPointerOverGameObject()) return;

    }

    private void OnMouseUp()
    {
        // Clicks that land on UI are ignored. Outside Edit mode a click only clears the static
        // reference; in Edit mode it toggles this wall's selection.
        if (EventSystem.current.IsPointerOverGameObject()) return;
        if (DrawHouseUnit.unique.drawType != Enums.DrawType.Edit)
        {
            selectedWall = null;
        }
        else if (selectedWall == this)
        {
            selectedWall.UnSelecte();
        }
        else
        {
            Selecte();
        }

    }

    private void OnMouseDrag()//墙体拖动
    {
        if (DrawHouseUnit.unique.drawType != Enums.DrawType.Edit || EventSystem.current.IsPointerOverGameObject()) return;

        // Freezes the camera so dragging a wall does not also pan the view.
        CameraCtr.freezeCam = true;
    }

    public void ReBuildMesh()
    {
        // The first quad's x and z give the wall footprint, which is extruded to the wall height.
        // The object moves to the edge midpoint but keeps its own y, and the collider then reuses
        // the new filter mesh.
        Vector3[] quad = AnalyticGeometry2D.Edge.GetQuad(e.p1, e.p2, DHConfig.wallWidth)[0];

        Vector2[] polygon = new Vector2[quad.Length];

        for (int i = 0; i < polygon.Length; i++)
        {
            polygon[i] = new Vector2(quad[i].x, quad[i].z);
        }

        this.gameObject.transform.position = new Vector3((e.p1.x + e.p2.x) / 2.0f, this.gameObject.transform.position.y, (e.p1.y + e.p2.y) / 2.0f);
        this.gameObject.GetComponent<MeshFilter>().mesh = MeshGenerator.Ms_Extrude(polygon, DHConfig.wallHeight, "t_mesh");
        this.gameObject.GetComponent<MeshCollider>().sharedMesh = this.gameObject.GetComponent<MeshFilter>().sharedMesh;
    }

    private void Selecte()
    {
        if (selectedWall == this) return;
        // Unselects the previous wall first so only one wall stays tinted and the panel opens
        // once.
        if (selectedWall != null) selectedWall.UnSelecte();
        selectedWall = this;
        OpenUI();
        mat.color = new Color32(150, 165, 200, 220);
    }

    public void UnSelecte()
    {
        selectedWall = null;
        mat.color = DHConfig.wallMat2D.color;
        CloseUI();
    }

    public static void UnSelecteWall()
    {
        if (selectedWall != null) selectedWall.UnSelecte();
    }

    public static void DeleteEdge(EdgeUnit wall)
    {
        if (wall == null || wall.e == null) return;
        wall.UnSelecte();
        // Deletion only happens while the 2D draft is active; otherwise the wall is only
        // unselected.
        if (HouseMng.GetDraft2D().gameObject.activeSelf)
        {
            wall.e.drawHouseUnit.DelWall(wall.e);
            selectedWall = null;
        }

    }

    private static void OpenUI()
    {
        CommInter.OnOpenWindow(PanelName.UIEditorWall, null, true);
    }

    private static void CloseUI()
    {
        CommInter.OnCloseWindow(PanelName.UIEditorWall, true);
    }

    private void Focus(bool b)
    {
        // Fetches the material on demand because this can run before Start.
        if (mat == null) mat = GetComponent<MeshRenderer>().material;
        foucus = b;
        if (foucus)
        {
            mat.color = new Color32(150, 165, 200, 220);
        }
        else
        {
            mat.color = DHConfig.wallMat2D.color;
        }
    }

    public static EdgeUnit selectedWall = null;

}
