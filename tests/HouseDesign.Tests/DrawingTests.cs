/*
 * Draws walls with the DrawWall tool by clicking world points, and checks the house, rooms, labels
 * and points that result. Left clicks add points, and click 1 ends the current run of walls.
 */
using Xunit;

namespace HouseDesign.Tests
{
    public class DrawingTests
    {
        /// <summary>
        /// The opening every script here needs: 20 frames and a wait, then the DrawWall press.
        /// </summary>
        private const string Start = "frames 20\nwait\nui UIRoot/Canvas/UIHuxing/Draw/DrawWall\n";

        [Fact]
        public void ClickedWallsMakeAHouseWithTwoRooms()
        {
            string output;
            using (var service = new Service())
                output = PlayerRun.Run(Start + "world 0 0\nclick 0\nworld 6 0\nclick 0\nworld 6 4\nclick 0\nworld 0 4\nclick 0\nworld 0 0\nclick 0\nclick 1\n"
                    + "world 2 0\nclick 0\nworld 2 4\nclick 0\nclick 1\nframes 2\ndump ROOT\ndump UIRoot/Canvas/ImportObj\n", service);
            // The 6 by 4 outline and the divider at x 2 must give a single house, House0, and
            // exactly two rooms, Room0 and Room1.
            Assert.Contains("House0 inactive", output);
            Assert.DoesNotContain("House1 ", output);
            Assert.Contains("Room1_Floor active layer=FloorLayer", output);
            Assert.DoesNotContain("Room2", output);
            Assert.Contains("Wall6 active layer=WallLayer", output);
            // The labels hold the two rooms' areas, the default room name, and 6000, the 6 m side
            // of the outline in millimetres.
            Assert.Contains("text=\"15.05m²\"", output);
            Assert.Contains("text=\"7.29m²\"", output);
            Assert.Contains("text=\"未命名\"", output);
            Assert.Contains("text=\"6000\"", output);
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void ATypedLengthAddsAWallAlongTheMouse()
        {
            var output = PlayerRun.Run(Start + "world 0 0\nclick 0\nworld 1 0\ntype UIRoot/Canvas/input_rect 3000\nkey KeypadEnter\n"
                + "type UIRoot/Canvas/input_rect 1500.5\nkey KeypadEnter\ntype UIRoot/Canvas/input_rect abc\nkey KeypadEnter\ndump ROOT/Draft2D\n"
                + "click 1\nworld 1.5 0\ndown 0\nworld 1.5 0.2\ndown 2\nworld 1.5 1\nup 2\nup 0\ndump Main Camera\n");
            // Typed lengths are millimetres along the pointer's direction: 3000 puts Point1 at x
            // 3, then 1500.5 puts Point2 at 3 + 1.5005 = 4.5005, and abc adds no Point3.
            Assert.Contains("Point1 active layer=WallLayer tag=WALL pos=(3, 2.905, 0)", output);
            Assert.Contains("Wall0 active", output);
            Assert.Contains("Point2 active layer=WallLayer tag=WALL pos=(4.5005, 2.905, 0)", output);
            Assert.DoesNotContain("Point3", output);
            Assert.DoesNotContain("Exception", output);
            // Holding the left button on a wall while drawing leaves the middle button's pan alone.
            Assert.Contains("Main Camera active layer=Default tag=MainCamera pos=(0, 12, -1.44)", output);
        }
    }
}
