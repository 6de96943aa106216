/*
 * Pairs a named control point's map coordinate with its image coordinate, and adds an availability
 * flag that starts as true.
 */
using ZenroLor;

namespace RalvaTra
{
    internal class MyControlPoint
    {
        public string PointName = "";
        public bool Avialable = true;

        public PointD MapCoord = new PointD();
        public PointD ImageCoord = new PointD();

        public MyControlPoint()
        {
        }
        /// <summary>
        /// Takes every field from the given point; passing null throws a NullReferenceException.
        /// </summary>
        public MyControlPoint(MyControlPoint newCtrlPoint)
        {
            PointName = newCtrlPoint.PointName;
            Avialable = newCtrlPoint.Avialable;
            MapCoord = newCtrlPoint.MapCoord;
            ImageCoord = newCtrlPoint.ImageCoord;
        }


    }
}
