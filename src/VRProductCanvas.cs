/*
 * Shows a property panel for one selected piece of furniture in VR. SetVrCanvasPos stores the
 * object, the target to face and its values, shows the panel and fills five slider/field pairs.
 * While it is shown, Update turns the panel and places it above the object. The buttons delete,
 * close, rotate, mirror, start a replacement or copy the object, all working on the static jiaju.
 */
using UnityEngine;
using VRTK;
using UnityEngine.UI;

public class VRProductCanvas : MonoBehaviour
{
    public static VRProductCanvas instance;

    bool isRotal;
    Transform lookAtTargetTrans;

    [SerializeField]
    private Button deleBut;
    [SerializeField]
    private Button closeBut;
    [SerializeField]
    private Button rotateBut;
    [SerializeField]
    private Button fanZhuanBut;
    [SerializeField]
    private Button tiHuanBut;
    [SerializeField]
    private Button copyBut;
    [SerializeField]
    private GameObject[] productGoItem;

    Slider[] mSlider;
    InputField[] mInput;

    /// <summary>
    /// This field is static, so all panels share it. FanZhuan, XuanZhuan and TiHuan read it
    /// directly, so they need SetVrCanvasPos to have set it first.
    /// </summary>
    static GameObject jiaju;

    VRProductValue vRProductValue;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        deleBut.onClick.AddListener(OnDeleButton);
        closeBut.onClick.AddListener(() => { VrCanvasHideShow(false); });
        rotateBut.onClick.AddListener(() => { XuanZhuan(); });
        fanZhuanBut.onClick.AddListener(() => { FanZhuan(); });
        tiHuanBut.onClick.AddListener(() => { TiHuan(); });
        copyBut.onClick.AddListener(() => { Copy(); });

        // The panel hides after its buttons are wired and stays hidden until SetVrCanvasPos shows
        // it.
        gameObject.SetActive(false);

        // Each item must have children named "Slider" and "InputField". Items 0 to 4 show width,
        // depth, height, angle and offground, in that order.
        mSlider = new Slider[productGoItem.Length];
        mInput = new InputField[productGoItem.Length];
        for (int i = 0; i < productGoItem.Length; i++)
        {
            mSlider[i] = productGoItem[i].transform.Find("Slider").GetComponent<Slider>();
            mInput[i] = productGoItem[i].transform.Find("InputField").GetComponent<InputField>();
            mSlider[i].onValueChanged.AddListener((arg0) =>
            {

            });
        }
    }




    public void SetVrCanvasPos(GameObject Jiaju, Transform lookAtTarget, VRProductValue vRProduct)
    {
        vRProductValue = vRProduct;
        jiaju = Jiaju;
        isRotal = true;
        lookAtTargetTrans = lookAtTarget;

        VrCanvasHideShow(true);

        SetAttValue();
    }

    /// <summary>
    /// Each slider ranges from 50% below to 50% above its value; for example, a width of 800 gives
    /// 400 to 1200. Angle uses 0 to 360 instead. Offground runs from hight/2 to |2800 - hight/2|,
    /// so a hight of 1000 gives 500 to 2300. Items past index 4 get 0.
    /// </summary>
    private void SetAttValue()
    {
        float spread = 0.5f;
        for (int i = 0; i < productGoItem.Length; i++)
        {
            float value = 0;
            switch (i)
            {
                case 0:
                    value = vRProductValue.width;
                    break;
                case 1:
                    value = vRProductValue.depth;
                    break;
                case 2:
                    value = vRProductValue.hight;
                    break;
                case 3:
                    value = vRProductValue.angle;
                    break;
                case 4:
                    value = vRProductValue.offground;
                    break;
            }

            mInput[i].text = value.ToString();
            mSlider[i].minValue = value * (1 - spread);
            mSlider[i].maxValue = value * (1 + spread);
            if (i == 3)
            {
                mSlider[i].minValue = 0;
                mSlider[i].maxValue = 360;
            }

            if (i == 4)
            {
                mSlider[i].minValue = vRProductValue.hight / 2;
                mSlider[i].maxValue = Mathf.Abs(2800 - vRProductValue.hight / 2);
            }

            // The value is set after the range because a Unity Slider clamps its value to min and
            // max.
            mSlider[i].value = value;
        }
    }

    void CurPosotion()
    {
        // The panel sits hight / 1000 plus 0.1 above the object's position, with the same x and z.
        Vector3 targetPos = new Vector3(
            jiaju.transform.position.x,
            jiaju.transform.position.y + (vRProductValue.hight / 1000f) + 0.1f,
            jiaju.transform.position.z);
        transform.position = targetPos;
    }

    public void OnDeleButton()
    {
        if (jiaju != null)
        {
            GameObject.Destroy(jiaju);
            jiaju = null;
        }

        // The ray target is cleared and isRotal is dropped, so Update stops moving the panel.
        VRTK_Ray.target = null;
        isRotal = false;
        VrCanvasHideShow(false);
    }

    void FanZhuan()
    {
        Vector3 scale = jiaju.transform.localScale;
        // Negating the z scale mirrors the model along its local z axis.
        jiaju.transform.localScale = new Vector3(scale.x, scale.y, -scale.z);
    }

    void XuanZhuan()
    {
        Vector3 angles = jiaju.transform.eulerAngles;
        // Each press turns the object 45 degrees about y.
        jiaju.transform.eulerAngles = new Vector3(angles.x, angles.y + 45, angles.z);
    }

    void TiHuan()
    {
        // The object's local position, rotation and scale are stored in ReplaceModel, and the load
        // state is set to TiHuan before the main canvas is shown.
        ReplaceModel.storagePosition = jiaju.transform.localPosition;
        ReplaceModel.storageRotate = jiaju.transform.eulerAngles;
        ReplaceModel.storageScale = jiaju.transform.localScale;
        VREnum.loadModelState = VREnum.LoadModelState.TiHuan;

        VrCanvasHideShow(false);

        VRCanvas_Main.instance.MainCanvasHildShow(true);
    }

    void Copy()
    {
        if (!jiaju)
            return;

        GameObject jiajuCopy = GameObject.Instantiate(jiaju);
        jiajuCopy.transform.SetParent(jiaju.transform.parent);
        jiajuCopy.transform.position = jiaju.transform.position;
        jiajuCopy.transform.localScale = jiaju.transform.localScale;
        jiajuCopy.tag = jiaju.tag;
        jiajuCopy.layer = jiaju.layer;
        // The copy's name is a new GUID, then "&", then the id from the original's ModelInfo json;
        // the original must have a ModelInfo.
        jiajuCopy.name = ShareFunction.GetGUID() + "&" + jiaju.GetComponent<ModelInfo>().info.json["id"];
        jiajuCopy.GetComponent<ModelInfo>().info = jiaju.GetComponent<ModelInfo>().info;
        VRPublicFunc.CollisionMove(jiajuCopy.transform, jiaju.transform);

        // The copy is added to the model list; the original's entry is left as it is.
        DataMgr.AllModelInfoList.Add(jiajuCopy);
    }

    private void Update()
    {
        if (isRotal && lookAtTargetTrans != null)
        {
            #region 相机朝向
            // The panel's forward axis is set to point from the target toward the panel.
            Vector3 dir = transform.position - lookAtTargetTrans.position;

            Quaternion rot = Quaternion.LookRotation(dir);
            transform.rotation = rot;
            #endregion

            CurPosotion();
        }
    }


    /// <summary>
    /// 界面显示与隐藏
    /// </summary>
    public void VrCanvasHideShow(bool bl)
    {
        gameObject.SetActive(bl);
        // Hiding the panel clears VRTK_Ray.preTargetName.
        if(!bl)
            VRTK_Ray.preTargetName = string.Empty;
    }
}
