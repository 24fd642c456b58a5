/*
 * Switches between the normal view and the VR rig. OpenVrSet hides the camera named "UI Camera"
 * and starts a coroutine that creates the VR prefab at the house centre and keeps it in CameraRig.
 * CloseVrSet shows the UI camera again, unloads the VRTK SDK setup and destroys the rig.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using VRTK;

public class VRCameraMgr : MonoBehaviour
{
    private static Camera uiCam;
    static string deviceName = null;
    static GameObject CameraRig;

    public static void CloseVrSet()
    {
        if (uiCam != null)
            uiCam.gameObject.SetActive(true);
        if (VRTK_SDKManager.instance != null)
            VRTK_SDKManager.instance.UnloadSDKSetup(true);
        if (CameraRig != null)
            GameObject.Destroy(CameraRig);
    }

    public static void OpenVrSet()
    {
        Camera[] cams = Camera.allCameras;
        // Every camera with this name is hidden, and the last one found is the one that CloseVrSet
        // shows again.
        for (int i = 0; i < cams.Length; i++)
        {
            if (cams[i].name == "UI Camera")
            {
                uiCam = cams[i];
                uiCam.gameObject.SetActive(false);
            }
        }
        // The methods are static, so the coroutine is started through SystemEvt rather than on
        // this component.
        SystemEvt.StartCoroutineAction(OpenVR());
    }

    private static IEnumerator OpenVR()
    {
        GameObject VR = GameObject.Instantiate(Resources.Load<GameObject>("VR"));
        // Unused assets are unloaded after the prefab has been instantiated.
        Resources.UnloadUnusedAssets();
        VR.name = "VR";
        CameraRig = VR;
        VR.transform.position = DrawHouseUnit.unique.Center();
        VR.transform.localScale = Vector3.one;
        yield return null;
    }
}
