/*
 * Line geometry: XPart is a run of XCoord points with a cached EdgeBox, and XLine groups parts
 * under an entity id with its own box. XLine.GetMBR fills each part box that is still empty
 * through XPart.GetMBR and then merges X, Y and height ranges. Pan moves points in place; XLine
 * also moves its own box, while XPart leaves its box as it was.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace ZenroLor
{
    public class XPart
    {
        public List<XCoord> Points = new List<XCoord>();
        public EdgeBox MBR = new EdgeBox();
        public GeoShape Shpae;

        /// <summary>
        /// Seeds every range from the first point and widens it by each later one. An empty or null
        /// Points list throws on the first index; the catch returns a fresh box while the field
        /// keeps the new box assigned at the start.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public EdgeBox GetMBR()
        {
            try
            {
                MBR = new EdgeBox();
                MBR.Xmax = MBR.Xmin = Points[0].X;
                MBR.Ymax = MBR.Ymin = Points[0].Y;
                MBR.Hmax = MBR.Hmin = Points[0].Elevation;
                for (int i = 1; i < Points.Count; i++)
                {
                    MBR.Xmin = Math.Min(MBR.Xmin, Points[i].X);
                    MBR.Xmax = Math.Max(MBR.Xmax, Points[i].X);
                    MBR.Ymin = Math.Min(MBR.Ymin, Points[i].Y);
                    MBR.Ymax = Math.Max(MBR.Ymax, Points[i].Y);
                    MBR.Hmin = Math.Min(MBR.Hmin, Points[i].Elevation);
                    MBR.Hmax = Math.Max(MBR.Hmax, Points[i].Elevation);
                }

                return MBR;
            }
            catch
            {
                return new EdgeBox();
            }
        }

        public XPart ()
        {
            Points = new List<XCoord>();
            MBR = new EdgeBox();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Pan (double xPan, double yPan)
        {
            for (int i = 0; i < Points.Count; i++)
            {
                Points[i].X += xPan;
                Points[i].Y += yPan;
            }
        }
    }

    public class XLine
    {
        public List<XPart> Parts;
        public int EntityID;
        public int PID;
        public EdgeBox MBR;

        /// <summary>
        /// An empty Parts list passes the first loop, resets the field to a new box, then throws at
        /// Parts[0], so the catch returns an empty box.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public EdgeBox GetMBR()
        {
            try
            {
                for (int i = 0; i < Parts.Count; ++i)
                    if (Parts[i].MBR.IsEmpty())
                        Parts[i].GetMBR();

                MBR = new EdgeBox();
                MBR = Parts[0].MBR;
                for (int i = 1; i < Parts.Count; i++)
                {
                    MBR.Xmin = Math.Min(MBR.Xmin, Parts[i].MBR.Xmin);
                    MBR.Xmax = Math.Max(MBR.Xmax, Parts[i].MBR.Xmax);
                    MBR.Ymin = Math.Min(MBR.Ymin, Parts[i].MBR.Ymin);
                    MBR.Ymax = Math.Max(MBR.Ymax, Parts[i].MBR.Ymax);
                    MBR.Hmin = Math.Min(MBR.Hmin, Parts[i].MBR.Hmin);
                    MBR.Hmax = Math.Max(MBR.Hmax, Parts[i].MBR.Hmax);
                }

                return MBR;
            }
            catch
            {
                return new EdgeBox();
            }
        }

        /// <summary>
        /// Sums the point counts of all parts; a null Parts list gives zero.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int GetPoints()
        {
            int pts = 0;
            if (Parts != null)
            {
                foreach (XPart xPart in Parts)
                    pts += xPart.Points.Count;
            }

            return pts;
        }

        public XLine ()
        {
            Parts = new List<XPart>();
        }

        /// <summary>
        /// Parts is the same list object as the source's, so changes to one line's parts, Pan
        /// included, show in the other.
        /// </summary>
        public XLine (XLine newLine)
        {
            EntityID = newLine.EntityID;
            MBR = newLine.MBR;
            Parts = newLine.Parts;
            PID = newLine.PID;
        }

        /// <summary>
        /// Builds a single two-point part from the box, with the box shared by the line and its
        /// part; which two corners are used depends on the width-to-height ratio.
        /// </summary>
        public XLine (int id, EdgeBox mbr, bool isSmall)
        {
            EntityID = id;
            MBR = mbr;
            XPart part = new XPart();
            part.MBR = mbr;
            // Width 10 and height 2 give 5, so the left edge (Xmin,Ymin) to (Xmin,Ymax) is used;
            // 10 by 40 gives 0.25, so the top edge from Xmax to Xmin is used; 6 by 4 gives 1.5, so
            // the diagonal from (Xmax,Ymin) to (Xmin,Ymax) is used.
            double wh = MBR.Width / MBR.Height;
            if (wh >= 2.0)
            {
                part.Points.Add(new XCoord(MBR.Xmin, MBR.Ymin));
                part.Points.Add(new XCoord(MBR.Xmin, MBR.Ymax));
            }
            else if (wh < 0.5)
            {
                part.Points.Add(new XCoord(MBR.Xmax, MBR.Ymax));
                part.Points.Add(new XCoord(MBR.Xmin, MBR.Ymax));
            }
            else
            {
                part.Points.Add(new XCoord(MBR.Xmax, MBR.Ymin));
                part.Points.Add(new XCoord(MBR.Xmin, MBR.Ymax));
            }

            Parts = new List<XPart>(1);
            Parts.Add(part);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Pan (double xPan, double yPan)
        {
            for (int i = 0; i < Parts.Count; i++)
                Parts[i].Pan(xPan, yPan);

            MBR.Pan(xPan, yPan);
        }
    }
}
