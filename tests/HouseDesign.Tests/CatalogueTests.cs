using Xunit;

namespace HouseDesign.Tests
{
    public class CatalogueTests
    {
        private const string Sofas = "wait\nui UIRoot/Canvas/Catalogue/Categories/12\nwait\n";

        [Fact]
        public void ASofaFromTheCatalogueIsPlacedSelectedRotatedAndDeleted()
        {
            string output;
            using (var service = new Service())
                output = PlayerRun.Run(PlayerRun.House + Sofas + "dump UIRoot/Canvas/Catalogue/Recommend\nuidown UIRoot/Canvas/Catalogue/Goods/1001\nup 0\nwait\n"
                    + "world 3 2\nframes 2\nclick 0\nwait\ndump Model\nui UIRoot/Canvas/ViewMode/3D\nframes 20\nworld 3 2\nclick 0\ndump UIRoot/Canvas/UIProduct/width\n"
                    + "key R\ndump Model\nkey Delete\nframes 2\ndump Model\n", service);
            Assert.Matches("gridContent active.*\n.*\n.*\n.*\n *Image active.*\n *- RawImage texture=64x64", output);
            Assert.Matches("[0-9a-f]{32}&1001 active layer=Jiaju_floor tag=model pos=\\(3, 0, 2\\)\n.*BoxCollider.*\n *- ModelInfo", output);
            Assert.Contains("InputField text=\"2100\"", output);
            Assert.Matches("&1001 active layer=Jiaju_floor tag=model pos=\\(3, 0, 2\\) euler=\\(0, 90, 0\\)", output);
            Assert.EndsWith("Model active layer=Default tag=Untagged pos=(0, 0, 0)\nGL vertices: 0\n", output);
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void TheCeilingPlanRefusesFurniture()
        {
            string output;
            using (var service = new Service())
                output = PlayerRun.Run(PlayerRun.House + Sofas + "ui UIRoot/Canvas/ViewMode/2D/Pnl/dingmian\nframes 20\nuidown UIRoot/Canvas/Catalogue/Goods/1001\nup 0\nwait\ndump DowningMoveCtr\n", service);
            Assert.Contains("顶面模式不能选取家具模型放置", output);
            Assert.Contains("dump: DowningMoveCtr not found", output);
        }

        [Fact]
        public void AFailedModelDownloadLeavesNothingBehind()
        {
            string output;
            using (var service = new Service())
                output = PlayerRun.Run(PlayerRun.House + Sofas + "uidown UIRoot/Canvas/Catalogue/Goods/1099\nup 0\nwait\nframes 2\ndump Progressbar1099\ndump DowningMoveCtr\ndump Model\n", service);
            Assert.Contains("dump: Progressbar1099 not found", output);
            Assert.Contains("dump: DowningMoveCtr not found", output);
            Assert.Contains("dump: Model not found", output);
        }
    }
}
