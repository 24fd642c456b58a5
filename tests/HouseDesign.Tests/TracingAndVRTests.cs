using System.IO;
using UnityEngine;
using Xunit;

namespace HouseDesign.Tests
{
    public class TracingAndVRTests
    {
        [Fact]
        public void ATracingImageLiesUnderThePlanScalesByItsRulerAndIsDeleted()
        {
            var file = Path.Combine(Path.GetTempPath(), "plan-" + System.Guid.NewGuid().ToString("N") + ".png");
            File.WriteAllBytes(file, new Texture2D(1000, 500).EncodeToPNG());
            string output;
            using (var service = new Service())
                output = PlayerRun.Run(PlayerRun.House + "wait\ntype UIRoot/Canvas/Tools/Path " + file + "\nui UIRoot/Canvas/Tools/Import\nui UIRoot/Canvas/UILMTBtnPanel/Manual\n"
                    + "frames 2\ndump copyCAD\ndump HouseFloor\ntype UIRoot/Canvas/UIComm/linmotu/Length 5000\ndump copyCAD\nui UIRoot/Canvas/UIComm/linmotu/Delete\nframes 2\ndump copyCAD\n", service);
            File.Delete(file);
            Assert.Contains("copyCAD active layer=Default tag=Untagged pos=(0, -0.1, 0) scale=(1, 1, 0.5) euler=(0, 180, 0)", output);
            Assert.Contains("texture=1000x500", output);
            Assert.Contains("color=(0.902, 0.902, 0.902, 0.6)", output);
            Assert.Contains("copyCAD active layer=Default tag=Untagged pos=(0, -0.1, 0) scale=(2, 2, 1)", output);
            Assert.Contains("dump: copyCAD not found", output);
        }

        [Fact]
        public void VRStandsTheRigAtTheHouseCentreAndEscapeLeavesIt()
        {
            var output = PlayerRun.Run(PlayerRun.House + "ui UIRoot/Canvas/Tools/VR\nframes 2\ndump VR/Controller\ndump UIRoot/UI Camera\n"
                + "key Escape\nframes 2\ndump VR/Controller\ndump UIRoot/UI Camera\nui UIRoot/Canvas/Tools/VR\nframes 3\ndump VR/Controller\n");
            Assert.Contains("Controller active layer=Default tag=Untagged pos=(3.2, 1.2, 2.2)", output);
            Assert.Contains("UI Camera inactive", output);
            Assert.Contains("dump: VR/Controller not found", output);
            Assert.Contains("UI Camera active", output);
            Assert.EndsWith("Controller active layer=Default tag=Untagged pos=(3.2, 1.2, 2.2)\n  - VRTK_Ray\nGL vertices: 1024\n", output);
        }
    }

    [Collection("Scene")]
    public class RulerTests
    {
        [Fact]
        public void TheRulerScalesTheImageByTheRealLengthOverTheRulerLength()
        {
            LinMoTuMgr.copyCAD = new GameObject("copyCAD");
            LinMoTuMgr.copyCAD.transform.localScale = new Vector3(1, 1, 0.5f);
            LinMoTuMgr.scale = new GameObject("Scale");
            new GameObject("scale").transform.SetParent(LinMoTuMgr.scale.transform);
            LinMoTuMgr.scale.transform.Find("scale").localScale = new Vector3(2.5f, 1, 1);
            SystemEvt.StartCoroutineAction = routine => { };
            try
            {
                LinMoTuMgr.SetScale(5000);
                Assert.Equal(new Vector3(2, 2, 1), LinMoTuMgr.copyCAD.transform.localScale);
                LinMoTuMgr.SetScale(1250);
                Assert.Equal(new Vector3(1, 1, 0.5f), LinMoTuMgr.copyCAD.transform.localScale);
            }
            finally
            {
                SystemEvt.StartCoroutineAction = null;
            }
        }
    }
}
