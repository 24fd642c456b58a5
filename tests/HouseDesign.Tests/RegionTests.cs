/*
 * Checks the plan geometry behind wall drawing. Region splits crossing edges, finds rooms and
 * outer outlines, and snaps a pointer to corners, walls or axes. Polygon.T_WallOffset offsets wall
 * centre lines by half the wall width. The only state shared between tests is the static
 * Region.axisAttach flag.
 */
using System.Collections.Generic;
using AnalyticGeometry2D;
using RegionAlgorism;
using Xunit;

namespace HouseDesign.Tests
{
    public class RegionTests
    {
        private static Edge E(float x1, float y1, float x2, float y2)
        {
            return new RegEdge(new RegPoint(x1, y1), new RegPoint(x2, y2));
        }

        /// <summary>
        /// Adds the four sides of the square with corner (x, y) and side size, and returns the same
        /// region so calls can be chained.
        /// </summary>
        private static Region Square(Region region, float x, float y, float size)
        {
            region.AddEdges(new List<Edge> { E(x, y, x + size, y), E(x + size, y, x + size, y + size), E(x + size, y + size, x, y + size), E(x, y + size, x, y) });
            return region;
        }

        [Fact]
        public void CrossingWallsAreSplitWhereTheyCross()
        {
            var region = new Region();
            region.AddEdges(new List<Edge> { E(0, 0, 4, 0) });
            // (0,0)-(4,0) and (2,-1)-(2,1) cross at (2,0), so each edge is cut in two, giving four
            // edges and a new point.
            Assert.True(region.AddEdges(new List<Edge> { E(2, -1, 2, 1) }));
            Assert.Equal(4, region.allEdges.Count);
            Assert.True(region.allPoints.ContainsKey(new Point(2, 0)));
            Assert.True(region.allEdges.ContainsKey(new Edge(new Point(0, 0), new Point(2, 0))));
            Assert.False(region.AddEdges(new List<Edge> { E(0, 0, 2, 0) }));
        }

        [Fact]
        public void RoomsAreTheSmallestCyclesAndOutlinesTheirBoundary()
        {
            var region = Square(new Region(), 0, 0, 4);
            // The wall at x = 1 cuts the 4 x 4 square into rooms of 3 x 4 and 1 x 4 (areas 12 and
            // 4); the stub from (2,2) to (3,2) closes no cycle, so there are still two rooms.
            region.AddEdges(new List<Edge> { E(1, 0, 1, 4), E(2, 2, 3, 2) });
            Assert.Equal(2, region.regions.Count);
            Assert.Equal(12f, Polygon.Area(region.regions[0]), 3);
            Assert.Equal(4f, Polygon.Area(region.regions[1]), 3);
            Assert.Single(region.outlineRegions);
            // The outline runs the other way round, so its 4 x 4 boundary gives area -16 against
            // the rooms' positive areas.
            Assert.Equal(-16f, Polygon.Area(region.outlineRegions[0]), 3);

            Square(region, 10, 0, 2);
            Assert.Equal(2, region.outlineRegions.Count);
            Assert.Equal(3, region.regions.Count);
        }

        [Fact]
        public void ThePointerSnapsToPointsWallsAndAxes()
        {
            var region = Square(new Region(), 0, 0, 4);
            var snap = region.Attach(new Point(4.05f, 4.05f), 0.1f, 0.1414f);
            Assert.True(snap.onPoint);
            Assert.Equal(new Point(4, 4), snap.p);
            snap = region.Attach(new Point(2, 0.05f), 0.1f, 0.1414f);
            Assert.Equal(new Point(2, 0), snap.p);
            // (4.08, 7) is far from every wall but 0.08 from the line x = 4, so it snaps along the
            // Y axis to (4, 7).
            snap = region.Attach(new Point(4.08f, 7), 0.1f, 0.1414f);
            Assert.Equal(Enums.Axis.Y, snap.Axis);
            Assert.Equal(new Point(4, 7), snap.p);
            snap = region.Attach(new Point(9, 9.05f), 0.1f, 0.1414f, new Point(6, 9));
            Assert.Equal(Enums.Axis.X, snap.Axis);
            // The flag is static, so finally restores it even when an assert fails; with the flag
            // off, the same pointer gets no snap.
            Region.axisAttach = false;
            try
            {
                Assert.Null(region.Attach(new Point(4.08f, 7), 0.1f, 0.1414f));
            }
            finally
            {
                Region.axisAttach = true;
            }
        }

        [Fact]
        public void WallFacesAreOffsetByHalfTheWallWidth()
        {
            var points = new List<Point> { new DHPoint(0, 0), new DHPoint(4, 0), new DHPoint(4, 3), new DHPoint(0, 3) };
            var edges = new Dictionary<Edge, Edge>();
            var walls = new List<DHEdge>();
            for (int i = 0; i < 4; i++)
            {
                var wall = new DHEdge((DHPoint)points[i], (DHPoint)points[(i + 1) % 4], 0.2f, null);
                edges[wall] = wall;
                walls.Add(wall);
            }
            // A wall width of 0.2 puts the room face 0.1 inside each centre line, so corner (0, 0)
            // becomes (0.1, 0.1). The reversed order gives the outer face, pushing (0, 3) out to
            // (-0.1, 3.1), and each wall keeps both faces.
            var room = Polygon.T_WallOffset(points, edges);
            Assert.Equal(new Point(0.1f, 0.1f), room[0].p1);
            Assert.Equal(new Point(3.9f, 0.1f), room[0].p2);
            points.Reverse();
            var outline = Polygon.T_WallOffset(points, edges);
            Assert.Equal(new Point(-0.1f, 3.1f), outline[0].p1);
            Assert.Equal(2, walls[0].wallEdges.Count);
        }
    }
}
