using System;
using script.loginRegister;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 订单: the plan's name and buyer, saved as an order (its number shows); an order reopened by its number; a floor
/// shown (a new number starts an empty floor) or deleted.
/// </summary>
public class UIOrder : MonoBehaviour
{
    public InputField planeName, userName, phone, area, orderId, floor;
    public Button save, open, floorBtn, delFloor;
    public Text orderNo;

    private void Start()
    {
        planeName.onEndEdit.AddListener(text => PlaneUIMgr.BaseInfo.planeName = text);
        userName.onEndEdit.AddListener(text => PlaneUIMgr.BaseInfo.UserName = text);
        phone.onEndEdit.AddListener(text => PlaneUIMgr.BaseInfo.telphone = text);
        save.onClick.AddListener(() => CommonUtils.UISave(area.text, area.text, string.Empty, string.Empty, string.Empty, string.Empty));
        open.onClick.AddListener(() => RegainHouseMgr.RegainHouseData(int.Parse(orderId.text), true));
        floorBtn.onClick.AddListener(() =>
        {
            Message_Deal.floorMaxID = Math.Max(Message_Deal.floorMaxID, int.Parse(floor.text));
            SystemEvt.mBackMoreHouse(floor.text, RegainHouseMgr.LayerType.BUILD);
        });
        delFloor.onClick.AddListener(() => SystemEvt.mBackMoreHouse(floor.text, RegainHouseMgr.LayerType.DEL));
    }

    private void Update()
    {
        orderNo.text = "订单 " + LoginSucces.OrderID + " 楼层 " + OrderMgr.floorID + "/" + Message_Deal.floorMaxID;
    }
}
