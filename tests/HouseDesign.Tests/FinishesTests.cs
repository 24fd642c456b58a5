/*
 * Applies finishes to a house in the player (materials, the JiaoCuoPu pattern, lines and ceilings)
 * and checks the renderers in the dumps. The scripts enter finish mode through Deco, pick goods
 * with Pick and then click surfaces in the world. Two tests instead call FloorTiledMgr.JiaoCuoPu
 * and MeshGenerator.T_BuildUV directly, on textures and a mesh built in the test.
 */
using System.Text.RegularExpressions;
using Alchemy;
using UnityEngine;
using Xunit;

namespace HouseDesign.Tests
{
    public class FinishesTests
    {
        /// <summary>
        /// Three waits with frames between them, so a goods can load before a surface is clicked.
        /// </summary>
        private const string Load = "wait\nframes 5\nwait\nframes 5\nwait\nframes 5\n";
        /// <summary>
        /// Switches to 3D, lets the view run for 20 frames and opens the finish panel.
        /// </summary>
        private const string Deco = "wait\nui UIRoot/Canvas/ViewMode/3D\nframes 20\nui UIRoot/Canvas/YingZhuang/YingZhuang\n";

        private static string Pick(string category, string goods)
        {
            // Opens the category, waits for its goods, presses the goods and lets it load; both
            // ids are passed as strings.
            return "ui UIRoot/Canvas/Catalogue/Categories/" + category + "\nwait\nui UIRoot/Canvas/Catalogue/Goods/" + goods + "\n" + Load;
        }

        [Fact]
        public void AMaterialAndAPatternFinishSurfacesThatCanBeSetAndCleared()
        {
            // Clicks the wall at (2, 2.5), which is Room0's wall3, and dumps it.
            const string Wall = "world 2 2.5\nclick 0\ndump ROOT/House3D/House0/Room0/walls/Room0wall3\n";
            // Presses the JiaoCuoPu pattern and waits for it to load.
            const string JiaoCuoPu = "ui UIRoot/Canvas/YingZhuang/Patterns/JiaoCuoPu\n" + Load;
            string output;
            using (var service = new Service())
                output = PlayerRun.Run(PlayerRun.House + Deco + Pick("21", "1455") + "world 1 2\nclick 0\ndump ROOT/HouseFloor/Room1_Floor\n"
                    + JiaoCuoPu + "click 1\n" + Wall + JiaoCuoPu + Wall + "ui UIRoot/Canvas/YingZhuang/Patterns/JiaoCuoPu\nclick 1\n" + Load
                    + "click 0\nclick 0\ntype UIRoot/Canvas/UIRegionalSetting/Width 4\n"
                    + "dump ROOT/House3D/House0/Room0/walls/Room0wall3\nui UIRoot/Canvas/UICommTips/Clear\ndump ROOT/House3D/House0/Room0/walls/Room0wall3\n", service);
            // Goods 1455 on the floor at (1, 2) gives Room1_Floor a 64x64 texture.
            Assert.Contains("Room1_Floor active layer=FloorLayer tag=FLOOR pos=(0, 0, 0)\n  - MeshFilter vertices=4 triangles=2\n  - MeshRenderer materials=[Standard(Clone) (Instance) color=(0.902, 0.902, 0.902, 1) texture=64x64]", output);
            // (?s) lets .* span lines. In order, the wall first shows the plain cloned material,
            // then a patterned texture 130 pixels a side, then one of 136 once Width 4 is typed in
            // the regional setting.
            Assert.Matches("(?s)Standard\\(Clone\\)\\(Clone\\) color=\\(0.824, 0.824, 0.824, 1\\)\\].*texture=130x130\\].*texture=136x136\\]", output);
            // After Clear, the wall's renderer is back to the plain cloned material with no
            // texture, and this is the last dump of the run.
            Assert.EndsWith("  - MeshRenderer materials=[Standard(Clone)(Clone) (Instance) color=(0.824, 0.824, 0.824, 1)]\n  - PolygonInfo\n  - ObjectMeta\nGL vertices: 0\n", output);
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void AFinishStaysOnItsOwnSurfaceWhenTheHouseIsRebuilt()
        {
            string output = PlayerRun.Run(PlayerRun.House + Deco + Pick("22", "2003") + "world 2 2.5\nclick 0\nui UIRoot/Canvas/ViewMode/2D/Pnl/pingmian\nframes 5\n"
                + "world 6 4\ndown 0\nworld 7 5\nup 0\nframes 5\nui UIRoot/Canvas/ViewMode/3D\nframes 20\ndump ROOT/House3D\n");
            // The whole 3D dump holds a single texture, so the wall finish did not spread to other
            // surfaces when the corner drag rebuilt the house.
            Assert.Single(Regex.Matches(output, "texture="));
            // The texture is still on Room0wall3, now at (2.06, 1.45, 2.0056) after the rebuild,
            // two lines below its name.
            Assert.Matches("Room0wall3 active layer=WallLayer tag=WALL pos=\\(2.06, 1.45, 2.0056\\)\n( .*\n){2} .*texture=64x64", output);
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void LinesAreLoftedAlongRoomsAndSurfaces()
        {
            string output;
            using (var service = new Service())
                output = PlayerRun.Run(PlayerRun.House + Deco + Pick("45", "6001") + "world 4 2\nclick 0\ndump ROOT/HouseFloor/Room0_Floor/KickingLine_0\n"
                    + Pick("46", "6002") + "world 2 2.5\nclick 0\ndump UIRoot/Canvas/UILineSection/Name\n"
                    + Pick("47", "6003") + "world 4 2\nclick 0\nworld 5 3\nclick 0\ndump CeilingLine_00\n"
                    + "type UIRoot/Canvas/Order/Name A\nui UIRoot/Canvas/Order/Save\nframes 3\nwait\n", service);
            // Goods 6001, lofted round the room at (4, 2), gives a 64-vertex kicking line; 6002 on
            // a wall names its section after Room0wall3; 6003, clicked in two rooms, gives an
            // 80-vertex ceiling line.
            Assert.Contains("KickingLine_0 active layer=FloorLayer tag=YZ_KickingLine pos=(0, 0, 0)\n  - MeshFilter vertices=64 triangles=32", output);
            Assert.Contains("Text text=\"DecoratingLine_Room0wall3\"", output);
            Assert.Contains("CeilingLine_00 active layer=RoofLayer tag=Ceil_DingJiaoXian pos=(0, 0, 0)\n  - MeshFilter vertices=80 triangles=40", output);
            // A save keeps the lines with the finishes.
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void CeilingModeFinishesCeilings()
        {
            string output;
            using (var service = new Service())
                output = PlayerRun.Run(PlayerRun.House + "wait\nui UIRoot/Canvas/YingZhuang/YingZhuang\nui UIRoot/Canvas/YingZhuang/Ceiling\nui UIRoot/Canvas/ViewMode/2D/Pnl/dingmian\nframes 20\n"
                    + Pick("24", "2008") + "world 4 2\nclick 0\ndump ROOT/House3D/House0/Room0/roof0\nui UIRoot/Canvas/YingZhuang/Ceiling\ndump UIRoot/Canvas/YingZhuang\n", service);
            // In the dingmian plan the click at (4, 2) reaches the roof, which takes 2008's
            // texture and sits at y 0.9.
            Assert.Contains("roof0 active layer=RoofLayer tag=roof pos=(0, 0.9, 0)\n  - MeshFilter vertices=24 triangles=12\n  - MeshRenderer materials=[Standard(Clone) (Instance) color=(0.784, 0.784, 0.784, 1) texture=64x64]", output);
            // Pressing Ceiling again leaves ceiling mode: this text shows and the YingZhuang
            // toggle turns off.
            Assert.Contains("退出吊顶模式", output);
            Assert.Contains("  YingZhuang active layer=UI tag=Untagged pos=(-560, 100, -900)\n    - Toggle isOn=False\n", output);
            Assert.DoesNotContain("Exception", output);
        }

        private static Texture2D Solid(Color color)
        {
            // A 4 by 4 texture, all 16 pixels set to one colour.
            var tex = new Texture2D(4, 4);
            tex.SetPixels(new[] { color, color, color, color, color, color, color, color, color, color, color, color, color, color, color, color });
            return tex;
        }

        [Fact]
        public void APatternLaysItsTilesWithGroutBetween()
        {
            Texture2D scratch = null;
            // Tiles of 4 pixels with a grout of 2 give 2 × (4 + 2) = 12 pixels a side; the scratch
            // texture is passed by ref.
            var tex = (Texture2D)FloorTiledMgr.JiaoCuoPu(Solid(Color.red), Solid(Color.blue), null, ref scratch, 2);
            Assert.Equal(12, tex.width);
            Assert.Equal(12, tex.height);
            var pixels = tex.GetPixels();
            // Four tiles of 16 pixels each, two red and two blue, give 32 pixels of each colour;
            // the other 144 - 64 = 80 pixels are grout.
            Assert.Equal(32, System.Array.FindAll(pixels, c => c == Color.red).Length);
            Assert.Equal(32, System.Array.FindAll(pixels, c => c == Color.blue).Length);
            // The tile at the origin is blue and the one from column 6 is red, so the two textures
            // alternate crosswise.
            Assert.Equal(Color.blue, tex.GetPixel(0, 0));
            Assert.Equal(Color.red, tex.GetPixel(6, 0));
            var grout = tex.GetPixel(4, 0);
            Assert.True(grout != Color.red && grout != Color.blue);
            // Columns 4 and 5 and rows 4 and 5 are grout along their whole length.
            for (int i = 0; i < 12; i++)
                Assert.True(tex.GetPixel(4, i) == grout && tex.GetPixel(5, i) == grout && tex.GetPixel(i, 4) == grout && tex.GetPixel(i, 5) == grout);
            // With the second texture missing, the call returns null.
            Assert.Null(FloorTiledMgr.JiaoCuoPu(Solid(Color.red), null, null, ref scratch, 2));
        }

        [Fact]
        public void UVsFollowTheAlignedRotatedTile()
        {
            // A floor quad of 1.2 by 0.6 m in the x-z plane.
            var mesh = new Mesh { vertices = new[] { new Vector3(0, 0, 0), new Vector3(1.2f, 0, 0), new Vector3(1.2f, 0, 0.6f), new Vector3(0, 0, 0.6f) } };
            // Tiles of 0.6 m, offset 0.3 along x, turned 90° and centred.
            var uv = MeshGenerator.T_BuildUV(mesh, new Vector2(0.6f, 0.6f), new Vector2(0.3f, 0), 90, Enums.AlignmentType.CenterCenter);
            // From vertex 0 to vertex 2 the UVs change by (-1, 2). The 0.6 m z side spans one tile
            // on u and the 1.2 m x side spans two tiles on v, because the 90° turn swaps the axes.
            Assert.True((uv[2] - new Vector2(0, 1)).magnitude < 1e-4f);
            Assert.True((uv[0] - new Vector2(1, -1)).magnitude < 1e-4f);
        }
    }
}
