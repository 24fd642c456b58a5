/*
 * Drives the player through scripts that pick goods from catalogue categories and then place,
 * select, edit, drag, copy and delete them, and checks the text dumps that come back. Each script
 * is a string of newline-ended commands handed to PlayerRun.Run, sometimes with a Service made in
 * a using block that is disposed once the run returns. The assertions match object lines that hold
 * a name, active state, layer, tag and pos, and the component lines indented under them.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace HouseDesign.Tests
{
    public class CatalogueTests
    {
        /// <summary>
        /// Shared opening for the tests that need category 12 listed before a goods such as 1001
        /// can be pressed; each test appends it after PlayerRun.House.
        /// </summary>
        private const string Sofas = "wait\nui UIRoot/Canvas/Catalogue/Categories/12\nwait\n";

        [Fact]
        public void ASofaFromTheCatalogueIsPlacedSelectedRotatedAndDeleted()
        {
            string output;
            using (var service = new Service())
                output = PlayerRun.Run(PlayerRun.House + Sofas + "dump UIRoot/Canvas/Catalogue/Recommend\nuidown UIRoot/Canvas/Catalogue/Goods/1001\nup 0\nwait\n"
                    + "world 3 2\nframes 2\nclick 0\nwait\ndump Model\nui UIRoot/Canvas/ViewMode/3D\nframes 20\nworld 3 2\nclick 0\ndump UIRoot/Canvas/UIProduct/width\n"
                    + "key R\ndump Model\ntype UIRoot/Canvas/UIProduct/width 1050\nworld 5 3\nclick 0\nworld 3 2\nclick 0\ntype UIRoot/Canvas/UIProduct/angle 90\ndump Model\n"
                    + "key Delete\nframes 2\ndump Model\n", service);
            // The Recommend dump must show gridContent active and, four lines on, an Image whose
            // RawImage holds a 64x64 texture.
            Assert.Matches("gridContent active.*\n.*\n.*\n.*\n *Image active.*\n *- RawImage texture=64x64", output);
            // A placed model is named by 32 hex digits, an ampersand and its goods id, sits at the
            // clicked point (3, 2) and carries a BoxCollider and then a ModelInfo.
            Assert.Matches("[0-9a-f]{32}&1001 active layer=Jiaju_floor tag=model pos=\\(3, 0, 2\\)\n.*BoxCollider.*\n *- ModelInfo", output);
            // 2100 is the width field once the 3D click at (3, 2) selects the sofa; the 1050 typed
            // later is half of it, which gives the 0.5 scale asserted below.
            Assert.Contains("InputField text=\"2100\"", output);
            // R turns the selected model a quarter turn about the vertical axis and leaves its
            // position alone.
            Assert.Matches("&1001 active layer=Jiaju_floor tag=model pos=\\(3, 0, 2\\) euler=\\(0, 90, 0\\)", output);
            // Made half as wide, then selected again: an edit keeps that width.
            Assert.Matches("&1001 active layer=Jiaju_floor tag=model pos=\\(3, 0, 2\\) scale=\\(0.5, 1, 1\\) euler=\\(0, 90, 0\\)", output);
            // After Delete the Model line is followed straight by the GL vertices line, so no
            // child model is left and GL draws nothing.
            Assert.EndsWith("Model active layer=Default tag=Untagged pos=(0, 0, 0)\nGL vertices: 0\n", output);
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void ACategoryIsPagedWithinItsPagesAndAGoodsOfALaterPageFinishesAFloor()
        {
            const string Dump = "wait\ndump UIRoot/Canvas/Catalogue/Goods\n", Next = "ui UIRoot/Canvas/Catalogue/Next\nwait\n", Prev = "ui UIRoot/Canvas/Catalogue/Prev\nwait\n";
            string output = PlayerRun.Run(PlayerRun.House + "wait\nui UIRoot/Canvas/Catalogue/Categories/26\n" + Dump + Next + Next + Next + Dump + Prev + Prev + Dump + Next + Dump
                + "ui UIRoot/Canvas/ViewMode/3D\nframes 20\nui UIRoot/Canvas/YingZhuang/YingZhuang\nui UIRoot/Canvas/Catalogue/Goods/4754\nwait\nframes 5\nwait\nframes 5\nwait\n"
                + "world 1 2\nclick 0\ndump ROOT/HouseFloor/Room1_Floor\n");
            // Every dump ends with a GL vertices line, so splitting there gives one chunk per dump
            // plus a trailing one; each chunk is cut down to its numeric children indented by two
            // spaces, the goods ids on that page.
            var pages = output.Split("GL vertices").Select(page => string.Join(" ", Regex.Matches(page, "\n  (\\d+) active").Select(m => m.Groups[1].Value)));
            // First page; three Nexts stop on the last page (4764 5668); two Prevs return to the
            // first; one Next gives the middle page holding 4754. The Room1_Floor dump lists no
            // goods and the trailing chunk is empty, which gives the two final separators.
            Assert.Equal("4253 4257 4264 4267 4270 4273 4276 4293|4764 5668|4253 4257 4264 4267 4270 4273 4276 4293|4297 4380 4381 4429 4662 4663 4754 4763||", string.Join("|", pages));
            // Goods 4754, taken from the middle page, finishes the floor with a 65x65 texture.
            Assert.Contains("Room1_Floor active layer=FloorLayer tag=FLOOR pos=(0, 0, 0)\n  - MeshFilter vertices=4 triangles=2\n  - MeshRenderer materials=[Standard(Clone) (Instance) color=(0.902, 0.902, 0.902, 1) texture=65x65]", output);
        }

        [Fact]
        public void ASelectedModelIsDraggedInThePlanAndIn3DAndItsCopyStartsUnselected()
        {
            const string Drag = "down 0\nworld {0}\nup 0\nframes 3\ndump Main Camera\ndump Model\n";
            string output = PlayerRun.Run(PlayerRun.House + Sofas + "uidown UIRoot/Canvas/Catalogue/Goods/1001\nup 0\nwait\nworld 4 2\nframes 2\nclick 0\nwait\nframes 2\n"
                + "click 0\nframes 3\ndump Main Camera\n" + string.Format(Drag, "5 3") + "ui UIRoot/Canvas/ViewMode/3D\nframes 60\nworld 5 3\nclick 0\n" + string.Format(Drag, "4 1")
                + "ui UIRoot/Canvas/UIProductTool/Copy\nworld 1 1\nclick 0\nframes 3\ndump Model\n");
            // Group 1 captures the camera's pos text after selection, and \1 requires that same
            // text in the dump after the plan drag, so the drag doesn't pan the camera. The model
            // then shows at (5, 0, 3) after the plan drag and at (4, 0, 1) after the 3D one.
            Assert.Matches(@"MainCamera (pos=\S+ \S+ \S+) .*\n(.*\n)*.*MainCamera \1 (.*\n)*.*&1001 .* pos=\(5, 0, 3\)(.*\n)*.*&1001 .* pos=\(4, 0, 1\)", output);
            // The run ends with no GL vertices after the copy is dropped at (1, 1); the test reads
            // this as the copy starting unselected.
            Assert.EndsWith("GL vertices: 0\n", output);
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void TheCeilingPlanRefusesFurniture()
        {
            string output;
            using (var service = new Service())
                output = PlayerRun.Run(PlayerRun.House + Sofas + "ui UIRoot/Canvas/ViewMode/2D/Pnl/dingmian\nframes 20\nuidown UIRoot/Canvas/Catalogue/Goods/1001\nup 0\nwait\ndump DowningMoveCtr\n", service);
            // This message appears when a goods is pressed in the dingmian plan, and no
            // DowningMoveCtr object exists afterwards.
            Assert.Contains("顶面模式不能选取家具模型放置", output);
            Assert.Contains("dump: DowningMoveCtr not found", output);
        }

        [Fact]
        public void AFailedModelDownloadLeavesNothingBehind()
        {
            string output;
            using (var service = new Service())
                output = PlayerRun.Run(PlayerRun.House + Sofas + "uidown UIRoot/Canvas/Catalogue/Goods/1099\nup 0\nwait\nframes 2\ndump Progressbar1099\ndump DowningMoveCtr\ndump Model\n", service);
            // The download of goods 1099 fails, and it must leave no progress bar, no
            // DowningMoveCtr and no Model parent.
            Assert.Contains("dump: Progressbar1099 not found", output);
            Assert.Contains("dump: DowningMoveCtr not found", output);
            Assert.Contains("dump: Model not found", output);
        }
    }
}
