/*
 * Writes a small device XML file to the temp folder, loads it through XmlRead, and checks that
 * records are handed out one at a time in file order. It then checks the direction and state
 * string conversions.
 */
using System.IO;
using QUADATIA.XmlIO;
using Xunit;

namespace Tests
{
    public class XmlIOTests
    {
        [Fact]
        public void ReadsDevicesByGroupSkippingCoordinatesAndEmptyGroups()
        {
            string path = Path.Combine(Path.GetTempPath(), "lordalio_read.xml");
            // There are three Device groups, and the middle one has no Record, so only the other
            // two groups should yield entities.
            File.WriteAllText(path,
                "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<Devices>\n" +
                "<Device DevType=\"12\"><Record><ID>1001</ID><NAME>杆塔1</NAME><CoordX>538120.125</CoordX><CoordY>3380450.5</CoordY><Direction>2</Direction><State>1</State><WirePoleNO>7</WirePoleNO></Record>" +
                "<Record><ID>1002</ID><NAME>杆塔2</NAME><CoordX>538130</CoordX><CoordY>3380460</CoordY><Direction>4</Direction><State>3</State><WirePoleNO>8</WirePoleNO></Record></Device>\n" +
                "<Device DevType=\"5\"></Device>\n" +
                "<Device DevType=\"7\"><Record><ID>2001</ID><NAME>开关1</NAME><CoordX>538200</CoordX><CoordY>3380500</CoordY><Direction>0</Direction><State>2</State><WirePoleNO>9</WirePoleNO></Record></Device>\n" +
                "</Devices>");
            var read = new XmlRead();
            read.ReadLORDALIOXml(path);

            // AllEntities counts records across all groups, so the empty DevType 5 group adds
            // nothing: 2 + 0 + 1 = 3.
            Assert.Equal(3, read.AllEntities);
            // Each entity holds ID, the group's DevType, NAME, Direction, State and WirePoleNO;
            // CoordX and CoordY are left out of the array.
            Assert.Equal("1001|12|杆塔1|2|1|7", string.Join("|", read.GetNextEntity()));
            Assert.Equal("1002|12|杆塔2|4|3|8", string.Join("|", read.GetNextEntity()));
            Assert.Equal("2001|7|开关1|0|2|9", string.Join("|", read.GetNextEntity()));
            // After the last record the reader returns null and does not start again from the
            // first record.
            Assert.Null(read.GetNextEntity());
            Assert.Equal(LORDALIO_Direction.East, read.StringToDirection(XmlRead.DirectionToString(LORDALIO_Direction.East)));
            Assert.Equal(LORDALIO_State.Fixing, read.StringToState("9"));
        }
    }
}
