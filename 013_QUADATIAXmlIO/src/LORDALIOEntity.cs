/*
 * Defines a device record whose direction and state are byte enums; their numeric values match the
 * digit strings that XmlRead converts them to and from.
 */
namespace QUADATIA.XmlIO
{
    public enum LORDALIO_Direction:byte
    {
        None=0,
        South=1,
        North=2,
        West=3,
        East=4
    }
    public enum LORDALIO_State : byte
    {
        New=1,
        Broken=2,
        Fixing=3
    }
    public class LORDALIOEntity
    {
        public int DeviceType;
        public int ID;
        public string Name;
        public double CoordX;
        public double CoordY;
        public LORDALIO_Direction Direction;
        public LORDALIO_State State;
        public int WirePoleNO;
    }
}
