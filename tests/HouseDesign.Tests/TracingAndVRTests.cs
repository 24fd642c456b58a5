/*
 * Drives the Player through scripts that import a tracing image under the drawn house, scale it by
 * typed ruler lengths and delete it, and that enter and leave VR, checking the dumped objects.
 */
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
            // A blank 1000 x 500 PNG is written to a unique temp file, which is deleted once the
            // run returns.
            var file = Path.Combine(Path.GetTempPath(), "plan-" + System.Guid.NewGuid().ToString("N") + ".png");
            File.WriteAllBytes(file, new Texture2D(1000, 500).EncodeToPNG());
            var output = PlayerRun.Run(PlayerRun.House + "wait\ntype UIRoot/Canvas/Tools/Path " + file + "\nui UIRoot/Canvas/Tools/Import\nui UIRoot/Canvas/UILMTBtnPanel/Manual\n"
                + "frames 2\ndump copyCAD\ndump HouseFloor\nworld 1.25 0\ndown 0\nworld -1.25 1.25\nup 0\ndump Scale(Clone)\ntype UIRoot/Canvas/UIComm/linmotu/Length 5000\nframes 30\ndump copyCAD\n"
                + "world -1.25 0\ndown 0\nworld -1.25 -1.25\nup 0\ntype UIRoot/Canvas/UIComm/linmotu/Length 1250\ndump copyCAD\nui UIRoot/Canvas/UIComm/linmotu/Delete\nframes 2\ndump copyCAD\n");
            File.Delete(file);
            // A z scale of 0.5 matches the image's 2:1 width to height.
            Assert.Contains("copyCAD active layer=Default tag=Untagged pos=(0, -0.1, 0) scale=(1, 1, 0.5) euler=(0, 180, 0)", output);
            Assert.Contains("texture=1000x500", output);
            Assert.Contains("color=(0.902, 0.902, 0.902, 0.6)", output);
            Assert.Contains("Scale(Clone) active layer=Default tag=Untagged pos=(-1.25, 4, 0.625) euler=(0, 270, 0)\n  scale active layer=Default tag=Untagged pos=(-1.25, 4, 0.625) scale=(1.25, 0.02, 0.05)", output);
            // Typing 5000 for the first ruler scales the image four times, from (1, 1, 0.5) to (4,
            // 4, 2); the second ruler with 1250 halves it to (2, 2, 1).
            Assert.Contains("copyCAD active layer=Default tag=Untagged pos=(0, -0.1, 0) scale=(4, 4, 2)", output);
            Assert.Contains("copyCAD active layer=Default tag=Untagged pos=(0, -0.1, 0) scale=(2, 2, 1)", output);
            Assert.Contains("dump: copyCAD not found", output);
        }

        [Fact]
        public void VRStandsTheRigAtTheHouseCentreAndEscapeLeavesIt()
        {
            var output = PlayerRun.Run(PlayerRun.House + "ui UIRoot/Canvas/Tools/VR\nframes 2\ndump VR/Controller\ndump UIRoot/UI Camera\n"
                + "key Escape\nframes 2\ndump VR/Controller\ndump UIRoot/UI Camera\nui UIRoot/Canvas/Tools/VR\nframes 3\ndump VR/Controller\n");
            // The plan is 6 x 4 with centre (3, 2); the controller stands 0.2 off it on each plan
            // axis, at height 1.2.
            Assert.Contains("Controller active layer=Default tag=Untagged pos=(3.2, 1.2, 2.2)", output);
            Assert.Contains("UI Camera inactive", output);
            Assert.Contains("dump: VR/Controller not found", output);
            Assert.Contains("UI Camera active", output);
            // After Escape, entering VR again must bring the controller back, with its dump and
            // the GL line last in the output.
            Assert.EndsWith("Controller active layer=Default tag=Untagged pos=(3.2, 1.2, 2.2)\n  - VRTK_Ray\nGL vertices: 1024\n", output);
        }
    }
}
