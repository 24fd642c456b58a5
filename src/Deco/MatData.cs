using System.Collections;
using System.Collections.Generic;
using LitJson;
using script.common;
using UnityEngine;

namespace Alchemy
{
    /// <summary>
    /// 材质数据: the finish of every decorated object (by object name), and the texture downloads from the
    /// web service. The downloads are pumped by hand (MoveNext each frame), so they poll their requests; the
    /// last value yielded is the result.
    /// </summary>
    public static class MatData
    {
        public static Dictionary<string, YZInfo> yzInfo = new Dictionary<string, YZInfo>();

        /// <summary>
        /// 铺贴参数: tile size (m), grout width, offset (mm), angle, alignment and pattern.
        /// </summary>
        public class MatInfo
        {
            public float width = 0.6f;
            public float height = 0.6f;
            public float lineWidth = 1f;
            public float ofstX;
            public float ofstY;
            public float angle;
            public Enums.AlignmentType aliType;
            public ProgramMapType programMapType;

            public MatInfo()
            {
            }

            public MatInfo(MatInfo info)
            {
                width = info.width;
                height = info.height;
                lineWidth = info.lineWidth;
                ofstX = info.ofstX;
                ofstY = info.ofstY;
                angle = info.angle;
                aliType = info.aliType;
                programMapType = info.programMapType;
            }
        }

        /// <summary>The textures of the material ids, in their order (null where one fails).</summary>
        public static IEnumerator GetTexturs(int[] ids)
        {
            var textures = new Texture2D[ids.Length];
            for (int i = 0; i < ids.Length; i++)
            {
                var e = GetTextur(ids[i]);
                while (e.MoveNext())
                    yield return null;
                textures[i] = e.Current as Texture2D;
            }
            yield return textures;
        }

        /// <summary>The texture of a material id, or null.</summary>
        public static IEnumerator GetTextur(int id)
        {
            var www = new WWW(string.Format(IUrl.MapPicUrl, id));
            while (!www.isDone)
                yield return null;
            string url = null;
            if (www.error == null)
            {
                JsonData json = JsonMapper.ToObject(www.text);
                if (json["code"].ToString() == "200")
                    url = json["data"]["img"].ToString();
            }
            if (url == null)
            {
                yield return null;
                yield break;
            }
            var e = GetTextur(url);
            while (e.MoveNext())
                yield return null;
            yield return e.Current;
        }

        /// <summary>The texture at an image address, or null.</summary>
        public static IEnumerator GetTextur(string url)
        {
            var www = new WWW(url);
            while (!www.isDone)
                yield return null;
            yield return www.error == null ? www.texture : null;
        }
    }

    /// <summary>
    /// 帧事件: the GL drawing hooks, raised after the camera it sits on renders.
    /// </summary>
    public class UFrame : MonoBehaviour
    {
        public static System.Action DrawGridEvt;
        public static System.Action DrawSizeLineEvt;
        public static System.Action DrawHouseLineEvt;
        public static System.Action AttachHltEvt;
        public static System.Action EdgeQuadsEvt;
        public static System.Action OnPostREvt;
        public static System.Action<float, float> IsWaitForProgressEvt;

        private void OnPostRender()
        {
            DrawGridEvt?.Invoke();
            DrawSizeLineEvt?.Invoke();
            DrawHouseLineEvt?.Invoke();
            AttachHltEvt?.Invoke();
            EdgeQuadsEvt?.Invoke();
            OnPostREvt?.Invoke();
        }
    }
}

/// <summary>
/// 面的轮廓: a surface's outline in its object's local space, and its normal.
/// </summary>
public class PolygonInfo : MonoBehaviour
{
    public List<Vector3> polygon;
    public Vector3 polyNormal;
}
