/*
 * Drops doors and windows from the DoorWindow panel onto walls of PlayerRun.House and reads back
 * the wall meshes. An opening shows as more vertices and triangles than a plain wall's 4 and 2.
 * Run plays each script after one wait, under a Service of its own.
 */
using Xunit;

namespace HouseDesign.Tests
{
    public class DoorWindowTests
    {
        /// <summary>
        /// A door41 press; the world and up commands that follow it in each script choose where it
        /// is dropped.
        /// </summary>
        private const string Door = "uidown UIRoot/Canvas/UIHuxing/DoorWindow/door41\nwait\n";
        private const string Window = "uidown UIRoot/Canvas/UIHuxing/DoorWindow/window51\nwait\n";
        /// <summary>
        /// Room0's wall0 and wall2 lie at z 0.06 and 3.94, the walls that the pieces dropped at z 0
        /// and z 4 land on.
        /// </summary>
        private const string Walls = "dump ROOT/House3D/House0/Room0/walls/Room0wall0\ndump ROOT/House3D/House0/Room0/walls/Room0wall2\n";

        private static string Run(string script)
        {
            using (var service = new Service())
                return PlayerRun.Run(PlayerRun.House + "wait\n" + script, service);
        }

        [Fact]
        public void ADoorAndAWindowCutTheirWallsAndTheDeletedDoorClosesItsWall()
        {
            var output = Run(Door + "world 4 0\nup 0\n" + Window + "world 4 4\nup 0\nframes 2\n" + Walls
                + "world 4 0.1\nclick 0\nworld 4 0.1\ndown 0\nworld 5 0.1\nup 0\nworld 5.45 0\ndown 0\nworld 5.6 0\nup 0\nframes 2\ndump ROOT\n"
                + "ui UIRoot/Canvas/UIMenu/Delete\nframes 2\n" + Walls);
            // With a door cut in it, wall0 has 8 vertices and 6 triangles; wall2, with a window,
            // reaches 8 and 8.
            Assert.Contains("Room0wall0 inactive(parent) layer=WallLayer tag=WALL pos=(4, 1.45, 0.06)\n  - MeshFilter vertices=8 triangles=6", output);
            Assert.Contains("Room0wall2 inactive(parent) layer=WallLayer tag=WALL pos=(4, 1.45, 3.94)\n  - MeshFilter vertices=8 triangles=8", output);
            // The door dragged from x 4 to x 5 ends at (5, 0, 0) with a collider of 1.2 by 2.1 by
            // 0.24.
            Assert.Contains("goods_3001(Clone) active layer=Default tag=DH_UI pos=(5, 0, 0)\n      - BoxCollider size=(1.2, 2.1, 0.24)", output);
            // LastIndexOf picks the Walls dump made after the delete, where wall0 is back to a
            // plain quad.
            Assert.StartsWith("Room0wall0 inactive(parent) layer=WallLayer tag=WALL pos=(4, 1.45, 0.06)\n  - MeshFilter vertices=4 triangles=2", output.Substring(output.LastIndexOf("Room0wall0")));
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void APieceThatDoesNotFitTurnsRedAndCutsNothingButOneShrunkToAShortWallFits()
        {
            var output = Run(Door + "world 2.3 0\nup 0\nframes 2\n" + Walls + Door + "world 4 0\nup 0\n" + Door + "world 4.6 0\nup 0\nframes 2\ndump ROOT\n"
                + "world 2 4\ndown 0\nworld 0.9 4\nup 0\nframes 2\nworld 3 2\n" + Door + "world 0.45 4\nup 0\nframes 2\ndump ROOT/House3D/House0/Room1/walls/Room1wall2\ndump ROOT\n");
            // The door dropped at x 2.3 is refused, so the first Walls dump still shows wall0
            // uncut.
            Assert.Contains("Room0wall0 inactive(parent) layer=WallLayer tag=WALL pos=(4, 1.45, 0.06)\n  - MeshFilter vertices=4 triangles=2", output);
            // A refused piece keeps its place, but its last material turns to (0.98, 0, 0, 1). The
            // door at 4.6 spans 4.0 to 5.2 at the 1.2 width above, which overlaps the door already
            // at x 4 (3.4 to 4.6).
            Assert.Matches("pos=\\(2.3, 0, 0\\)\n.*\n.*\n.*\n *- SkinnedMeshRenderer materials=\\[.*; Standard \\(Instance\\) color=\\(0.98, 0, 0, 1\\)\\]", output);
            Assert.Matches("pos=\\(4.6, 0, 0\\)\n.*\n.*\n.*\n *- SkinnedMeshRenderer materials=\\[.*; Standard \\(Instance\\) color=\\(0.98, 0, 0, 1\\)\\]", output);
            // After the drag from (2, 4) to (0.9, 4), Room1's wall2 is short, and the door dropped
            // at x 0.45 cuts it into 8 vertices and 6 triangles.
            Assert.Contains("Room1wall2 inactive(parent) layer=WallLayer tag=WALL pos=(0.4571, 1.45, 3.94)\n  - MeshFilter vertices=8 triangles=6", output);
            // That door fits by shrinking: its collider width becomes 0.7 and its material stays
            // white (1, 1, 1, 1).
            Assert.Matches("pos=\\(0.45, 0, 4\\)\n.*size=\\(0.7, .*\n.*\n.*\n *- SkinnedMeshRenderer materials=\\[.*; Standard \\(Instance\\) color=\\(1, 1, 1, 1\\)\\]", output);
        }

        [Fact]
        public void AWallWithTwoDoorsAndAWindowKeepsEveryOpening()
        {
            var output = Run(Door + "world 5.3 0\nup 0\n" + Window + "world 4 0\nup 0\n" + Door + "world 2.7 0\nup 0\nframes 2\n" + Walls);
            // Three openings on one wall give 16 vertices and 16 triangles, and losing any of them
            // would lower these counts.
            Assert.Contains("Room0wall0 inactive(parent) layer=WallLayer tag=WALL pos=(4, 1.45, 0.06)\n  - MeshFilter vertices=16 triangles=16", output);
        }
    }
}
