using ZenroLor;

namespace EdgeRecords
{
    /// <summary>
    /// Index entry for one stored item: its bounds, its ordinal and the start and end offsets of
    /// the stored entry.
    /// </summary>
    internal class IndexRecord
    {
        public EdgeBox Bounds = new EdgeBox ();
        public int Ordinal;
        public uint StartOffset2;
        public uint EndOffset;
        public uint Mark;

        public IndexRecord ()
        {
        }

        public IndexRecord (EdgeBox bounds, int ordinal, uint startOffset, uint endOffset)
        {
            Bounds = bounds;
            Ordinal = ordinal;
            StartOffset2 = startOffset;
            EndOffset = endOffset;
        }

        /// <summary>
        /// Copies Mark as well, which the four-argument constructor leaves at zero.
        /// </summary>
        public IndexRecord (IndexRecord other)
        {
            StartOffset2 = other.StartOffset2;
            EndOffset = other.EndOffset;
            Ordinal = other.Ordinal;
            Bounds = other.Bounds;
            Mark = other.Mark;
        }
    }
}
