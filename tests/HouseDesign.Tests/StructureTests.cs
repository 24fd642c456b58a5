/*
 * Tests structural parts. StructureTests drive the Player through scripts that first draw
 * PlayerRun.House, then place, drag and delete a column and a wall hole, and read back the dumps.
 * StructureRuleTests call the placement code directly on cube walls built in-process; world x and
 * z are the plan axes, and 1.45 is half of a 2.9-high wall.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace HouseDesign.Tests
{
    public class StructureTests
    {
        [Fact]
        public void AColumnIsPlacedFromTheToolbarSnapsOntoANearWallAndIsDeleted()
        {
            // The column dropped at plan (1, 1) becomes world (1, 1.45, 1). Dragged to x = 0.36,
            // near the outer wall on x = 0, it lands at x = 0.26, and the Delete key then removes
            // it.
            var output = PlayerRun.Run(PlayerRun.House + "uidown UIRoot/Canvas/UIHuxing/Structure/zhuzi\nworld 1 1\nup 0\nframes 3\ndump JieGouParent\n"
                + "world 1 1\ndown 0\nworld 0.36 1\nup 0\ndump JieGouParent\nkey Delete\nframes 2\ndump JieGouParent/zhuzi0\n");
            Assert.Contains("zhuzi0 active layer=JieGou tag=JieGou pos=(1, 1.45, 1)", output);
            Assert.Contains("zhuzi0 active layer=JieGou tag=JieGou pos=(0.26, 1.45, 1)", output);
            Assert.Contains("dump: JieGouParent/zhuzi0 not found", output);
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void AHoleOpensItsWallTheOpeningFollowsItsDragAndItsButtonDeletesItAndClosesTheWall()
        {
            // The same two wall meshes are dumped after each step, so their vertex counts show
            // whether they are opened.
            const string Walls = "dump ROOT/House3D/House0/Room0/walls/Room0wall3\ndump ROOT/House3D/House0/Room1/walls/Room1wall1\n";
            var output = PlayerRun.Run(PlayerRun.House + "uidown UIRoot/Canvas/UIHuxing/Structure/hole\nworld 2.05 1.2\nup 0\nframes 3\ndump hole0\n" + Walls
                + "world 2 1.2\ndown 0\nworld 2.05 2.5\nup 0\ndump hole0\n" + Walls + "world 4 2\nui UIRoot/Canvas/UIDelButton(Clone)\nframes 2\ndump hole0\n" + Walls);
            Assert.Contains("hole0 active layer=JieGou tag=JieGou pos=(2, 2.9, 1.2) scale=(0.9, 2.05, 0.12) euler=(0, 270, 0)", output);
            Assert.Contains("opening active layer=Default tag=Untagged pos=(2, 0, 2.5)", output);
            // Two dumps of two walls while the hole exists give four opened meshes of 8 vertices;
            // after the delete button, both walls are back to 4-vertex quads.
            Assert.Equal(4, Regex.Matches(output, "MeshFilter vertices=8 triangles=6").Count);
            string deleted = output.Substring(output.IndexOf("dump: hole0 not found"));
            Assert.Equal(2, Regex.Matches(deleted, "MeshFilter vertices=4 triangles=2").Count);
            Assert.DoesNotContain("Exception", output);
        }
    }

    /// <summary>
    /// Being in the Scene collection makes xUnit run these tests one at a time with the other
    /// in-process scene tests.
    /// </summary>
    [Collection("Scene")]
    public class StructureRuleTests
    {
        /// <summary>
        /// A cube on WallLayer, 2.9 high and standing on the floor, centred at plan (x, z), with
        /// sizes sx and sz along those axes.
        /// </summary>
        private static void Wall(float x, float z, float sx, float sz)
        {
            var wall = GameObject.CreatePrimitive(PrimitiveType.Cube);
            wall.layer = LayerMask.NameToLayer("WallLayer");
            wall.transform.position = new Vector3(x, 1.45f, z);
            wall.transform.localScale = new Vector3(sx, 2.9f, sz);
        }

        [Fact]
        public void ABeamSpansBetweenTheTwoWallsItMeetsWithItsTopAboveThem()
        {
            new GameObject("EventSystem").AddComponent<EventSystem>();
            Wall(13, 0, 6, 0.12f);
            Wall(13, 4, 6, 0.12f);
            var beam = Object.Instantiate(Resources.Load<GameObject>("JieGou/hengliang"));
            beam.name = "hengliang0";
            beam.transform.position = new Vector3(12, 0.2f, 1);
            ModelSelect.lastEelecObj = beam;
            JieGouMgr.ScaleMgr(beam.transform, new RaycastHit());
            // The walls at z = 0 and z = 4 are 0.12 thick, so their inner faces are at 0.06 and
            // 3.94; the beam spans 3.88, centred at z = 2.
            Assert.Equal(3.88f, beam.transform.localScale.z, 4);
            Assert.Equal(new Vector3(12, 2.8f, 2), beam.transform.position);
        }

        [Fact]
        public void ATypedDistancePutsThatSideSoFarFromTheWall()
        {
            Wall(-10, 2, 0.12f, 4);
            var column = Object.Instantiate(Resources.Load<GameObject>("JieGou/zhuzi"));
            column.transform.position = new Vector3(-9, 1.45f, 1);
            ModelSelect.lastEelecObj = column;
            JieGouRayline.keyModel = JieGouRayline.KeyModel.enter;
            JieGouRayline.InputValue("1500", "left", StrokeMgr.CabinetType.HOME_DESIGN, StrokeMgr.DrawLineWay.BorderCenter);
            // The wall's right face is at -9.94; 1500 taken as 1.5 units puts the column's left
            // side at -8.44, and the asserted centre is 0.2 further on, at -8.24.
            Assert.Equal(new Vector3(-8.24f, 1.45f, 1), column.transform.position);
        }

        [Fact]
        public void ACabinetsTypedBackDistanceAndDecimalHeightPlaceItsBackAndBottomFaces()
        {
            Wall(20, -2, 4, 0.12f);
            var floor = GameObject.CreatePrimitive(PrimitiveType.Cube);
            floor.transform.position = new Vector3(20, -0.05f, 0);
            floor.transform.localScale = new Vector3(4, 0.1f, 4);
            var cabinet = Object.Instantiate(Resources.Load<GameObject>("JieGou/zhuzi"));
            cabinet.transform.position = new Vector3(20, 2, 0);
            ModelSelect.lastEelecObj = cabinet;
            JieGouRayline.keyModel = JieGouRayline.KeyModel.enter;
            JieGouRayline.InputValue("500", "back", StrokeMgr.CabinetType.HOME_CUSTOMIZATION, StrokeMgr.DrawLineWay.BorderCenter);
            // The back face lands 0.5 from the wall face at -1.94, with the centre 0.2 further at
            // -1.24. Next, the bottom sits 0.8005 above the floor top at 0, giving a centre at
            // 2.2505 with half height 1.45, while offGround keeps 800.
            Assert.Equal(-1.24f, cabinet.transform.position.z, 4);
            JieGouRayline.keyModel = JieGouRayline.KeyModel.enter;
            JieGouRayline.InputValue("800.5", "down", StrokeMgr.CabinetType.HOME_CUSTOMIZATION, StrokeMgr.DrawLineWay.BorderCenter);
            Assert.Equal(2.2505f, cabinet.transform.position.y, 4);
            Assert.Equal(800, ClosetScale.offGround);
        }

        [Fact]
        public void DraggingAHandleWithNothingSelectedDoesNothing()
        {
            ModelSelect.lastEelecObj = null;
            // The test passes if OnDrag returns without throwing while nothing is selected.
            JieGouRayline.OnDrag(new GameObject("1"));
        }
    }
}
