/*
 * Fills a grid of recommended goods from a downloaded JSON list, one round at a time, through the
 * single shared instance. Recommend finds the grid and calls TurnNext, which picks the start index
 * and starts DownAndReadJson. That coroutine fetches the list and starts DownTexture for each slot
 * it fills; DownTexture sets the slot's picture and name and gives it a DownAssetManager holding
 * that item's data. currentID and m_ID carry the position between rounds.
 */
using System.Collections;
using UnityEngine;
using System.ComponentModel.Design;
using LitJson;
using UnityEngine.UI;
using script.Net;
using Newtonsoft.Json;
using script.common;
using System.Drawing;
using script.resource;

public class RecommendGoods
{
    public static readonly RecommendGoods instance = new RecommendGoods();
    private GameObject gridContent;
    /// <summary>
    /// currentID is the next start index and is moved by DownAndReadJson to the last index placed;
    /// m_ID is the start of the round just requested.
    /// </summary>
    private int currentID = 0, m_ID;

    RecommendGoods()
    {

    }
    //推荐商品
    public void Recommend(Transform tran, int m_id = -1)
    {
        // The default of -1 keeps the current position.
        if (m_id != -1)
            currentID = m_id;
        gridContent = tran.Find("bg/gridContent").gameObject;
        TurnNext();
    }
    /// <summary>
    /// 下一轮商品
    /// </summary>
    void TurnNext()
    {
        // With 5 items and 4 slots, rounds start at 0, 3 and 4; the fourth round finds m_ID equal
        // to currentID at 4 and restarts at 0.
        if (m_ID == currentID)
        {
            currentID = 0;
 
        }
        SystemEvt.StartCoroutineAction(instance.DownAndReadJson(currentID));
        m_ID = currentID;
    }
    /// <summary>
    /// 下载Json数据，解析
    /// </summary>
    IEnumerator DownAndReadJson(int k)
    {
        WWW www = new WWW(script.common.IUrl.RecommendGoods);
        yield return www;
        if (www.isDone && www.error == null)
        {
            JsonData json = JsonMapper.ToObject(www.text);
            // Slots are filled only when the reply code is "200".
            if (json["code"].ToString() == "200")
            {
                JsonData data = json["data"];
                int i = 0;
                if (gridContent == null) yield break;
                // Slots are filled in order from index k until the grid children or the data run out.
                for (int j = k; j < data.Count; j++)
                {
                    // Stops when every slot is used; the last placed item becomes the first item
                    // of the next round.
                    if (i == gridContent.transform.childCount) yield break;
                    currentID = j;
                    string goods_id = data[j]["goods_id"].ToString();
                    string img_url = data[j]["img"].ToString();
                    // Each picture loads in its own coroutine, so slots may fill in any order,
                    // each one by its index i.
                    SystemEvt.StartCoroutineAction(DownTexture(i, goods_id, img_url, data[j]));
                    i++;
                }
            }
        }

    }
    /// <summary>
    /// 下载商品图片，添加DownAssetManager脚本
    /// </summary>
    IEnumerator DownTexture(int i, string goods_id, string img_url, JsonData data)
    {
        WWW www = new WWW(img_url);
        yield return www;
        // If a picture fails to load, that slot keeps its earlier content.
        if (www.isDone && www.error == null && gridContent != null)
        {
            Transform obj = gridContent.transform.GetChild(i);
            obj.gameObject.SetActive(true);
            // The slot is renamed to the goods id.
            obj.name = goods_id;
            obj.Find("Image").GetComponent<RawImage>().texture = www.texture;
            DownAssetManager m_downMana = obj.GetComponent<DownAssetManager>();
            // The script is added the first time a slot gets a picture; each round gives it the
            // goods data of the slot's name and picture.
            if (!m_downMana)
            {
                m_downMana = obj.gameObject.AddComponent<DownAssetManager>();
                m_downMana.m_ison = false;
            }
            m_downMana.jsonData = data;

            // When "layer" is missing, an error is logged and the previous type stays.
            if (ReadJSON.ContainsKey(data, "layer"))
            {
                m_downMana.type = data["layer"].ToString();
            }
            else
            {
                Debug.LogError("中不存在 “layer”关键字");
            }
        }
    }
}
