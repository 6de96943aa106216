using System.Collections.Generic;

namespace IndexData
{
    internal struct LayerSettings
    {
        public byte Depth;
        public List<uint> Offsets;
        public List<int[]> Groups;
        public int Revision;

        /// <summary>
        /// Offsets and Groups are the same list objects as the source's, not copies.
        /// </summary>
        public LayerSettings (LayerSettings other)
        {
            Depth = other.Depth;
            Offsets = other.Offsets;
            Groups = other.Groups;
            Revision = other.Revision;
        }
    }
}
