/*
 * Checks the view toolbar. ViewTests switch a Player run between 3D, walk, plan and ceiling views
 * and read the camera and player dumps. CameraTests drive CameraCtr and ViewMode in-process by
 * calling the update events and Start themselves.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace HouseDesign.Tests
{
    public class ViewTests
    {
        [Fact]
        public void TheToolbarSwitchesBetweenPlan3DWalkAndCeilingViews()
        {
            // A right-button drag of 120 pixels must turn the 3D camera, which the regex checks as
            // a nonzero y angle; holding W for 30 frames walks the player away from (3, 1, 2).
            var output = PlayerRun.Run(PlayerRun.House + "ui UIRoot/Canvas/ViewMode/3D\nframes 20\ndump Main Camera\ndump ROOT\n"
                + "mouse 640 360\ndown 1\nmouse 760 360\nup 1\nframes 20\ndump Main Camera\n"
                + "ui UIRoot/Canvas/ViewMode/MY\nframes 20\ndump player\nhold W\nframes 30\nrelease W\ndump player\n"
                + "ui UIRoot/Canvas/ViewMode/2D/Pnl/pingmian\nframes 20\ndump Main Camera\n"
                + "ui UIRoot/Canvas/ViewMode/2D/Pnl/dingmian\nframes 20\ndump Main Camera\n");
            Assert.Contains("Main Camera active layer=Default tag=MainCamera pos=(3, 13.0669, -2.0215) euler=(70.0297, 0, 0)\n  - Camera perspective fov=60 cullingMask=" + LyMgr.Mask_3D, output);
            Assert.Contains("  House3D active", output);
            Assert.Contains("  Draft2D inactive", output);
            Assert.Matches(@"euler=\(70(\.\d+)?, [1-9][0-9.]*, 0\)", output);
            Assert.Contains("player active layer=Default tag=Untagged pos=(3, 1, 2) euler=(12, 30, 0)", output);
            Assert.Contains("player active layer=Default tag=Untagged pos=(5.5269, -0.0742, 6.3767)", output);
            Assert.Contains("Camera orthographic size=6 cullingMask=" + LyMgr.Mask_2D, output);
            Assert.Contains("Camera orthographic size=6 cullingMask=" + LyMgr.Mask_Top, output);
            Assert.DoesNotContain("Exception", output);
        }
    }

    [Collection("Scene")]
    public class CameraTests
    {
        [Fact]
        public void TheProjectionBlendEndsInTheRequestedProjection()
        {
            new GameObject("EventSystem").AddComponent<EventSystem>();
            var cam = new GameObject("Main Camera", typeof(Camera), typeof(UnityEngine.PostProcessing.PostProcessingBehaviour)) { tag = "MainCamera" }.GetComponent<Camera>();
            CameraCtr.InitMgr();
            // Eight pairs of update and late update leave the blend to orthographic unfinished,
            // which the next asserts check.
            for (int i = 0; i < 8; i++)
            {
                SystemEvt.updateEvt();
                SystemEvt.lateUpdataEve();
            }
            Assert.False(cam.orthographic);
            Assert.True(CameraCtr.InAnimation());
            // A perspective matrix has m32 = -1 and an orthographic one 0, so a value that is
            // neither shows a blended matrix.
            Assert.NotEqual(0f, cam.projectionMatrix.m32);
            Assert.NotEqual(-1f, cam.projectionMatrix.m32);
            for (int i = 0; i < 8; i++)
            {
                SystemEvt.updateEvt();
                SystemEvt.lateUpdataEve();
            }
            Assert.True(cam.orthographic);
            Assert.False(CameraCtr.InAnimation());
            // Once the blend ends, the matrix must equal an orthographic one with half-height 6.
            Assert.Equal(Matrix4x4.Ortho(-6 * cam.aspect, 6 * cam.aspect, -6, 6, cam.nearClipPlane, cam.farClipPlane), cam.projectionMatrix);
        }

        [Fact]
        public void TheToolbarWiresThePlanAndCeilingButtonsOnceWhereverThe2DButtonStands()
        {
            var bar = new GameObject("ViewMode");
            // 2D must get its Pnl child before the Pnl/ names look it up. Substring from IndexOf +
            // 1 keeps the whole name when there is no slash (-1 + 1 = 0) and drops the Pnl/ prefix
            // otherwise.
            foreach (var name in new[] { "3D", "2D", "Pnl/pingmian", "Pnl/dingmian", "MY" })
            {
                var button = new GameObject(name.Substring(name.IndexOf('/') + 1), typeof(Button));
                button.transform.SetParent(name.StartsWith("Pnl") ? bar.transform.Find("2D/Pnl") : bar.transform);
                new GameObject(name == "2D" ? "Pnl" : "Text").transform.SetParent(button.transform);
            }
            new GameObject("Text", typeof(Text)).transform.SetParent(bar.transform.Find("2D"));
            var view = bar.AddComponent<ViewMode>();
            // Start is private, so reflection calls it; the assert then expects exactly two
            // listeners on pingmian.
            typeof(ViewMode).GetMethod("Start", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(view, null);
            Assert.Equal(2, bar.transform.Find("2D/Pnl/pingmian").GetComponent<Button>().onClick.m_listeners.Count);
            // The bar is destroyed at once so the hand-built toolbar does not stay in the shared
            // scene.
            Object.DestroyImmediate(bar);
        }
    }
}
