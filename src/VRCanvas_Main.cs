/*
 * Holds a singleton for the VR main panel that hides itself on Awake. MainCanvasHildShow records
 * the state in the enum and sets the GameObject active or inactive to match.
 */
using UnityEngine;
using UnityEngine.UI;

public class VRCanvas_Main : MonoBehaviour
{
    public VRMainCanvasHildShow vrMainCanvasHildShow;

    /// <summary>
    ///VR界面显示与隐藏枚举
    /// </summary>
    public enum VRMainCanvasHildShow
    {
        Hild = 0,
        Show = 1,
    }

    public static VRCanvas_Main instance;

    void Awake()
    {
        // The last instance to wake becomes the singleton, and the reference stays valid while the
        // panel is hidden.
        instance = this;
        MainCanvasHildShow(false);
    }

    public void MainCanvasHildShow(bool bl)
    {
        if (bl)
            vrMainCanvasHildShow = VRMainCanvasHildShow.Show;
        else
            vrMainCanvasHildShow = VRMainCanvasHildShow.Hild;

        // When inactive, this component gets no further updates until something calls this method
        // with true.
        gameObject.SetActive(bl);
    }
}
