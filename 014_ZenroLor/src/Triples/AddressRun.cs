namespace Triples
{
    internal struct AddressRun
    {
        public int Offset;
        public int FirstId;
        public int LastId;

        /// <summary>
        /// Stores the run's file offset and its first and last entity ids as given, with no checks.
        /// </summary>
        public AddressRun (int offset, int firstId, int lastId)
        {
            Offset = offset;
            FirstId = firstId;
            LastId = lastId;
        }
    }
}
