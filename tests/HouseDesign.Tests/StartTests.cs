/*
 * Starts the Player against its own service, lets five frames run and dumps the scene, then checks
 * the ground, camera and UI objects and their state; disposing the service stops it and removes
 * its orders folder.
 */
using Xunit;

namespace HouseDesign.Tests
{
    public class StartTests
    {
        [Fact]
        public void TheStartBuildsTheSceneAndDrawsThePlanGrid()
        {
            string output;
            using (var service = new Service())
                output = PlayerRun.Run("frames 5\ndump\n", service);
            Assert.Contains("earth active layer=FloorLayer tag=Untagged pos=(0, -0.1, 0) scale=(1000, 0.0001, 1000)", output);
            Assert.Contains("  - BoxCollider", output);
            Assert.Contains("models inactive", output);
            Assert.Contains("Main Camera active layer=Default tag=MainCamera", output);
            Assert.Contains("\n  Canvas active", output);
            Assert.Contains("\n    ViewMode active", output);
            Assert.Contains("\n    UIHuxing active", output);
            // [1-9] needs a nonzero first digit, so at least one grid vertex must have been drawn.
            Assert.Matches("GL vertices: [1-9]", output);
            Assert.DoesNotContain("Exception", output);
        }
    }
}
