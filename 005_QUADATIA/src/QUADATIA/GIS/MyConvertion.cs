/*
 * Converts points, lines and areas coordinate by coordinate through one private Convert that takes
 * a per-point function. That function may project radian B,L,H to plane x,y,h, turn radians into
 * degrees, or simply rebuild each point. Converted entities keep their entity number and get fresh
 * bounding rectangles, while the source entity is left unchanged. Measure uses the plane
 * conversion to get line length, or area size and perimeter. Parts exposes an entity's coordinate
 * lists, and DuFenMiao formats decimal degrees as degree-minute-second text.
 */
using System;
using System.Collections.Generic;
using QUADATIA.CoordLib;
using ZenroLor;

namespace QUADATIA.GIS
{
    /// <summary>
    /// 坐标换算：度分秒文本，实体的大地坐标（弧度）换成平面坐标或度，及按平面坐标算的长度、面积
    /// </summary>
    public static class MyConvertion
    {
        /// <summary>
        /// 十进制度 → “度°分′秒″”，秒保留两位，负数带负号
        /// </summary>
        public static string DuFenMiao(double degrees)
        {
            string sign = degrees < 0 ? "-" : "";
            // Rounding to hundredths of a second before splitting lets a carry reach minutes and
            // degrees. For example, 1.999999999 rounds to 720000 and prints 2°00′00.00″ rather
            // than a 60-second value. 30.5 gives 10980000, d=30, m=30, s=0.
            long hs = (long)Math.Round(Math.Abs(degrees) * 360000);//百分之一秒
            long d = hs / 360000, m = hs / 6000 % 60;
            double s = hs % 6000 / 100.0;
            // Degrees are not padded; minutes always have two digits, and seconds have two integer
            // and two decimal digits.
            return sign + d + "°" + m.ToString("00") + "′" + s.ToString("00.00", System.Globalization.CultureInfo.InvariantCulture) + "″";
        }

        /// <summary>
        /// 实体（XPoint/XLine/XArea）的 B,L,H（弧度）换成平面 x,y,h 的新实体，实体号不变，原实体不变
        /// </summary>
        public static object CoorConvert2xyh(QUADATIADatumPar datumPar, QUADATIATempPar tempPar, object entity, ShapeType shapeType)
        {
            // Coord.BLHtoxyh returns x, y and h through ref; the elevation is narrowed back to
            // float for XCoord.
            return Convert(entity, c =>
            {
                double x = 0, y = 0, h = 0;
                Coord.BLHtoxyh(datumPar, tempPar, c.X, c.Y, c.Elevation, ref x, ref y, ref h);
                return new XCoord(x, y, (float)h);
            });
        }

        /// <summary>
        /// 实体的 B,L（弧度）换成度的新实体，实体号不变，原实体不变
        /// </summary>
        public static object CoorConvert2Degree(QUADATIADatumPar datumPar, QUADATIATempPar tempPar, object entity, ShapeType shapeType, bool bFromRadian, FenDaiStyle fenDai)
        {
            // Only X and Y are scaled by 180/π; the elevation passes through unchanged.
            return Convert(entity, c => new XCoord(c.X * 180 / Math.PI, c.Y * 180 / Math.PI, c.Elevation));
        }

        /// <summary>
        /// 线的长度、面的面积与周长（其余为 0）：按工程坐标系换成平面坐标后计算，取三位小数（同 TelteDex 的 XRWFileManager）
        /// </summary>
        public static void Measure(QUADATIADatumPar datumPar, QUADATIATempPar tempPar, object entity, out double area, out double length)
        {
            area = length = 0;
            // Measuring works on a converted copy, so the entity passed in keeps its radian
            // coordinates.
            object plane = CoorConvert2xyh(datumPar, tempPar, entity, ShapeType.None);
            // Points and unrecognised objects leave both outputs at 0.
            if (plane is XLine)
            {
                XLine line = (XLine)plane;
                length = Math.Round(VectorLayer.GetLineLength(ref line, datumPar.PPs.bAdd, datumPar.PPs.Add, datumPar.ProjModel), 3);
            }
            else if (plane is XArea)
            {
                XArea xa = (XArea)plane;
                area = Math.Round(VectorLayer.GetAreaArea(ref xa, datumPar.PPs.bAdd, datumPar.PPs.Add, datumPar.ProjModel), 3);
                length = Math.Round(VectorLayer.GetAreaLength(ref xa, datumPar.PPs.bAdd, datumPar.PPs.Add, datumPar.ProjModel), 3);
            }
        }

        /// <summary>
        /// 实体的坐标表：点一个，线每段一个，面每个环一个（表即实体中的表）
        /// </summary>
        public static List<List<XCoord>> Parts(object entity)
        {
            List<List<XCoord>> parts = new List<List<XCoord>>();
            if (entity is XPoint)
                parts.Add(new List<XCoord> { ((XPoint)entity).Coord });
            else if (entity is XLine)
                foreach (XPart part in ((XLine)entity).Parts) parts.Add(part.Points);
            else if (entity is XArea)
                foreach (XIsland island in ((XArea)entity).Islands)
                {
                    // Each island adds its outer ring first and then its inner rings, so an area's
                    // list runs outer, inner…, next outer.
                    parts.Add(island.OutRing);
                    foreach (XPart ring in island.InRings) parts.Add(ring.Points);
                }
            return parts;
        }

        /// <summary>
        /// 实体的副本（各点新建），实体号不变
        /// </summary>
        public static object Copy(object entity)
        {
            // Copy is Convert with a function that rebuilds each coordinate, so it shares the
            // entity-number and rectangle handling of the conversions.
            return Convert(entity, c => new XCoord(c));
        }

        //逐点换算，生成新实体并重算外接矩形
        private static object Convert(object entity, Func<XCoord, XCoord> f)
        {
            if (entity is XPoint)
            {
                XPoint p = new XPoint();
                p.EntityID = ((XPoint)entity).EntityID;
                p.Coord = f(((XPoint)entity).Coord);
                return p;
            }
            if (entity is XLine)
            {
                XLine src = (XLine)entity;
                XLine line = new XLine();
                line.EntityID = src.EntityID;
                line.PID = src.PID;
                foreach (XPart part in src.Parts) line.Parts.Add(Convert(part, f));
                // The rectangle is recomputed after all parts are converted, because their
                // coordinates have changed.
                line.GetMBR();
                return line;
            }
            if (entity is XArea)
            {
                XArea src = (XArea)entity;
                XArea area = new XArea();
                area.EntityID = src.EntityID;
                area.PID = src.PID;
                foreach (XIsland island in src.Islands)
                {
                    XIsland newIsland = new XIsland();
                    // Island flags are carried over as they are; only the rings' coordinates pass
                    // through f.
                    newIsland.ORShape = island.ORShape;
                    newIsland.IsBound = island.IsBound;
                    foreach (XCoord c in island.OutRing) newIsland.OutRing.Add(f(c));
                    foreach (XPart part in island.InRings) newIsland.InRings.Add(Convert(part, f));
                    // Each island's rectangle is computed before the area's own GetMBR.
                    newIsland.GetMBR();
                    area.Islands.Add(newIsland);
                }
                area.GetMBR();
                return area;
            }
            // Any other object, including null, gives null.
            return null;
        }

        /// <summary>
        /// Converts one part's points in order and keeps its part type.
        /// </summary>
        private static XPart Convert(XPart src, Func<XCoord, XCoord> f)
        {
            XPart part = new XPart();
            part.Shpae = src.Shpae;
            foreach (XCoord c in src.Points) part.Points.Add(f(c));
            part.GetMBR();
            return part;
        }
    }
}
