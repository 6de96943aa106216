/*
 * Two plain data holders: a province with its list of places, and a place that pairs a name with a
 * ZenroLor.XCoord. Each field starts as an empty string, an empty list or a new XCoord.
 */
using System.Collections.Generic;

namespace RalvaTra
{
    /// <summary>
    /// 一个省和它的城市（GEForm 的地名树）
    /// </summary>
    internal class MyChinaCity
    {
        public string ProvinceName = "";
        public List<MyPlaceCoord> liCities = new List<MyPlaceCoord>();
    }

    /// <summary>
    /// 地名和它的坐标
    /// </summary>
    internal class MyPlaceCoord
    {
        public string PlaceName = "";
        public ZenroLor.XCoord Coord = new ZenroLor.XCoord();

        public MyPlaceCoord()
        {
        }

        public MyPlaceCoord(string name, ZenroLor.XCoord c)
        {
            PlaceName = name;
            Coord = c;
        }
    }
}
