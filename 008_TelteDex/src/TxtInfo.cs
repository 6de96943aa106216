/*
 * Mutable value type grouping a GPS time, an accuracy and an offset position.
 */
using System.Windows.Forms;
using QUADATIA.Common;
using Magic;

namespace TelteDex
{
    internal struct TxtInfo
    {
        //时间
        public int GPSTime;

        //精度
        public float Accuracy;

        //偏移位置
        public int Address;
    }
}
