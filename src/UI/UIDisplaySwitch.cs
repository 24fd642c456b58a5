using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 显示开关: what the plan shows (room names, areas, labels, the roof, the upper and lower furniture).
/// </summary>
public class UIDisplaySwitch : MonoBehaviour
{
    public Toggle roomName;
    public Toggle area;
    public Toggle roomUI;
    public Toggle roof;
    public Toggle topFurniture;
    public Toggle groundFurniture;

    private void Start()
    {
        roomName.onValueChanged.AddListener(HouseMng.OnShowRoom);
        area.onValueChanged.AddListener(HouseMng.OnShowArea);
        roomUI.onValueChanged.AddListener(HouseMng.SetRoomUIActive);
        roof.onValueChanged.AddListener(HouseMng.RoofVisible);
        topFurniture.onValueChanged.AddListener(HouseMng.OnShowTopFurniture);
        groundFurniture.onValueChanged.AddListener(HouseMng.OnShowGrondFurniture);
    }
}
