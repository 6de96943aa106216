/*
 * Area geometry: an XArea holds islands, each an outer ring of XCoord points plus inner rings held
 * as XPart objects, and both levels cache a bounding EdgeBox in MBR. XArea.GetMBR first fills any
 * island box that is still empty by calling XIsland.GetMBR, then merges the island boxes, so
 * island boxes must be current for the area box to mean anything. Pan shifts coordinates in place
 * through islands and inner rings and moves the island and area boxes by the same amount. XGPSInfo
 * and PointD are plain value holders.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace ZenroLor
{
    public class XIsland
    {
        public GeoShape ORShape;
        public List<XCoord> OutRing;
        public List<XPart> InRings;
        public bool IsBound;
        public EdgeBox MBR;

        /// <summary>
        /// Seeds every range from the first point and widens it by each later one; for points
        /// (1,5), (4,2), (3,7) the box is X 1..4, Y 2..7. An empty or null OutRing throws on the
        /// first index, and the catch returns a fresh box while the field keeps the new box
        /// assigned at the start.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public EdgeBox GetMBR()
        {
            try
            {
                MBR = new EdgeBox();
                MBR.Xmax = MBR.Xmin = OutRing[0].X;
                MBR.Ymax = MBR.Ymin = OutRing[0].Y;
                MBR.Hmax = MBR.Hmin = OutRing[0].Elevation;

                for (int i = 1; i < OutRing.Count; i++)
                {
                    MBR.Xmin = Math.Min(MBR.Xmin, OutRing[i].X);
                    MBR.Xmax = Math.Max(MBR.Xmax, OutRing[i].X);
                    MBR.Ymin = Math.Min(MBR.Ymin, OutRing[i].Y);
                    MBR.Ymax = Math.Max(MBR.Ymax, OutRing[i].Y);
                    MBR.Hmin = Math.Min(MBR.Hmin, OutRing[i].Elevation);
                    MBR.Hmax = Math.Max(MBR.Hmax, OutRing[i].Elevation);
                }

                return MBR;
            }
            catch
            {
                return new EdgeBox();
            }
        }

        public XIsland ()
        {
            InRings = new List<XPart>();
            OutRing = new List<XCoord>();
        }

        /// <summary>
        /// OutRing becomes a new list that holds the same XCoord objects, so panning either island
        /// moves the shared points; InRings is the very same list object as the source's.
        /// </summary>
        public XIsland (XIsland newIsland)
        {
            InRings = newIsland.InRings;
            IsBound = newIsland.IsBound;
            MBR = newIsland.MBR;
            ORShape = newIsland.ORShape;
            OutRing = new List<XCoord>();
            OutRing.AddRange(newIsland.OutRing);
        }

        /// <summary>
        /// XPart.Pan moves only the points, so the inner rings' own boxes keep their old values;
        /// only the island box is shifted here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Pan (double xPan, double yPan)
        {
            for (int i = 0; i < OutRing.Count; i++)
            {
                OutRing[i].X += xPan;
                OutRing[i].Y += yPan;
            }

            for (int j = 0; j < InRings.Count; j++)
                InRings[j].Pan(xPan, yPan);
            MBR.Pan(xPan, yPan);
        }
    }

    public struct XGPSInfo
    {
        public float HDOP;
        public byte SolType;
        public byte RecordType;
        public float AntannaHeight;
        public int GPSData;
        public int GPSTime;

        public XGPSInfo (XGPSInfo tmpGpsInfo)
        {
            HDOP = tmpGpsInfo.HDOP;
            SolType = tmpGpsInfo.SolType;
            RecordType = tmpGpsInfo.RecordType;
            AntannaHeight = tmpGpsInfo.AntannaHeight;
            GPSData = tmpGpsInfo.GPSData;
            GPSTime = tmpGpsInfo.GPSTime;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public XGPSInfo (float hdop, byte solType, byte recordType, float antanHeight, int gpsData, int gpsTime)
        {
            HDOP = hdop;
            SolType = solType;
            RecordType = recordType;
            AntannaHeight = antanHeight;
            GPSData = gpsData;
            GPSTime = gpsTime;
        }
    }

    public class XArea
    {
        public List<XIsland> Islands;
        public int EntityID;
        public int PID;
        public EdgeBox MBR;

        /// <summary>
        /// With no islands this returns an empty box and leaves the field untouched; any exception,
        /// such as a null Islands list, also yields an empty box.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public EdgeBox GetMBR()
        {
            try
            {
                if (Islands.Count == 0)
                    return new EdgeBox();

                // Island boxes are computed first because the merge below reads each island's MBR
                // field directly instead of calling GetMBR.
                for (int i = 0; i < Islands.Count; ++i)
                    if (Islands[i].MBR.IsEmpty())
                        Islands[i].GetMBR();

                MBR = new EdgeBox();
                // Starts from the first island's box; the loop widens only X and Y, so the height
                // range comes from the first island alone.
                MBR = Islands[0].MBR;

                for (int i = 1; i < Islands.Count; i++)
                {
                    MBR.Xmin = Math.Min(MBR.Xmin, Islands[i].MBR.Xmin);
                    MBR.Xmax = Math.Max(MBR.Xmax, Islands[i].MBR.Xmax);
                    MBR.Ymin = Math.Min(MBR.Ymin, Islands[i].MBR.Ymin);
                    MBR.Ymax = Math.Max(MBR.Ymax, Islands[i].MBR.Ymax);
                }

                return MBR;
            }
            catch
            {
                return new EdgeBox();
            }
        }

        /// <summary>
        /// Counts outer-ring points plus every inner ring's points; an island with 5 outer points
        /// and two inner rings of 4 gives 13. A null Islands list gives 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int GetPoints()
        {
            int pts = 0;
            if (Islands != null)
            {
                foreach (XIsland island in Islands)
                {
                    pts += island.OutRing.Count;
                    foreach (XPart inRing in island.InRings)
                        pts += inRing.Points.Count;
                }
            }

            return pts;
        }

        public XArea ()
        {
            Islands = new List<XIsland>();
        }

        /// <summary>
        /// Each island passes through the XIsland copy constructor, so the new area gets new island
        /// objects and outer-ring lists, while the points and inner-ring lists are still those of
        /// the source.
        /// </summary>
        public XArea (XArea newArea)
        {
            EntityID = newArea.EntityID;
            Islands = new List<XIsland>();
            foreach (XIsland island in newArea.Islands)
                Islands.Add(new XIsland(island));
            MBR = newArea.MBR;
            PID = newArea.PID;
        }

        /// <summary>
        /// Builds a single island whose outer ring traces the box and is closed by repeating the
        /// first corner; for a box 0..2 by 0..1 the ring is (0,0), (0,1), (2,1), (2,0), (0,0). Both
        /// the area and the island take mbr as their box.
        /// </summary>
        public XArea (int id, EdgeBox mbr, int width)
        {
            EntityID = id;
            MBR = mbr;
            Islands = new List<XIsland>(1);
            XIsland island = new XIsland();
            island.MBR = mbr;
            island.OutRing.Add(new XCoord(MBR.Xmin, MBR.Ymin));
            island.OutRing.Add(new XCoord(MBR.Xmin, MBR.Ymax));
            island.OutRing.Add(new XCoord(MBR.Xmax, MBR.Ymax));
            island.OutRing.Add(new XCoord(MBR.Xmax, MBR.Ymin));
            island.OutRing.Add(new XCoord(MBR.Xmin, MBR.Ymin));

            Islands.Add(island);
        }

        /// <summary>
        /// Each island shifts its own points and box before the area box is shifted.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Pan (double xPan, double yPan)
        {
            for (int i = 0; i < Islands.Count; ++i)
                Islands[i].Pan(xPan, yPan);

            MBR.Pan(xPan, yPan);
        }
    }

    public struct PointD
    {
        public double X;
        public double Y;

        public PointD (double x, double y)
        {
            X = x;
            Y = y;
        }
    }
}
