/*
 * Builds the repeat unit of a floor tile-laying pattern as one new Texture2D. Each public method
 * stands for one pattern and forwards its tiles, in argument order, to Compose. A digit in the
 * pattern's layout string picks a tile by that order, so digit 0 is t0. Compose sizes the texture
 * from the first tile plus lineWidth, fills every pixel with either a sampled tile pixel or the
 * grout colour, and hands the result back twice: as the return value and through noBorderImage. No
 * state is kept between calls, so each call allocates a fresh texture.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Alchemy
{
    /// <summary>
    /// 拼法贴图: composes the repeat unit of a tile-laying pattern from its tile textures, with grout lines
    /// lineWidth pixels wide.
    /// </summary>
    public static class FloorTiledMgr
    {
        /// <summary>
        /// Opaque light grey used for every grout pixel, which fills the lineWidth-wide strips on
        /// the right and top edge of each cell; with lineWidth 0 no pixel takes this colour.
        /// </summary>
        private static readonly Color grout = new Color(0.85f, 0.85f, 0.85f, 1f);

        /// <summary>
        /// The repeat unit of each pattern as its name lays the tiles: rows from the top, split by '/'; a digit is one
        /// cell holding that tile, a leading '+' shifts its row by half a cell.
        /// </summary>
        private static readonly Dictionary<string, string> layouts = new Dictionary<string, string>
        {
            { "JiaoCuoPu", "01/10" },
            { "SanJiaoPu", "011/+011" },
            { "SanLiuJiuPu", "0/+0" },
            { "SanJiaoPu_2", "01/+10" },
            { "JianGePu", "00/01" },
            { "ZhiPu", "0" },
            { "FengChePu", "001/101/100" },
            { "XuanFengPu", "0/+0" },
            { "DaZhuanQianXiaoZhuan", "000/001" },
            { "DaZhuanQianXiaoZhuan_201", "001/002" },
            { "DaZhuanQianXiaoZhuan_202", "01/02" },
            { "DaZhuanQianXiaoZhuan_301", "000/102" },
            { "DaZhuanQianXiaoZhuan_302", "0012" },
            { "DaZhuanQianXiaoZhuan_303", "00/12" },
            { "GongZiPu", "0/+0" },
            { "CuoWeiPu", "01/+01" },
            { "BianZhiPu", "0110/1001" },
            { "LiTiPu", "012/120/201" },
            { "SanWeiYiTi", "012/+012" },
            { "DaZhuanQianXiaoZhuan_304", "0001/0100" },
            { "XingGuangCuiCan", "010/111/010" },
            { "FengChePu_2", "0111/1101" },
            { "PingXingCuoWei21", "001/+001" },
            { "JingZiPu21", "101/000/101" },
            { "JinJinXiangYi", "0011/+1100" },
            { "LiuBianPu", "0/+0" },
            { "PingXingPu1", "0/1" },
            { "TiZiPu3", "01/01/11" },
            { "PingXingPu41111", "0/1/2/3" },
            { "JiaoCuoPu282", "0011/1100" },
            { "JiaoCuoPu3222", "012/201" },
            { "YuGuPin", "012/+120/201" },
            { "FengChePu31", "012/340/123" },
            { "FengChePu32", "0123/4560/1234" },
            { "FengChePu3", "001/110" },
            { "FengChePu4", "0111/0001" },
            { "FengChePu7", "01/11/10" },
            { "FengChePu8", "01/23" },
            { "MoFangPu211", "00/11" },
            { "MoFangPu241", "01/01/10" },
            { "MoFangPu246", "011/101/110" },
            { "MoFangPu253", "0101/0011" },
            { "MoFangPu3184", "012/021" },
            { "MoFangPu38122", "0012/1200" },
            { "MoFangPu3984", "012/210" },
            { "ShuangPinGongZi1", "01/+01" },
            { "ShuangPinGongZi2", "0011/+0011" },
            { "HengShuPin1", "0/+1" },
            { "TiZiPu2", "0/1/0/2" },
            { "TiZiPu4", "012/000" },
            { "TiZiPu5", "0102" },
            { "TiZiPu7", "012/012/000" },
            { "TiZiPu8", "0123/+0123" },
            { "JiaoCuoPu211", "011/100" },
            { "JiaoCuoPu222", "0011/0011/1100/1100" },
            { "JiaoCuoPu242", "01/00/10/00" },
            { "JiaoCuoPu281", "001/100" },
            { "JingZiPu31", "010/212/010" },
            { "HengShuPu25", "0123/2301" },
            { "HengShuPu32", "001/+110" },
            { "HengShuPu43", "0001/+1000" },
            { "SanWeiYiTi2", "012/+201" },
            { "PingXing71", "0/1/2/3/4/5/6" },
            { "SanJiaoXingPuFa3", "010/+101" },
            { "FengCheQianXiaoZhuan3448", "001/021/000" },
            { "TiZiPuShuang", "01/+01/01" },
            { "PingXingPu223", "0/0/1" },
            { "PingXingPu3511", "00/11/22" },
            { "PingXingPu221", "0/1/1" },
            { "DaZhuanQianXiaoSanJiaoZhuan", "0012/0000" },
            { "XingGuangCuiCan2", "010/121/010" },
            { "MoFangJuXing1", "01/23/32/10" },
            { "MoFangJuXing2", "01/12/20" },
        };

        /// <summary>
        /// Lays the tiles out in cells of the first tile's size, each followed right and above by lineWidth pixels of
        /// grout. A missing tile gives no texture.
        /// </summary>
        private static Texture Compose(string pattern, GameObject target, ref Texture2D noBorderImage, int lineWidth, params Texture2D[] tiles)
        {
            // A null entry in tiles stops the build before any texture is allocated, and this null
            // return leaves noBorderImage as the caller passed it.
            if (Array.IndexOf(tiles, null) >= 0)
                return null;
            // The pattern must be a key of layouts, or the lookup throws; each string between
            // slashes is one row of cells, and the first string is the top row of the texture.
            string[] rows = layouts[pattern].Split('/');
            // Every cell is sized by the first tile: w by h pixels of tile plus lineWidth of
            // grout. With a 100 by 100 first tile and lineWidth 2, a cell is 102 by 102 pixels.
            int w = tiles[0].width, h = tiles[0].height, cw = w + lineWidth, ch = h + lineWidth;
            // Width counts the cells of the first row without its '+', and height counts the rows.
            // Later rows must have at least as many cells, since a shorter row would be indexed
            // past its end. For "01/10" with 102-pixel cells this gives 204 by 204.
            var tex = new Texture2D(rows[0].TrimStart('+').Length * cw, rows.Length * ch);
            // Pixels are gathered row by row from the bottom, in the order SetPixels expects, and
            // written in one call after the loops.
            var pixels = new Color[tex.width * tex.height];
            for (int y = 0; y < tex.height; y++)
            {
                // Unity textures start at the bottom row, so y / ch counts cells upward and is
                // mirrored against the row list. In "0/+0" with ch 102, y 0 to 101 read "+0" and y
                // 102 to 203 read "0".
                string row = rows[rows.Length - 1 - y / ch];
                // A row marked with '+' is offset by half a cell, rounded down for an odd cell
                // width (101 gives 50), so its joints fall midway between those of the
                // neighbouring rows.
                int shift = row[0] == '+' ? cw / 2 : 0;
                // The marker is stripped only after the shift is read, so the character indexing
                // below lands on tile digits alone.
                row = row.TrimStart('+');
                for (int x = 0; x < tex.width; x++)
                {
                    // sx is the source column after the shift, wrapped by the texture width so a
                    // shifted row still meets its own start where the texture repeats; px and py
                    // are the position inside the cell. With cw 102 and shift 51, x 60 gives sx 9
                    // and px 9, while x 51 gives sx 0.
                    int sx = (x + shift) % tex.width, px = sx % cw, py = y % ch;
                    // The cell's digit character minus '0' indexes tiles, so any digit at or above
                    // the number of tiles passed would be out of range; each wrapper below passes
                    // a tile for every digit its layout uses.
                    Texture2D tile = tiles[row[sx / cw] - '0'];
                    // Pixels to the right of the tile (px >= w) or above it (py >= h) are grout.
                    // The rest sample the chosen tile, stretched to the first tile's size by
                    // integer division to the nearest lower pixel: a 50-pixel-wide tile in
                    // 100-pixel cells maps px 99 to 99 * 50 / 100 = 49. GetPixel needs every tile
                    // to be readable.
                    pixels[y * tex.width + x] = px >= w || py >= h ? grout : tile.GetPixel(px * tile.width / w, py * tile.height / h);
                }
            }
            // SetPixels needs exactly width * height colours, which is the size the array was
            // allocated with; Apply then uploads the pixels so the texture can be rendered.
            tex.SetPixels(pixels);
            tex.Apply();
            // The ref parameter receives the same composed texture as the return value, grout
            // included, not a separate copy.
            noBorderImage = tex;
            return tex;
        }

        /// <summary>
        /// Checkerboard of two tiles: "01/10" gives two cells by two, with t0 at the top left and
        /// bottom right.
        /// </summary>
        public static Texture JiaoCuoPu(Texture2D t0, Texture2D t1, GameObject target, ref Texture2D noBorderImage, int lineWidth)
        {
            return Compose("JiaoCuoPu", target, ref noBorderImage, lineWidth, t0, t1);
        }

        /// <summary>
        /// Three cells wide, t0 followed by two t1; the bottom row repeats the same order read half
        /// a cell further on.
        /// </summary>
        public static Texture SanJiaoPu(Texture2D t0, Texture2D t1, GameObject target, ref Texture2D noBorderImage, int lineWidth)
        {
            return Compose("SanJiaoPu", target, ref noBorderImage, lineWidth, t0, t1);
        }

        /// <summary>
        /// One tile in two rows with the bottom row moved half a cell, a running bond; XuanFengPu,
        /// GongZiPu and LiuBianPu compose this same layout.
        /// </summary>
        public static Texture SanLiuJiuPu(Texture2D t0, GameObject target, ref Texture2D noBorderImage, int lineWidth)
        {
            return Compose("SanLiuJiuPu", target, ref noBorderImage, lineWidth, t0);
        }

        public static Texture SanJiaoPu_2(Texture2D t0, Texture2D t1, GameObject target, ref Texture2D noBorderImage, int lineWidth)
        {
            return Compose("SanJiaoPu_2", target, ref noBorderImage, lineWidth, t0, t1);
        }

        /// <summary>
        /// t0 fills the top row and the bottom left cell; t1 takes only the bottom right cell.
        /// </summary>
        public static Texture JianGePu(Texture2D t0, Texture2D t1, GameObject target, ref Texture2D noBorderImage, int lineWidth)
        {
            return Compose("JianGePu", target, ref noBorderImage, lineWidth, t0, t1);
        }

        /// <summary>
        /// A single cell of t0 with its grout; a 100-pixel tile and lineWidth 2 give a 102 by 102
        /// texture.
        /// </summary>
        public static Texture ZhiPu(Texture2D t0, GameObject target, ref Texture2D noBorderImage, int lineWidth)
        {
            return Compose("ZhiPu", target, ref noBorderImage, lineWidth, t0);
        }

        /// <summary>
        /// Three by three: t1 sits at the top right, middle left, middle right and bottom left, and
        /// t0 fills the other five cells.
        /// </summary>
        public static Texture FengChePu(Texture2D t0, Texture2D t1, GameObject target, ref Texture2D noBorderImage, int lineWidth)
        {
            return Compose("FengChePu", target, ref noBorderImage, lineWidth, t0, t1);
        }

        public static Texture XuanFengPu(Texture2D t0, GameObject target, ref Texture2D noBorderImage, int lineWidth)
        {
            return Compose("XuanFengPu", target, ref noBorderImage, lineWidth, t0);
        }

        /// <summary>
        /// Three by two, with t1 only at the bottom right and t0 everywhere else.
        /// </summary>
        public static Texture DaZhuanQianXiaoZhuan(Texture2D t0, Texture2D t1, GameObject target, ref Texture2D noBorderImage, int lineWidth)
        {
            return Compose("DaZhuanQianXiaoZhuan", target, ref noBorderImage, lineWidth, t0, t1);
        }

        /// <summary>
        /// t0 in four cells, t1 at the top right and t2 at the bottom right.
        /// </summary>
        public static Texture DaZhuanQianXiaoZhuan_201(Texture2D t0, Texture2D t1, Texture2D t2, GameObject target, ref Texture2D noBorderImage, int lineWidth)
        {
            return Compose("DaZhuanQianXiaoZhuan_201", target, ref noBorderImage, lineWidth, t0, t1, t2);
        }

        public static Texture DaZhuanQianXiaoZhuan_202(Texture2D t0, Texture2D t1, Texture2D t2, GameObject target, ref Texture2D noBorderImage, int lineWidth)
        {
            return Compose("DaZhuanQianXiaoZhuan_202", target, ref noBorderImage, lineWidth, t0, t1, t2);
        }

        public static Texture DaZhuanQianXiaoZhuan_301(Texture2D t0, Texture2D t1, Texture2D t2, GameObject target, ref Texture2D noBorderImage, int lineWidth)
        {
            return Compose("DaZhuanQianXiaoZhuan_301", target, ref noBorderImage, lineWidth, t0, t1, t2);
        }

        public static Texture DaZhuanQianXiaoZhuan_302(Texture2D t0, Texture2D t1, Texture2D t2, GameObject target, ref Texture2D noBorderImage, int lineWidth)
        {
            return Compose("DaZhuanQianXiaoZhuan_302", target, ref noBorderImage, lineWidth, t0, t1, t2);
        }

        public static Texture DaZhuanQianXiaoZhuan_303(Texture2D t0, Texture2D t1, Texture2D t2, GameObject target, ref Texture2D noBorderImage, int lineWidth)
        {
            return Compose("DaZhuanQianXiaoZhuan_303", target, ref noBorderImage, lineWidth, t0, t1, t2);
        }

        public static Texture GongZiPu(Texture2D t0, GameObject target, ref Texture2D noBorderImage, int lineWidth)
        {
            return Compose("GongZiPu", target, ref noBorderImage, lineWidth, t0);
        }

        /// <summary>
        /// t0 and t1 alternate along each row; the bottom row is read half a cell on, 51 pixels for
        /// 102-pixel cells.
        /// </summary>
        public static Texture CuoWeiPu(Texture2D t0, Texture2D t1, GameObject target, ref Texture2D noBorderImage, int lineWidth)
        {
            return Compose("CuoWeiPu", target, ref noBorderImage, lineWidth, t0, t1);
        }

        /// <summary>
        /// Four by two: the rows hold the same two tiles in swapped places, 0110 over 1001.
        /// </summary>
        public static Texture BianZhiPu(Texture2D t0, Texture2D t1, GameObject target, ref Texture2D noBorderImage, int lineWidth)
        {
            return Compose("BianZhiPu", target, ref noBorderImage, lineWidth, t0, t1);
        }

        /// <summary>
        /// Three by three with each row turned one place, so every row and column holds each tile
        /// exactly once.
        /// </summary>
        public static Texture LiTiPu(Texture2D t0, Texture2D t1, Texture2D t2, GameObject target, ref Texture2D noBorderImage, int lineWidth)
        {
            return Compose("LiTiPu", target, ref noBorderImage, lineWidth, t0, t1, t2);
        }

        /// <summary>
        /// Three tiles in one row, repeated below half a cell over.
        /// </summary>
        public static Texture SanWeiYiTi(Texture2D t0, Texture2D t1, Texture2D t2, GameObject target, ref Texture2D noBorderImage, int lineWidth)
        {
            return Compose("SanWeiYiTi", target, ref noBorderImage, lineWidth, t0, t1, t2);
        }

        public static Texture DaZhuanQianXiaoZhuan_304(Texture2D t0, Texture2D t1, GameObject target, ref Texture2D noBorderImage, int lineWidth)
        {
            return Compose("DaZhuanQianXiaoZhuan_304", target, ref noBorderImage, lineWidth, t0, t1);
        }

        /// <summary>
        /// Three by three: t0 fills the four corners and t1 forms a cross through the centre.
        /// </summary>
        public static Texture XingGuangCuiCan(Texture2D t0, Texture2D t1, GameObject target, ref Texture2D noBorderImage, int lineWidth)
        {
            return Compose("XingGuangCuiCan", target, ref noBorderImage, lineWidth, t0, t1);
        }

        public static Texture FengChePu_2(Texture2D t0, Texture2D t1, GameObject target, ref Texture2D noBorderImage, int lineWidth)
        {
            return Compose("FengChePu_2", target, ref noBorderImage, lineWidth, t0, t1);
        }

        public static Texture PingXingCuoWei21(Texture2D t0, Texture2D t1, GameObject target, ref Texture2D noBorderImage, int lineWidth)
        {
            return Compose("PingXingCuoWei21", target, ref noBorderImage, lineWidth, t0, t1);
        }

        public static Texture JingZiPu21(Texture2D t0, Texture2D t1, GameObject target, ref Texture2D noBorderImage, int lineWidth)
        {
            return Compose("JingZiPu21", target, ref noBorderImage, lineWidth, t0, t1);
        }

        /// <summary>
        /// Pairs of t0 and t1 across four cells; the bottom row swaps the pairs and is also moved
        /// half a cell.
        /// </summary>
        public static Texture JinJinXiangYi(Texture2D t0, Texture2D t1, GameObject target, ref Texture2D noBorderImage, int lineWidth)
        {
            return Compose("JinJinXiangYi", target, ref noBorderImage, lineWidth, t0, t1);
        }

        public static Texture LiuBianPu(Texture2D t0, GameObject target, ref Texture2D noBorderImage, int lineWidth)
        {
            return Compose("LiuBianPu", target, ref noBorderImage, lineWidth, t0);
        }

        public static Texture PingXingPu1(Texture2D t0, Texture2D t1, GameObject target, ref Texture2D noBorderImage, int lineWidth)
        {
            return Compose("PingXingPu1", target, ref noBorderImage, lineWidth, t0, t1);
        }

        public static Texture TiZiPu3(Texture2D t0, Texture2D t1, GameObject target, ref Texture2D noBorderImage, int lineWidth)
        {
            return Compose("TiZiPu3", target, ref noBorderImage, lineWidth, t0, t1);
        }

        /// <summary>
        /// Four single-cell rows, t0 at the top down to t3 at the bottom; the texture is one cell
        /// wide and four cells high.
        /// </summary>
        public static Texture PingXingPu41111(Texture2D t0, Texture2D t1, Texture2D t2, Texture2D t3, GameObject target, ref Texture2D noBorderImage, int lineWidth)
        {
            return Compose("PingXingPu41111", target, ref noBorderImage, lineWidth, t0, t1, t2, t3);
        }

        public static Texture JiaoCuoPu282(Texture2D t0, Texture2D t1, GameObject target, ref Texture2D noBorderImage, int lineWidth)
        {
            return Compose("JiaoCuoPu282", target, ref noBorderImage, lineWidth, t0, t1);
        }

        public static Texture JiaoCuoPu3222(Texture2D t0, Texture2D t1, Texture2D t2, GameObject target, ref Texture2D noBorderImage, int lineWidth)
        {
            return Compose("JiaoCuoPu3222", target, ref noBorderImage, lineWidth, t0, t1, t2);
        }

        /// <summary>
        /// Three rows of three, each turned one place; only the middle row is moved half a cell.
        /// </summary>
        public static Texture YuGuPin(Texture2D t0, Texture2D t1, Texture2D t2, GameObject target, ref Texture2D noBorderImage, int lineWidth)
        {
            return Compose("YuGuPin", target, ref noBorderImage, lineWidth, t0, t1, t2);
        }

        /// <summary>
        /// Five tiles over three rows of three; the middle row runs t3, t4, t0.
        /// </summary>
        public static Texture FengChePu31(Texture2D t0, Texture2D t1, Texture2D t2, Texture2D t3, Texture2D t4, GameObject target, ref Texture2D noBorderImage, int lineWidth)
        {
            return Compose("FengChePu31", target, ref noBorderImage, lineWidth, t0, t1, t2, t3, t4);
        }

        /// <summary>
        /// Seven tiles over three rows of four; a 100-pixel first tile with lineWidth 2 gives a 408
        /// by 306 texture.
        /// </summary>
        public static Texture FengChePu32(Texture2D t0, Texture2D t1, Texture2D t2, Texture2D t3, Texture2D t4, Texture2D t5, Texture2D t6, GameObject target, ref Texture2D noBorderImage, int lineWidth)
        {
            return Compose("FengChePu32", target, ref noBorderImage, lineWidth, t0, t1, t2, t3, t4, t5, t6);
        }

        public static Texture FengChePu3(Texture2D t0, Texture2D t1, GameObject target, ref Texture2D noBorderImage, int lineWidth)
        {
            return Compose("FengChePu3", target, ref noBorderImage, lineWidth, t0, t1);
        }

        public static Texture FengChePu4(Texture2D t0, Texture2D t1, GameObject target, ref Texture2D noBorderImage, int lineWidth)
        {
            return Compose("FengChePu4", target, ref noBorderImage, lineWidth, t0, t1);
        }

        public static Texture FengChePu7(Texture2D t0, Texture2D t1, GameObject target, ref Texture2D noBorderImage, int lineWidth)
        {
            return Compose("FengChePu7", target, ref noBorderImage, lineWidth, t0, t1);
        }

        /// <summary>
        /// Two by two, one cell for each of the four tiles.
        /// </summary>
        public static Texture FengChePu8(Texture2D t0, Texture2D t1, Texture2D t2, Texture2D t3, GameObject target, ref Texture2D noBorderImage, int lineWidth)
        {
            return Compose("FengChePu8", target, ref noBorderImage, lineWidth, t0, t1, t2, t3);
        }

        public static Texture MoFangPu211(Texture2D t0, Texture2D t1, GameObject target, ref Texture2D noBorderImage, int lineWidth)
        {
            return Compose("MoFangPu211", target, ref noBorderImage, lineWidth, t0, t1);
        }

        public static Texture MoFangPu241(Texture2D t0, Texture2D t1, GameObject target, ref Texture2D noBorderImage, int lineWidth)
        {
            return Compose("MoFangPu241", target, ref noBorderImage, lineWidth, t0, t1);
        }

        public static Texture MoFangPu246(Texture2D t0, Texture2D t1, GameObject target, ref Texture2D noBorderImage, int lineWidth)
        {
            return Compose("MoFangPu246", target, ref noBorderImage, lineWidth, t0, t1);
        }

        public static Texture MoFangPu253(Texture2D t0, Texture2D t1, GameObject target, ref Texture2D noBorderImage, int lineWidth)
        {
            return Compose("MoFangPu253", target, ref noBorderImage, lineWidth, t0, t1);
        }

        public static Texture MoFangPu3184(Texture2D t0, Texture2D t1, Texture2D t2, GameObject target, ref Texture2D noBorderImage, int lineWidth)
        {
            return Compose("MoFangPu3184", target, ref noBorderImage, lineWidth, t0, t1, t2);
        }

        /// <summary>
        /// Four by two: the bottom row is the top row moved two cells, 0012 over 1200.
        /// </summary>
        public static Texture MoFangPu38122(Texture2D t0, Texture2D t1, Texture2D t2, GameObject target, ref Texture2D noBorderImage, int lineWidth)
        {
            return Compose("MoFangPu38122", target, ref noBorderImage, lineWidth, t0, t1, t2);
        }

        public static Texture MoFangPu3984(Texture2D t0, Texture2D t1, Texture2D t2, GameObject target, ref Texture2D noBorderImage, int lineWidth)
        {
            return Compose("MoFangPu3984", target, ref noBorderImage, lineWidth, t0, t1, t2);
        }

        public static Texture ShuangPinGongZi1(Texture2D t0, Texture2D t1, GameObject target, ref Texture2D noBorderImage, int lineWidth)
        {
            return Compose("ShuangPinGongZi1", target, ref noBorderImage, lineWidth, t0, t1);
        }

        public static Texture ShuangPinGongZi2(Texture2D t0, Texture2D t1, GameObject target, ref Texture2D noBorderImage, int lineWidth)
        {
            return Compose("ShuangPinGongZi2", target, ref noBorderImage, lineWidth, t0, t1);
        }

        /// <summary>
        /// Two rows of one cell each: t0 above, and t1 below moved half a cell.
        /// </summary>
        public static Texture HengShuPin1(Texture2D t0, Texture2D t1, GameObject target, ref Texture2D noBorderImage, int lineWidth)
        {
            return Compose("HengShuPin1", target, ref noBorderImage, lineWidth, t0, t1);
        }

        public static Texture TiZiPu2(Texture2D t0, Texture2D t1, Texture2D t2, GameObject target, ref Texture2D noBorderImage, int lineWidth)
        {
            return Compose("TiZiPu2", target, ref noBorderImage, lineWidth, t0, t1, t2);
        }

        public static Texture TiZiPu4(Texture2D t0, Texture2D t1, Texture2D t2, GameObject target, ref Texture2D noBorderImage, int lineWidth)
        {
            return Compose("TiZiPu4", target, ref noBorderImage, lineWidth, t0, t1, t2);
        }

        /// <summary>
        /// A single row of four cells: t0, t1, t0, t2.
        /// </summary>
        public static Texture TiZiPu5(Texture2D t0, Texture2D t1, Texture2D t2, GameObject target, ref Texture2D noBorderImage, int lineWidth)
        {
            return Compose("TiZiPu5", target, ref noBorderImage, lineWidth, t0, t1, t2);
        }

        public static Texture TiZiPu7(Texture2D t0, Texture2D t1, Texture2D t2, GameObject target, ref Texture2D noBorderImage, int lineWidth)
        {
            return Compose("TiZiPu7", target, ref noBorderImage, lineWidth, t0, t1, t2);
        }

        public static Texture TiZiPu8(Texture2D t0, Texture2D t1, Texture2D t2, Texture2D t3, GameObject target, ref Texture2D noBorderImage, int lineWidth)
        {
            return Compose("TiZiPu8", target, ref noBorderImage, lineWidth, t0, t1, t2, t3);
        }

        public static Texture JiaoCuoPu211(Texture2D t0, Texture2D t1, GameObject target, ref Texture2D noBorderImage, int lineWidth)
        {
            return Compose("JiaoCuoPu211", target, ref noBorderImage, lineWidth, t0, t1);
        }

        /// <summary>
        /// Four by four: two-by-two blocks of t0 and t1 arranged as a checkerboard.
        /// </summary>
        public static Texture JiaoCuoPu222(Texture2D t0, Texture2D t1, GameObject target, ref Texture2D noBorderImage, int lineWidth)
        {
            return Compose("JiaoCuoPu222", target, ref noBorderImage, lineWidth, t0, t1);
        }

        /// <summary>
        /// Two cells wide and four rows high; t1 appears once in the top row and once in the third
        /// row, on opposite sides, and t0 fills the rest.
        /// </summary>
        public static Texture JiaoCuoPu242(Texture2D t0, Texture2D t1, GameObject target, ref Texture2D noBorderImage, int lineWidth)
        {
            return Compose("JiaoCuoPu242", target, ref noBorderImage, lineWidth, t0, t1);
        }

        public static Texture JiaoCuoPu281(Texture2D t0, Texture2D t1, GameObject target, ref Texture2D noBorderImage, int lineWidth)
        {
            return Compose("JiaoCuoPu281", target, ref noBorderImage, lineWidth, t0, t1);
        }

        public static Texture JingZiPu31(Texture2D t0, Texture2D t1, Texture2D t2, GameObject target, ref Texture2D noBorderImage, int lineWidth)
        {
            return Compose("JingZiPu31", target, ref noBorderImage, lineWidth, t0, t1, t2);
        }

        /// <summary>
        /// Four tiles in one row, with the bottom row the top row moved two cells.
        /// </summary>
        public static Texture HengShuPu25(Texture2D t0, Texture2D t1, Texture2D t2, Texture2D t3, GameObject target, ref Texture2D noBorderImage, int lineWidth)
        {
            return Compose("HengShuPu25", target, ref noBorderImage, lineWidth, t0, t1, t2, t3);
        }

        public static Texture HengShuPu32(Texture2D t0, Texture2D t1, GameObject target, ref Texture2D noBorderImage, int lineWidth)
        {
            return Compose("HengShuPu32", target, ref noBorderImage, lineWidth, t0, t1);
        }

        public static Texture HengShuPu43(Texture2D t0, Texture2D t1, GameObject target, ref Texture2D noBorderImage, int lineWidth)
        {
            return Compose("HengShuPu43", target, ref noBorderImage, lineWidth, t0, t1);
        }

        public static Texture SanWeiYiTi2(Texture2D t0, Texture2D t1, Texture2D t2, GameObject target, ref Texture2D noBorderImage, int lineWidth)
        {
            return Compose("SanWeiYiTi2", target, ref noBorderImage, lineWidth, t0, t1, t2);
        }

        /// <summary>
        /// Seven single-cell rows, t0 at the top through t6 at the bottom.
        /// </summary>
        public static Texture PingXing71(Texture2D t0, Texture2D t1, Texture2D t2, Texture2D t3, Texture2D t4, Texture2D t5, Texture2D t6, GameObject target, ref Texture2D noBorderImage, int lineWidth)
        {
            return Compose("PingXing71", target, ref noBorderImage, lineWidth, t0, t1, t2, t3, t4, t5, t6);
        }

        public static Texture SanJiaoXingPuFa3(Texture2D t0, Texture2D t1, GameObject target, ref Texture2D noBorderImage, int lineWidth)
        {
            return Compose("SanJiaoXingPuFa3", target, ref noBorderImage, lineWidth, t0, t1);
        }

        public static Texture FengCheQianXiaoZhuan3448(Texture2D t0, Texture2D t1, Texture2D t2, GameObject target, ref Texture2D noBorderImage, int lineWidth)
        {
            return Compose("FengCheQianXiaoZhuan3448", target, ref noBorderImage, lineWidth, t0, t1, t2);
        }

        /// <summary>
        /// Three rows of t0 and t1 in which only the middle row is moved half a cell, so the top
        /// and bottom rows line up.
        /// </summary>
        public static Texture TiZiPuShuang(Texture2D t0, Texture2D t1, GameObject target, ref Texture2D noBorderImage, int lineWidth)
        {
            return Compose("TiZiPuShuang", target, ref noBorderImage, lineWidth, t0, t1);
        }

        public static Texture PingXingPu223(Texture2D t0, Texture2D t1, GameObject target, ref Texture2D noBorderImage, int lineWidth)
        {
            return Compose("PingXingPu223", target, ref noBorderImage, lineWidth, t0, t1);
        }

        public static Texture PingXingPu3511(Texture2D t0, Texture2D t1, Texture2D t2, GameObject target, ref Texture2D noBorderImage, int lineWidth)
        {
            return Compose("PingXingPu3511", target, ref noBorderImage, lineWidth, t0, t1, t2);
        }

        public static Texture PingXingPu221(Texture2D t0, Texture2D t1, GameObject target, ref Texture2D noBorderImage, int lineWidth)
        {
            return Compose("PingXingPu221", target, ref noBorderImage, lineWidth, t0, t1);
        }

        /// <summary>
        /// Four by two: t1 and t2 take the last two cells of the top row, and t0 fills the other
        /// six.
        /// </summary>
        public static Texture DaZhuanQianXiaoSanJiaoZhuan(Texture2D t0, Texture2D t1, Texture2D t2, GameObject target, ref Texture2D noBorderImage, int lineWidth)
        {
            return Compose("DaZhuanQianXiaoSanJiaoZhuan", target, ref noBorderImage, lineWidth, t0, t1, t2);
        }

        public static Texture XingGuangCuiCan2(Texture2D t0, Texture2D t1, Texture2D t2, GameObject target, ref Texture2D noBorderImage, int lineWidth)
        {
            return Compose("XingGuangCuiCan2", target, ref noBorderImage, lineWidth, t0, t1, t2);
        }

        /// <summary>
        /// Four rows of two cells: 01, 23, 32, 10, so the bottom half mirrors the top.
        /// </summary>
        public static Texture MoFangJuXing1(Texture2D t0, Texture2D t1, Texture2D t2, Texture2D t3, GameObject target, ref Texture2D noBorderImage, int lineWidth)
        {
            return Compose("MoFangJuXing1", target, ref noBorderImage, lineWidth, t0, t1, t2, t3);
        }

        /// <summary>
        /// Two cells by three rows, the tiles moving one place per row: 01, 12, 20.
        /// </summary>
        public static Texture MoFangJuXing2(Texture2D t0, Texture2D t1, Texture2D t2, GameObject target, ref Texture2D noBorderImage, int lineWidth)
        {
            return Compose("MoFangJuXing2", target, ref noBorderImage, lineWidth, t0, t1, t2);
        }
    }
}
