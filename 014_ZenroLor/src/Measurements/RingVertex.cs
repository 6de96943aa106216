/*
 * Holds one vertex with easting, northing, height and a quality byte; the four-argument
 * constructor stores them as given, with no checks.
 */
namespace Measurements
{
    internal class RingVertex
    {
        public byte Quality;
        public double Easting;
        public double Northing;
        public float Height;

        public RingVertex ()
        {
        }

        public RingVertex (double easting, double northing, float height, byte quality)
        {
            Quality = quality;
            Easting = easting;
            Northing = northing;
            Height = height;
        }
    }
}
