/*
 * Holds one coordinate with an entity id; a point lying exactly at the origin reports itself as
 * empty.
 */
using System;

namespace ZenroLor
{
    public class XPoint
    {
        public XCoord Coord;
        public int EntityID;

        public bool IsEmpty
        {
            get
            {
                // Since && binds tighter than ||, this reads: no coordinate, or both X and Y
                // within 1E-09 of zero; (0.001, 0) is not empty.
                if (Coord == null || Math.Abs(Coord.X - 0.0) <= 1E-09 && Math.Abs(Coord.Y - 0.0) <= 1E-09)
                    return true;
                return false;
            }
        }

        public XPoint ()
        {
            Coord = new XCoord();
        }

        public XPoint (double x, double y, float h)
        {
            Coord = new XCoord(x, y, h);
        }

        public XPoint (XPoint newPoint)
        {
            Coord = new XCoord(newPoint.Coord);
            EntityID = newPoint.EntityID;
        }
    }
}
