/*
 * Moves a downloading item with the mouse until the user clicks to place it. Each frame it
 * raycasts from the mouse against a layer chosen by its layer code and moves the static obj, first
 * the progress bar and later the model, to the hit point at a height set by that code. A left
 * click writes the hit into the shared HitInfo, clears fllow and destroys the follower;
 * DownAssetController.DecryptAsset then places the model at that position. It also listens on
 * ViewMode.DelDowning and removes itself in 2D or Top view.
 */
using UnityEngine;

public class DowningMoveCtr : MonoBehaviour
{
    public static GameObject obj;
    public HitInfo hitInfo;

    public enum LayerType
    {
        Floor,
        Door,
        Window,
        Roof,
        Face,
        None,
    }

    public static LayerType type = LayerType.None;

    private int fllowAble;
    private int layerMask;
    /// <summary>
    /// Static so IsFollowing shows whether a follower is still tracking; it goes false on the click
    /// that places the item.
    /// </summary>
    private static bool fllow;

    public string layer = string.Empty;

    // Use this for initialization
    private void Awake()
    {
        // Each new follower sets fllow to true, so IsFollowing reports true from its creation
        // until the placing click.
        fllow = true;
    }

    private void Start()
    {
        // The handler is removed again in DelObj and OnDestroy; removing a handler that is no
        // longer subscribed has no effect.
        ViewMode.DelDowning += DelObj;
        // "1" and "63" use the floor layer, "2" and "61" the roof layer, and "3" and "62" the wall
        // layer; any other code leaves layerMask at 0, so the raycast hits nothing and the item is
        // never moved or placed.
        switch (layer)
        {
            case "1":
                layerMask = 1 << LayerMask.NameToLayer("FloorLayer");
                break;

            case "2":
                layerMask = 1 << LayerMask.NameToLayer("RoofLayer");
                break;

            case "3":
                layerMask = 1 << LayerMask.NameToLayer("WallLayer");
                break;

            case "61":
                layerMask = 1 << LayerMask.NameToLayer("RoofLayer");
                break;

            case "62":
                layerMask = 1 << LayerMask.NameToLayer("WallLayer");
                break;

            case "63":
                layerMask = 1 << LayerMask.NameToLayer("FloorLayer");
                break;
        }
    }

    private void DelObj()
    {
        // Only in TwoD or Top view: obj is destroyed unless it is already a finished model tagged
        // "model", and the follower destroys itself only while it is still following.
        if (EnumList.mType == EnumList.ViewType.TwoD || EnumList.mType == EnumList.ViewType.Top)
        {
            if (obj && !obj.CompareTag("model"))
            {
                Destroy(obj);
            }
            ViewMode.DelDowning -= DelObj;
            if (fllow)
            {
                Destroy(gameObject);
            }
        }
    }

    private void OnDestroy()
    {
        ViewMode.DelDowning -= DelObj;
    }

    // Update is called once per frame
    private void Update()
    {
        // The item does not move while the pointer is over UI.
        if (ShareFunction.CheckGuiRaycastObjects())
        {
            return;
        }
        SetPosition();
    }

    /// <summary>
    /// 设置模型位置
    /// </summary>
    private void SetPosition()
    {
        if (MainFrame.histroyType == MainFrame.HistroyType.Default && fllowAble == 0)
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hitInfo;
            if (Physics.Raycast(ray, out hitInfo, Mathf.Infinity, layerMask))
            {
                Vector3 pos = hitInfo.point;
                // Floor codes "1", "62" and "63" snap to y 0, roof codes "2" and "61" snap to the
                // wall height, and wall code "3" keeps the hit height.
                switch (layer)
                {
                    case "1":
                        pos.y = 0;
                        break;

                    case "2":
                        pos.y = DHConfig.wallHeight;
                        break;

                    case "61":
                        pos.y = DHConfig.wallHeight;
                        break;

                    case "62":
                        pos.y = 0;
                        break;

                    case "63":
                        pos.y = 0;
                        break;

                    case "3":
                        pos.y = hitInfo.point.y;
                        break;
                }
                if (obj && !obj.GetComponent<TuoDongQiangMian>())
                {
                    obj.transform.position = pos;
                }
                // On a click the hit point is stored with the adjusted y; a roof hit at (2, 2.7,
                // 4) stores (2, wallHeight, 4), which DecryptAsset later uses for x and z.
                if (Input.GetMouseButtonDown(0))
                {
                    fllow = false;
                    if (this.hitInfo != null)
                    {
                        this.hitInfo.hitNormal = hitInfo.normal;
                        Vector3 hitPosition = hitInfo.point;
                        hitPosition.y = pos.y;
                        this.hitInfo.hitPosition = hitPosition;
                        this.hitInfo.hitObj = hitInfo.collider.gameObject;
                        type = LayerType.None;
                        // If obj is already the finished model, it is moved straight to the click
                        // point.
                        if (obj && obj.tag == "model" && !obj.GetComponent<TuoDongQiangMian>())
                        {
                            obj.transform.position = hitPosition;
                        }
                    }
                    Destroy(gameObject);
                }
            }
        }
    }

    public static bool IsFollowing()
    {
        return fllow;
    }
}
