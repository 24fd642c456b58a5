/*
 * Fetches a goods record by ID and, depending on its "may" field, either dispatches the item's
 * thumbnail texture as a message or downloads, decrypts and places an asset bundle model.
 * LoadGoodInfo stores the target transform in the static m_trans and starts GoodInfo. For "may"
 * equal to "1", control passes through ModelPlatformSelect, LoadAssets, DecryptAsset and LoadImage
 * as chained coroutines. LoadAssets creates a DowningMoveCtr follower that shares one HitInfo with
 * DecryptAsset, so a click made during the download decides where the model lands. The static
 * fields m_trans, m_texture and DowningMoveCtr.obj are shared by every request.
 */
using System.Collections;
using LitJson;
using UnityEngine;
using MyClass;
using UnityEngine.UI;
using script;
using script.common;
using System;

/// <summary>
/// Each goods info request keeps the transform it was made for, so a second LoadGoodInfo before
/// the first finishes leaves the first request's texture as it was.
/// </summary>
public class DownAssetController
{
    public static GameObject Model;

    private static Transform m_trans;
    private static Texture m_texture;

    public static void LoadGoodInfo(int ID, string key, Transform _trans)
    {
        // Must be set before the coroutine starts, because GoodInfo reads m_trans in its first
        // statement.
        m_trans = _trans;
        ModelSelect.UnSelect();
        SystemEvt.StartCoroutineAction(GoodInfo(ID, key));
    }

    /// <summary>
    /// 获取基本信息
    /// </summary>
    /// <param name="ID"></param>
    /// <param name="key"></param>
    /// <returns></returns>
    public static IEnumerator GoodInfo(int ID, string key)
    {
        Transform trans = m_trans;
        WWW www = new WWW(IUrl.goods_info + ID);
        yield return www;
        // On a network error or a code other than "200" the coroutine ends without dispatching or
        // downloading anything.
        if (www.isDone && null == www.error)
        {
            JsonData json = JsonMapper.ToObject(www.text);
            Debug.Log(www.text);
            if (json["code"].ToString() == "200")
            {
                // A "data" object without a "may" entry ends the request here, since every branch
                // below depends on it.
                if (!ReadJSON.ContainsKey(json["data"], "may")) yield break;
                string m_may = json["data"]["may"].ToString();
                // The transform needs a child named "frame" with a RawImage; its current texture
                // is the thumbnail sent with the messages.
                m_texture = trans.Find("frame").GetComponent<RawImage>().texture;
                // "0" and "2" only dispatch the thumbnail and data, "1" downloads a model, and any
                // other value does nothing.
                if (m_may == "0")
                {
                    // In model-library mode the message is tagged yz_wallpaper instead of the
                    // current mode.
                    if (EnumList.m_commType == CommIngType.modelLibrary)
                    {
                        MessageInterface<MessageDef.IsCommTexture>.Dispatch(new MessageDef.IsCommTexture { arg_id = ID.ToString(), arg_texture = m_texture, arg_Type = CommIngType.yz_wallpaper, arg_jsondata = json["data"] });
                    }
                    else
                    {
                        MessageInterface<MessageDef.IsCommTexture>.Dispatch(new MessageDef.IsCommTexture { arg_id = ID.ToString(), arg_texture = m_texture, arg_Type = EnumList.m_commType, arg_jsondata = json["data"] });
                    }
                }
                else if (m_may == "1")
                {
                    // The fixed value 1 is passed on as the id that LoadAssets hands to the
                    // progress bar loader.
                    ModelPlatformSelect(json, 1, key);
                }
                else if (m_may == "2")
                {
                    // Enum.Parse accepts a member name or a numeric string such as "61"; any other
                    // key throws.
                    MessageInterface<MessageDef.IsOnlyTexture>.Dispatch(new MessageDef.IsOnlyTexture { arg_id = ID.ToString(), arg_texture = m_texture, arg_Type = (CommData.CateGoryType)Enum.Parse(typeof(CommData.CateGoryType), key), arg_jsondata = json["data"] });
                }
            }
        }
    }

    /// <summary>
    /// 平台选择，下载模型资源
    /// </summary>
    /// <param name="json"></param>
    /// <param name="id"></param>
    private static void ModelPlatformSelect(JsonData json, int id, string key)
    {
        string url = null;
        //没对应的环境变量，根据编译预处理取值
        url = json["data"]["pc"].ToString();
        SystemEvt.StartCoroutineAction(LoadAssets(url, json, id, key));
    }

    /// <summary>
    /// Follows the same path as ModelPlatformSelect: the data.pc URL is passed to LoadAssets.
    /// </summary>
    private static void ImagePlatformSelect(JsonData json, int id, string key)
    {
        string url = null;
        //没对应的环境变量，根据编译预处理取值
        url = json["data"]["pc"].ToString();
        SystemEvt.StartCoroutineAction(LoadAssets(url, json, id, key));
    }

    /// <summary>
    /// 加载资源
    /// </summary>
    /// <param name="url"></param>
    /// <param name="json"></param>
    /// <param name="id"></param>
    /// <returns></returns>
    private static IEnumerator LoadAssets(string url, JsonData json, int id, string key)
    {
        string m_layer = json["data"]["layer"].ToString();
        // The bar's first child is scaled on y to show download progress from 0 to 1.
        GameObject pBar = CommonUtils.LoadProgressbar(id, json["data"]["id"].ToString(), m_layer);
        HitInfo hitInfo = new HitInfo();
        using (WWW www = new WWW(url))
        {
            // The follower gets the bar as its static obj, the shared hitInfo and the layer code;
            // its Start reads layer to choose a raycast mask, so layer is set here, before its
            // first frame.
            GameObject dowming = new GameObject("DowningMoveCtr");
            DowningMoveCtr.obj = pBar;
            dowming.AddComponent<DowningMoveCtr>().hitInfo = hitInfo;
            dowming.GetComponent<DowningMoveCtr>().layer = m_layer;

            pBar.SetActive(true);
            //下载进度更新
            while (!www.isDone)
            {
                // Waits one frame per pass, so the bar refreshes every frame; a progress of 0.4
                // gives a scale of (1, 0.4, 1).
                yield return Message_Deal.IEwaitForEndOfFrame;
                pBar.transform.GetChild(0).localScale = new Vector3(1, www.progress, 1);

                if (EnumList.mType == EnumList.ViewType.Top)
                {
                    // In Top view the cursor shows the wait style during the download and is reset
                    // after DecryptAsset.
                    MouseController.SetMouseCursor(CoordinateTrans.cursor[0], EnumList.MouseStyle.Wait);
                }
            }
            yield return www;

            if (www.isDone && null == www.error)
            {
                pBar.SetActive(false);
                // The bar is only hidden here, because DecryptAsset still reads its position and
                // destroys it at the end.
                yield return DecryptAsset(www, json, pBar, key, hitInfo);
                if (EnumList.mType == EnumList.ViewType.Top)
                {
                    CoordinateTrans.mouseStyle = null;
                    MouseController.SetMouseCursor(null, EnumList.MouseStyle.None);
                }
            }
            else
            {
                // On a download error both the bar and the follower are removed, and no model is
                // made.
                UnityEngine.Object.Destroy(pBar);
                UnityEngine.Object.Destroy(dowming);
            }
        }
    }

    /// <summary>
    /// 模型解密
    /// </summary>
    /// <param name="www"></param>
    /// <param name="json"></param>
    /// <param name="pBar"></param>
    /// <returns></returns>
    private static IEnumerator DecryptAsset(WWW www, JsonData json, GameObject pBar, string type, HitInfo hitInfo)
    {
        //解密过程
        byte[] data = www.bytes;
        // The downloaded bytes are AES-decrypted with CommData.key before they are loaded as a
        // bundle.
        byte[] decryptedData = AESEncryption.AESDecrypt(data, CommData.key);
        AssetBundleCreateRequest acr = AssetBundle.LoadFromMemoryAsync(decryptedData);

        yield return acr;
        AssetBundle bundle = acr.assetBundle;
        // If the decrypted bytes do not form a bundle, the coroutine ends without creating a
        // model.
        if (null != bundle)
        {
            AssetBundleRequest request = bundle.LoadAssetAsync<GameObject>(bundle.mainAsset.name);
            yield return request;
            GameObject obj = GameObject.Instantiate(request.asset) as GameObject;
            // Unload(false) frees the bundle but keeps the instance just created from it.
            bundle.Unload(false);
            www.Dispose();
            www = null;
            if (EnumList.relese == EnumList.MouseRelese.YES && RegainHouseMgr.backmgr == RegainHouseMgr.BackMgr.close)
            {
                obj.transform.position = pBar.transform.position;
            }
            if (!obj.GetComponent<MeshFilter>())
            {
                obj.AddComponent<MeshFilter>();
            }
            if (obj.GetComponent<Collider>())
            {
                UnityEngine.Object.Destroy(obj.GetComponent<Collider>());
            }

            // From here on the object returned by ResetCenterPosition is used; storing it in
            // DowningMoveCtr.obj and hitInfo.model lets a follower that is still running move the
            // model itself.
            obj = DowningMoveCtr.obj = hitInfo.model = AxisConversion.ResetCenterPosition(obj, json["data"]["layer"].ToString());
            obj.transform.SetParent(ShareFunction.CreateModelParent());

            CurrentGoodInfo info = new CurrentGoodInfo();
            // Requires a BoxCollider on the object returned by ResetCenterPosition.
            info.size = obj.GetComponent<BoxCollider>().size;
            info.json = json["data"];
            info.type = type;
            // LoadImage attaches a ModelInfo only if the image download succeeds.
            yield return LoadImage(json["data"]["img"].ToString(), info, obj);

            // Joins a fresh GUID and the record id with "&"; the "model" tag stops
            // DowningMoveCtr.DelObj from destroying the object.
            obj.name = ShareFunction.GetGUID() + "&" + json["data"]["id"].ToString();
            obj.tag = "model";
            if (pBar)
            {
                obj.transform.position = pBar.transform.position;
            }
            // A non-zero hitPosition means the user clicked while the model was downloading; x and
            // z come from the click and y from the bar, so a click at (3, 0, 5) with the bar at y
            // 0 gives (3, 0, 5).
            if (hitInfo.hitPosition != Vector3.zero)
            {
                obj.transform.position = new Vector3(hitInfo.hitPosition.x, pBar.transform.position.y, hitInfo.hitPosition.z);
            }

            string m_layer = json["data"]["layer"].ToString();

            ReceiveMessage.SetCompont(obj, m_layer, false);
            UnityEngine.Object.Destroy(pBar);
            yield return Message_Deal.IEwaitForEndOfFrame;
            // The model is registered in AllModelInfoList and recorded in the history as a build,
            // with its final position, scale and rotation.
            DataMgr.AllModelInfoList.Add(obj);
            HistroyRecodMgr.RecodData(obj.name, null, json["data"], "1", hitInfo.face, obj.transform.position, obj.transform.localScale, obj.transform.eulerAngles, type, HistroyRecodMgr.MgrType.build);
        }
    }

    private static IEnumerator SetPosition(GameObject obj)
    {
        // WaitUntil calls SetTransPosition every frame; the wait ends on the first frame the left
        // button is up.
        yield return new WaitUntil(() =>
        {
            return SetTransPosition(obj);
        });
    }

    private static bool SetTransPosition(GameObject obj)
    {
        if (Input.GetMouseButton(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit TreeRHit;
            if (Physics.Raycast(ray, out TreeRHit))
            {
                // While the button is held, the object follows the hit point at a fixed height of
                // 0.1.
                obj.transform.position = new Vector3(TreeRHit.point.x, 0.1F, TreeRHit.point.z);
                return false;
            }
            else
            {
                return false;
            }
        }
        else
        {
            return true;
        }
    }

    /// <summary>
    /// When the image fails to download, no ModelInfo is attached and no error is reported.
    /// </summary>
    public static IEnumerator LoadImage(string url, CurrentGoodInfo info, GameObject obj)
    {
        WWW www = new WWW(url);
        yield return www;
        if (www.isDone && null == www.error)
        {
            info.m_texture = www.texture;
            obj.AddComponent<ModelInfo>().info = info;
        }
    }
}

/// <summary>
/// 模型的射线碰撞信息
/// </summary>
public class HitInfo
{
    public GameObject hitObj;
    public GameObject model;
    public Vector3 hitPosition;
    public Vector3 hitNormal;
    public string face;
}
