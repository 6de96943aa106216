/*
 * Declares an interface that exposes a settable PropertyList, plus two value structs: one grouping
 * Helmert-style terms (translations, scale, rotations, rates, an epoch) and one grouping a planar
 * point's station, offset, coordinates and error figures.
 */
using System.Windows.Forms;

namespace Survey.CoordLib
{
    public interface ICustomClass
    {
        /// <summary>
        /// Implementers must support both reading and replacing the whole list, since the setter is
        /// part of the contract.
        /// </summary>
        PropertyList PublicProperties { get; set; }
    }
}

#region Survey.CoordLib Structures
namespace Survey.CoordLib
{
    public struct HelmertParameters
    {
        string name;
        double epoch;

        double x;
        double y;
        double z;
        double translateX;
        double translateY;
        double translateZ;
        double scale;
        double rotateX;
        double rotateY;
        double rotateZ;
        double rateX;
        double rateY;
        double rateZ;
        int mode;
    }

    public struct PlanarPoint
    {
        double station;
        double offset;

        double x;
        double y;
        double z;
        double standardError;
        double meanError;
        double leastSignificant;
    }
}
#endregion
