/*
 * Holds the editor's shared state as static enum fields, together with the enum types they use.
 * Each field starts at a fixed value, and other code reads and changes it directly. TipsData
 * copies one goods JSON object into display strings. Factroy builds an instance of a type by
 * reflection and calls one named method on it. Nothing here checks a write, so whichever code
 * assigns a field last decides what every reader sees.
 */
using System;
using System.Reflection;
using LitJson;
using UnityEngine;

 public class EnumList
 {
     public enum EngineType
     {
         LOGIN,
         REGISTER,
         Main,
     }
     /// <summary>
     /// Starts at LOGIN, the first member, so the engine state is LOGIN until other code assigns
     /// another value.
     /// </summary>
     public static EngineType m_EngineState = EngineType.LOGIN;//引擎状态： 
     public enum RenderLightMode
     {
         Day_6500K,
         Day_5500K,
         Day_4000K,
         Night_6500K,
         Night_4000K,
         custom
     }
     public enum BtnStatus
     {
         none,
         normal,
         enter,
         exit,
         disable
     }
     public enum IsPotoState
     {
         jisu,
         poto
     }
     /// <summary>
     /// IsPotoSize has M400_300 as member 0, but IsJiSuSize starts at M800_600, so one size name
     /// has two numbers: M800_600 is 1 here and 0 in IsJiSuSize. Convert between the two enums by
     /// name, not by casting the integer.
     /// </summary>
     public enum IsPotoSize
     {
         M400_300,
         M800_600,
         M1600_1200,
         M2048_1536,
         M3200_2400
     }
     public enum IsJiSuSize
     {
         M800_600,
         M1600_1200,
         M2048_1536,
         M3200_2400
     }
     public static RenderLightMode _renderLightMode = RenderLightMode.Day_6500K;
     public static IsPotoState mIsPotoState = IsPotoState.jisu;
     public static IsPotoSize mIsPotoSize = IsPotoSize.M400_300;
     public static IsJiSuSize mIsJiSuSize = IsJiSuSize.M800_600;
     public enum PanelType
     {
         none,
         linmoTu,
         CAD
     }
     /// <summary>
     /// This has no initializer, so it starts at BtnStatus.none, value 0.
     /// </summary>
     public static BtnStatus mBtnStatus;
     //面板类型
     public static PanelType mPanelType = PanelType.none;
     public static MouseRelese relese = MouseRelese.NO;
     public static TiHuanMaterial tihuan = TiHuanMaterial.NO;
     public static SelectModel selectState = SelectModel.NO;
     public static ViewTex _viewTex = ViewTex.NO;
     /// <summary>
     ///   视图状态： ViewType.TwoD 2D平面图
     ///             ViewType.Top 2D顶视图
     ///             ViewType.ThreeD 3D视图
     ///             ViewType.Free 自由视图
     /// </summary>
     public static ViewType mType;
     public enum OnGoodsClass
     {
         none,
         getPipai,
         getColor,
         getRoomStyle,
         getRoomType,
         getCity,
         getChoiceEstate,
         getSearch
     }
     public static OnGoodsClass onGoodsClss = OnGoodsClass.getPipai;
     public enum IsDel
     {
         none,
         huxing_jiegou,
         yingzhuan_del,
         yg_shengcheng
     }
     public static IsDel m_isDel = IsDel.huxing_jiegou;
     public enum YiGui
     {
         OPEN,
         CLOSE
     }
     /// <summary>
     /// This has no initializer, so it holds OPEN, the member with value 0.
     /// </summary>
     public static YiGui yiGui;

     public enum PayProjec
     {
         NONE,
         YiGui,
         YingZhuang,
         ChuGui,
         MVR
     }
     public static PayProjec payProject = PayProjec.NONE;

     public enum GetRegion
     {
         none,
         province,
         city,
         area
     }

     public enum BranBtnLoadMode
     {
         Brand,
         Goods,
         search
     }

     public static BranBtnLoadMode _branBtnLoadMode = BranBtnLoadMode.Brand;

     public enum IsDrawingPoint
     {
         none,
         TopLeft,
         Top,
         TopRight,
         Left,
         Center,
         Right,
         BottomLeft,
         Bottom,
         BottomRight
     }

     public enum ClickTimes
     {
         zero,
         once,
         twice,
     }

     public enum PointState
     {
         none,
         IsGround,
         IsWall
     }

     public enum SelectModel
     {
         YES,
         NO
     }

     public enum ViewTex
     {
         YES,
         NO
     }

     public enum MouseRelese
     {
         YES,
         NO
     }

     public enum TiHuanMaterial
     {
         YES,
         NO
     }

     public enum OnHovel
     {
         yes,
         no,
     }
     /// <summary>
     /// This has no initializer, so it starts as yes, value 0.
     /// </summary>
     public static OnHovel onHovel;

     public static Enums.AlignmentType m_IsAlignment = Enums.AlignmentType.LeftUp;

     public enum IsXian
     {
         none,
         jiaoxian,
         dingxian,
         waterTank,
         cookingBench,
         TaiMian,
         YiMen
     }

     public static IsXian OnIsXian = IsXian.none;

     public enum IsWall
     {
         none,
         commWall,
         bearingWall,
         lowWall
     }

     public static IsWall OnIsWall = IsWall.none;

     public enum IsDirection
     {
         Top,
         Bottom,
         Left,
         Right,
         forward,
         after
     }

     /// <summary>
     /// The explicit none matters: none is the last CabinetsShow member, value 5, while a field
     /// with no initializer would hold Cabinets, value 0.
     /// </summary>
     public static CabinetsShow m_yiguiBodyIsShow = CabinetsShow.none;

     public enum CabinetsShow
     {
         Cabinets,
         wall,
         doorsAndWindows,
         ceiling,
         furniture,
         none,
     }
     public enum Shannumber
     {
         two,
         three,
         four,
         five,
         six
     }

     public static Shannumber m_Shannumber = Shannumber.two;

     public enum JiaocuoType
     {
         InCross,
         MirrorCross
     }

     public static JiaocuoType m_JiaocuoType = JiaocuoType.InCross;

     public enum DoorRotalType
     {
         Move,
         Rotal,
     }

     public enum DkmMainTex
     {
         tex_left,
         tex_right,
     }

     public enum JzAttr
     {
         leftImmovable,
         rightImmovable,
         backImmovable,
         frontImmovable,
         bottomImmovable,
         topImmovable
     }

     public enum JzSurface
     {
         LRsurface,
         FBsurface,
         UDsurface
     }

     public enum IsCameraColor
     {
         none,
         normal,
         tihuan
     }

     public static IsCameraColor m_IsCameraColor = IsCameraColor.none;
     /// <summary>
     /// mType has no initializer, so it starts as TwoD, member 0. QuickKeyCtr sends no model tool
     /// while the view is TwoD or Top.
     /// </summary>
     public enum ViewType
     {
         TwoD,
         Top,
         ThreeD,
         Free
     }


     /// <summary>
     /// 鼠标形态， Draw:绘图、Drag:拖拽、 Tex:木纹
     /// </summary>
     public enum MouseStyle
     {
         Draw,
         Drag,
         Tex,
         Wait,
         Move,
         None,
     }

     /// <summary>
     /// Flat string copy of one goods entry. Every field starts empty except m_img, which starts
     /// null.
     /// </summary>
     public class TipsData
     {
         public string m_id = string.Empty;
         public string m_name = string.Empty;
         public string m_business = string.Empty;
         public string m_size = string.Empty;
         public string m_price = string.Empty;
         public string m_img;

         /// <summary>
         /// Reads id, name, seller_id, size, sell_price and img from the JSON object, putting
         /// seller_id in m_business and sell_price in m_price. A null argument keeps the defaults,
         /// so m_img stays null and the other fields stay empty.
         /// </summary>
         public TipsData(JsonData m_jsonData)
         {
             if (m_jsonData != null)
             {
                 m_id = m_jsonData["id"].ToString();
                 m_name = m_jsonData["name"].ToString();
                 m_business = m_jsonData["seller_id"].ToString();
                 m_size = m_jsonData["size"].ToString();
                 m_price = m_jsonData["sell_price"].ToString();
                 m_img = m_jsonData["img"].ToString();
             }
         }
     }

     public enum YiGuiView
     {
         none,
         SanD,
         Top,
         Front,
     }
     public static YiGuiView yiGuiView = YiGuiView.SanD;

     /// <summary>
     /// Like m_commType and Classification below, this has no initializer and starts at its type's
     /// default value.
     /// </summary>
     public static MainState m_mainState;//(指令系统)进入主程序后当前状态

     public static CommIngType m_commType;//进入主程序后当前其它功能状态

     public static ClassificationID Classification;
 }

 public class Factroy
 {
     /// <summary>
     /// Each call makes a new T, and passing true allows a non-public parameterless constructor.
     /// The method is then found by name among public, non-public, instance and static methods. A
     /// name that matches no method is skipped silently. A null arg means no arguments, and the
     /// method's return value is dropped. For a static method the new instance is still created,
     /// but the call does not use it.
     /// </summary>
     public static void CreateInstance<T>(string funcName, object[] arg = null)
     {
         Type type = typeof(T);
         System.Object obj = Activator.CreateInstance(type, true);
         MethodInfo myfun = type.GetMethod(funcName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static);
         if (myfun != null)
             myfun.Invoke(obj, arg);
     }
 }
