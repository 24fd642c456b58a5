/*
 * Holds a surface's type, textures and material settings. The copy constructor binds the data to a
 * new object. It shares the texture list and textures, makes a new texturIds list and builds a new
 * MatInfo from the source.
 */
using UnityEngine;
using System.Collections.Generic;
using Alchemy;
using UnityEngine.EventSystems;

public class YZInfo
{
    public YZ_type YZ_Type;
    public GameObject thisObj;
    public List<Texture> texs;
    public Texture mainTex;
    public Texture origTex;
    public Texture profileTex;
    public List<string> texturIds;

    /// <summary>
    /// The copy constructor replaces this default with a MatInfo built from the source.
    /// </summary>
    public MatData.MatInfo matInfo = new MatData.MatInfo();

    public YZInfo(GameObject obj, YZInfo info)
    {
        YZ_Type = info.YZ_Type;
        thisObj = obj;
        // The texture list is assigned, not copied, so both infos share one list.
        texs = info.texs;
        mainTex = info.mainTex;
        origTex = info.origTex;
        profileTex = info.profileTex;
        // A null texturIds stays null; otherwise the copy gets its own list of the same ids.
        texturIds = info.texturIds == null ? null : new List<string>(info.texturIds);
        matInfo = new MatData.MatInfo(info.matInfo);
    }

    /// <summary>
    /// Builds info for a new surface. Size defaults to 0.6 by 0.6, matching Tile.tileSize.
    /// texturIds and profileTex stay unset.
    /// </summary>
    public YZInfo(List<Texture> _textures, GameObject _obj, YZ_type _YZType = YZ_type.ProgramTex, Enums.AlignmentType _alignment = Enums.AlignmentType.LeftUp, float offsetX = 0f, float offsetY = 0f, float _angle = 0f, float _lineWidth = 1.0f, float _width = 0.6f, float _height = 0.6f, Texture2D _mainTex = null)
    {
        YZ_Type = _YZType;
        thisObj = _obj;
        matInfo.width = _width;
        matInfo.height = _height;
        matInfo.aliType = _alignment;
        matInfo.lineWidth = _lineWidth;
        matInfo.ofstX = offsetX;
        matInfo.ofstY = offsetY;
        matInfo.angle = _angle;
        mainTex = _mainTex;
        texs = _textures;
    }
}
