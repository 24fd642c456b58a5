/*
 * Checks that LyMgr's layer indices are set and distinct, and that each view mask holds the layers
 * its view shows and leaves out the others tested.
 */
using Xunit;

namespace HouseDesign.Tests
{
    public class LyMgrTests
    {
        [Fact]
        public void ViewMasksHoldTheirLayersAndNoOthers()
        {
            Assert.NotEqual(-1, LyMgr.L_EditRegion);
            Assert.NotEqual(LyMgr.L_WallLayer, LyMgr.L_FloorLayer);
            Assert.True(LyMgr.Contain(LyMgr.Mask_2D, LyMgr.L_WallLayer));
            Assert.False(LyMgr.Contain(LyMgr.Mask_2D, LyMgr.L_RoofLayer));
            Assert.True(LyMgr.Contain(LyMgr.Mask_Top, LyMgr.L_RoofLayer));
            Assert.False(LyMgr.Contain(LyMgr.Mask_Top, LyMgr.L_FloorLayer));
            Assert.True(LyMgr.Contain(LyMgr.Mask_Furniture, LyMgr.L_Jiaju_roof));
        }
    }
}
