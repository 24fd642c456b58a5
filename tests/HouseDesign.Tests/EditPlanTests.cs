/*
 * Edits a drawn plan by dragging corners, deleting a wall and naming rooms, then checks the area
 * labels and objects in the dumps.
 */
using Xunit;

namespace HouseDesign.Tests
{
    public class EditPlanTests
    {
        [Fact]
        public void DraggingACornerReshapesItsRoom()
        {
            // Display/Roof is pressed before the corner drag and again after it, so the roof is
            // rebuilt while hidden.
            var output = PlayerRun.Run(PlayerRun.House + "ui UIRoot/Canvas/Display/Roof\nworld 6 4\ndown 0\nworld 7 4\nup 0\nframes 2\ndump UIRoot/Canvas/ImportObj\n"
                + "world 7 4\nclick 0\nui UIRoot/Canvas/Display/Roof\ndump ROOT/House3D/House0/Room0/roof0\n"
                + "world 7 4\ndown 0\nworld 7 5\nui UIRoot/Canvas/Display\nframes 2\ndump ROOT/Draft2D\ndump UIRoot/Canvas/ImportObj\n");
            // Dragging the corner at (6, 4) to (7, 4) grows its room to 16.99 m², and the other
            // room stays at 7.29 m².
            Assert.Contains("text=\"16.99m²\"", output);
            Assert.Contains("text=\"7.29m²\"", output);
            Assert.DoesNotContain("Exception", output);
            // A roof rebuilt while hidden comes back at the walls' height.
            Assert.Contains("roof0 inactive(parent) layer=RoofLayer tag=roof pos=(0, 2.9, 0)", output);
            // A drag released over a panel ends as any other: the walls come back and the room follows.
            Assert.DoesNotMatch("Wall\\d inactive", output);
            // The last drag ends at (7, 5) over the Display panel and still has to take effect,
            // which gives 18.92 m².
            Assert.Contains("text=\"18.92m²\"", output);
        }

        [Fact]
        public void DraggingACornerOntoAnotherMergesThemAndKeepsTheirWalls()
        {
            // The four clicks leave an open run of walls, and two right clicks end drawing; then
            // the corner at (0, 3) is dropped on the start point at (0, 0).
            var output = PlayerRun.Run("frames 20\nui UIRoot/Canvas/UIHuxing/Draw/DrawWall\nworld 0 0\nclick 0\nworld 4 0\nclick 0\nworld 4 3\nclick 0\nworld 0 3\nclick 0\n"
                + "click 1\nclick 1\nworld 0 3\ndown 0\nworld 0 0\nup 0\nframes 2\ndump ROOT/Draft2D\ndump UIRoot/Canvas/ImportObj\n");
            Assert.Contains("Wall2 active", output);
            Assert.DoesNotContain("Point0", output);
            // Point0 is gone and Point3 now stands at the origin, while the walls up to Wall2
            // remain.
            Assert.Contains("Point3 active layer=WallLayer tag=WALL pos=(0, 2.905, 0)", output);
            Assert.Contains("text=\"5.30m²\"", output);
        }

        [Fact]
        public void ASelectedWallIsDeletedWithTheDeleteKey()
        {
            // The click at (2, 2) selects the wall there and opens UIEditorWall; Delete then
            // removes the wall and closes the panel.
            var output = PlayerRun.Run(PlayerRun.House + "world 2 2\nclick 0\ndump UIRoot/Canvas/UIEditorWall\nkey Delete\nframes 2\ndump UIRoot/Canvas/ImportObj\ndump UIRoot/Canvas/UIEditorWall\n");
            Assert.Contains("UIEditorWall active", output);
            Assert.Contains("dump: UIRoot/Canvas/UIEditorWall not found", output);
            // Without that wall the two rooms join into one of 22.81 m², and the 7.29 m² label
            // goes away.
            Assert.Contains("text=\"22.81m²\"", output);
            Assert.DoesNotContain("text=\"7.29m²\"", output);
        }

        [Fact]
        public void ARoomIsNamedAndItsNameCanBeHidden()
        {
            var output = PlayerRun.Run(PlayerRun.House + "world 4 2\nclick 0\ntype UIRoot/Canvas/UIRoomPanel/Name 客厅\nui UIRoot/Canvas/UIRoomPanel/Confirm\n"
                + "world 4 2\nclick 0\ndump UIRoot/Canvas/UIRoomPanel\nui UIRoot/Canvas/Display/RoomName\nui UIRoot/Canvas/Display/TopFurniture\ndump UIRoot/Canvas/ImportObj\ndump Main Camera\n");
            Assert.Contains("dump: UIRoot/Canvas/UIRoomPanel not found", output);
            // RoomName hides the name label, which stays in ImportObj as an inactive object.
            Assert.Contains("name inactive layer=UI tag=Untagged pos=(240, 120", output);
            Assert.Contains("text=\"客厅\"", output);
            // After TopFurniture the camera draws the 2D mask plus the Jiaju_roof layer.
            Assert.Contains("cullingMask=" + (LyMgr.Mask_2D | 1 << LyMgr.L_Jiaju_roof), output);
        }
    }
}
