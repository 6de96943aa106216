using System.Collections.Generic;

namespace IndexData
{
    internal struct LayerSettings
    {
        public byte Depth;
        public List<uint> Offsets;
        public List<int[]> CellEntityIds;
        public int DataLength;

        /// <summary>
        /// Offsets and CellEntityIds are the same list objects as the source's, not copies.
        /// </summary>
        public LayerSettings (LayerSettings other)
        {
            Depth = other.Depth;
            Offsets = other.Offsets;
            CellEntityIds = other.CellEntityIds;
            DataLength = other.DataLength;
        }
    }
}
