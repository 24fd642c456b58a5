/*
 * Covers floor region editing in two ways. Player scripts cut a floor into pieces or lay tiles and
 * then dump the EditRegion. Region and PolyTreeNode are also called directly, to turn a set of
 * edges into a tree of polygons with holes and children.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using AnalyticGeometry2D;
using RegionAlgorism;
using Xunit;

namespace HouseDesign.Tests
{
    public class EditRegionTests
    {
        /// <summary>
        /// Switches to 3D, opens the finish panel, picks the floor at (1, 2) and enters edit; the
        /// EditRegion dump later sits at (1, 0.005, 2).
        /// </summary>
        private const string Edit = "wait\nui UIRoot/Canvas/ViewMode/3D\nframes 20\nui UIRoot/Canvas/YingZhuang/YingZhuang\nworld 1 2\nclick 0\nui UIRoot/Canvas/UICommTips/Edit\n";
        /// <summary>
        /// Two waits with frames between them, to let a picked goods load.
        /// </summary>
        private const string Load = "wait\nframes 5\nwait\nframes 5\n";
        /// <summary>
        /// EditorButton leaves edit mode; the dump that follows shows the pieces it put back under
        /// Room1_Floor.
        /// </summary>
        private const string Done = "ui UIRoot/Canvas/EditorButton\nframes 2\ndump ROOT/HouseFloor/Room1_Floor/EditRegion_Room1_Floor\n";

        [Fact]
        public void ARectangleCutMakesTwoPiecesThatGoBackOntoTheFloorWithTheirFinishes()
        {
            string output;
            using (var service = new Service())
                output = PlayerRun.Run(PlayerRun.House + Edit + "key R\nworld -0.5 -0.5\nclick 0\nworld 0.5 0.5\nclick 0\nclick 1\nworld 0 0\nclick 0\nclick 0\n"
                    + "ui UIRoot/Canvas/Catalogue/Categories/21\nwait\nui UIRoot/Canvas/Catalogue/Goods/1455\n" + Load + "world 0 0\nclick 0\n" + Done, service);
            // After R, the clicks at (-0.5, -0.5) and (0.5, 0.5) draw a square. Plane_0, with 8
            // vertices and 8 triangles, is the floor left round it and keeps the plain material
            // with no texture.
            Assert.Contains("EditRegion_Room1_Floor active layer=Default tag=Untagged pos=(1, 0.005, 2)\n  Room1_Floor_ER_Plane_0 active layer=FloorLayer tag=EditRegion_PL pos=(1, -0.005, 2)\n"
                + "    - MeshFilter vertices=8 triangles=8\n    - MeshRenderer materials=[Standard(Clone)(Clone) (Instance) color=(0.824, 0.824, 0.824, 1)]\n", output);
            // Plane_1 is the square, a 4-vertex quad, and only it holds the 64x64 texture that
            // goods 1455 gets from the click at (0, 0).
            Assert.Contains("Room1_Floor_ER_Plane_1 active layer=FloorLayer tag=EditRegion_PL pos=(1, -0.005, 2)\n"
                + "    - MeshFilter vertices=4 triangles=2\n    - MeshRenderer materials=[Standard(Clone)(Clone) (Instance) color=(0.824, 0.824, 0.824, 1) texture=64x64]\n", output);
            // No edge objects from the editor may remain after it closes.
            Assert.DoesNotContain("EditRegion_Edge", output);
            Assert.EndsWith("GL vertices: 0\n", output);
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void FreeLayingFillsWholeTilesInsideCutsThemAtTheOutlineAndSnapsCorners()
        {
            string output;
            using (var service = new Service())
                output = PlayerRun.Run(PlayerRun.House + Edit + "ui UIRoot/Canvas/Paving/FreeMethod\nui UIRoot/Canvas/Catalogue/Categories/23\nwait\nui UIRoot/Canvas/Catalogue/Goods/2005\n" + Load
                    + "world -0.5 -1.8\ndown 0\nworld 0.7 -1.2\nup 0\nworld -0.5 -1.2\nclick 0\nui UIRoot/Canvas/UICommEditor/Copy\nworld -0.6 1.6\nclick 0\n" + Done, service);
            // The drag and the copy lay seven tiles: three whole tiles of 0.6 by 0.6, two cut to
            // 0.437 deep, and one each of 0.537 by 0.437 and 0.537 by 0.6, so 3 + 2 + 1 + 1 = 7.
            Assert.Equal(7, Regex.Matches(output, "layer=FloorLayer tag=YZ_ceramicTile").Count);
            Assert.Equal(3, Regex.Matches(output, @"size=\(0.6, 0.01, 0.6\)").Count);
            Assert.Equal(2, Regex.Matches(output, @"size=\(0.6, 0.01, 0.437\)").Count);
            // Tile5's 24 vertices and 12 triangles and Tile7's position at (0.36, 3.64) are the
            // cut and snapped results the run must reproduce.
            Assert.Contains("Tile5 active layer=FloorLayer tag=YZ_ceramicTile pos=(1.6685, 0.005, 0.2815)\n    - MeshFilter vertices=24 triangles=12", output);
            Assert.Contains("size=(0.537, 0.01, 0.437)", output);
            Assert.Contains("size=(0.537, 0.01, 0.6)", output);
            Assert.Contains("Tile7 active layer=FloorLayer tag=YZ_ceramicTile pos=(0.36, 0.005, 3.64)", output);
            Assert.DoesNotContain("Exception", output);
        }

        /// <summary>
        /// Adds a rectangle's four edges in order, each sharing its corner points with the next. It
        /// returns the same region, so calls can be nested to add several rectangles.
        /// </summary>
        private static Region Rect(Region region, float x1, float y1, float x2, float y2)
        {
            var p = new[] { new RegPoint(x1, y1), new RegPoint(x2, y1), new RegPoint(x2, y2), new RegPoint(x1, y2) };
            region.AddEdges(new List<Edge> { new RegEdge(p[0], p[1]), new RegEdge(p[1], p[2]), new RegEdge(p[2], p[3]), new RegEdge(p[3], p[0]) });
            return region;
        }

        [Fact]
        public void APieceInsideAnotherIsItsHoleAndItsChild()
        {
            var tree = new PolyTreeNode();
            // A 4 by 3 outline with a 1 by 1 square inside it.
            tree.ReLoadAllPoly(Rect(Rect(new Region(), 0, 0, 4, 3), 1, 1, 2, 2));
            var outer = Assert.Single(tree.childs);
            // Polygon.Area is signed: the outline gives 12, the hole gives -1 because it winds the
            // other way, and the square itself comes back as a child with area 1.
            Assert.Equal(12f, Polygon.Area(outer.poly), 3);
            Assert.Equal(-1f, Polygon.Area(Assert.Single(outer.holesHash).Value), 3);
            Assert.Equal(1f, Polygon.Area(Assert.Single(outer.childs).poly), 3);
        }

        [Fact]
        public void ACutAcrossTheOutlineSplitsItAndWhatLiesOutsideIsLeftOut()
        {
            var region = Rect(new Region(), 0, 0, 4, 3);
            // The vertical edge at x 1 runs from y -1 to 4, past both the bottom and the top of
            // the 4 by 3 outline.
            region.AddEdges(new List<Edge> { new RegEdge(new RegPoint(1, -1), new RegPoint(1, 4)) });
            var tree = new PolyTreeNode();
            tree.ReLoadAllPoly(region);
            // Two pieces result: 3 by 3 = 9 to the right of x 1 and 1 by 3 = 3 to the left. The
            // stubs outside add no vertices, so each piece stays a 4-point rectangle with no
            // holes.
            Assert.Equal(2, tree.childs.Count);
            Assert.Equal(9f, Polygon.Area(tree.childs[0].poly), 3);
            Assert.Equal(3f, Polygon.Area(tree.childs[1].poly), 3);
            Assert.All(tree.childs, c => Assert.Empty(c.holesHash));
            Assert.All(tree.childs, c => Assert.Equal(4, c.poly.Count));
        }
    }
}
