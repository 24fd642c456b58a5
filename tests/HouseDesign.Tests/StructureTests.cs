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
            var output = PlayerRun.Run(PlayerRun.House + "uidown UIRoot/Canvas/UIHuxing/Structure/zhuzi\nworld 1 1\nup 0\nframes 3\ndump JieGouParent\n"
                + "world 1 1\ndown 0\nworld 0.36 1\nup 0\ndump JieGouParent\nkey Delete\nframes 2\ndump JieGouParent/zhuzi0\n");
            Assert.Contains("zhuzi0 active layer=JieGou tag=JieGou pos=(1, 1.45, 1)", output);
            Assert.Contains("zhuzi0 active layer=JieGou tag=JieGou pos=(0.26, 1.45, 1)", output);
            Assert.Contains("dump: JieGouParent/zhuzi0 not found", output);
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void AHoleIsDraggedAlongItsWallAndDeletedWithItsButton()
        {
            var output = PlayerRun.Run(PlayerRun.House + "uidown UIRoot/Canvas/UIHuxing/Structure/hole\nworld 5.98 2\nup 0\nframes 3\ndump hole0\n"
                + "world 6 2\ndown 0\nworld 6.05 3\nup 0\ndump hole0\nworld 4 2\nui UIRoot/Canvas/UIDelButton(Clone)\nframes 2\ndump hole0\n");
            Assert.Contains("hole0 active layer=JieGou tag=JieGou pos=(6, 2.9, 2) scale=(0.9, 2.05, 0.12) euler=(0, 270, 0)", output);
            Assert.Contains("hole0 active layer=JieGou tag=JieGou pos=(6, 2.9, 3)", output);
            Assert.Contains("dump: hole0 not found", output);
            Assert.DoesNotContain("Exception", output);
        }
    }

    [Collection("Scene")]
    public class StructureRuleTests
    {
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
            Assert.Equal(new Vector3(-8.24f, 1.45f, 1), column.transform.position);
        }
    }
}
