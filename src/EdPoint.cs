/*
 * Extends the region point with pass-through constructors and a test of whether another point can
 * pair with it as a rectangle corner.
 */
using UnityEngine;



public class EdPoint : RegionAlgorism.RegPoint
{
    public EdPoint(AnalyticGeometry2D.Point point) : base(point)
    {

    }
    public EdPoint(RegionAlgorism.RegPoint point) : base(point)
    {

    }

    public EdPoint(Vector2 v2) : base(v2)
    {

    }

    public EdPoint(float x, float y) : base(x, y)
    {

    }

    /// <summary>
    /// True only when both coordinates differ, so (0,0) with (2,3) passes but (0,0) with (0,3)
    /// fails for having zero width.
    /// </summary>
    public bool RectLegal(AnalyticGeometry2D.Point point)
    {
        return x != point.x && y != point.y;
    }
}
