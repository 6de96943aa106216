using ZenroLor;

namespace EdgeRecords
{
    /// <summary>
    /// Index entry for one stored item: its bounds, its ordinal, the offset and length of its
    /// stored data, and the entry's own position in the index file.
    /// </summary>
    internal class IndexRecord
    {
        public EdgeBox Bounds = new EdgeBox ();
        public int Ordinal;
        public uint DataOffset;
        public uint DataLength;
        public uint IndexPosition;

        public IndexRecord ()
        {
        }

        public IndexRecord (EdgeBox bounds, int ordinal, uint dataOffset, uint dataLength)
        {
            Bounds = bounds;
            Ordinal = ordinal;
            DataOffset = dataOffset;
            DataLength = dataLength;
        }

        /// <summary>
        /// Copies IndexPosition as well, which the four-argument constructor leaves at zero.
        /// </summary>
        public IndexRecord (IndexRecord other)
        {
            DataOffset = other.DataOffset;
            DataLength = other.DataLength;
            Ordinal = other.Ordinal;
            Bounds = other.Bounds;
            IndexPosition = other.IndexPosition;
        }
    }
}
