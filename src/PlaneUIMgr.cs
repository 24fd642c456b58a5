/*
 * Holds the plan's basic details and house details as static fields inside two structs, reached by
 * type name without an instance. UpToService reads them into the order form and sends nothing
 * unless planeName is set.
 */
using LitJson;
using script.common;
using UnityEngine;
using UnityEngine.UI;



public class PlaneUIMgr
{
    
    /// <summary>
    ///　基本信息
    /// </summary>
    public struct BaseInfo
    {
        public static string planeName;
        public static string UserName;
        public static string telphone;
        public static string fengge;
        public static string houseType;
    }
    /// <summary>
    /// 户型详情
    /// </summary>
    public struct PlaneInfo
    {
        //建筑面积
        public static string text_build;
        //套内面积
        public static string text_taonei;
        //户型的类型
        public static string buildType;
        //几室几厅几卫几厨
        public static string shi;
        public static string ting;
        public static string wei;
        public static string chu;
        //所在城区
        public static string cityType;
        //物业公司
        public static string propertiesType;
    }

}
