namespace Triples
{
    internal struct AddressRun
    {
        public int Row;
        public int Column;
        public int Value;

        /// <summary>
        /// Stores row, column and value as given, with no checks.
        /// </summary>
        public AddressRun (int row, int column, int value)
        {
            Row = row;
            Column = column;
            Value = value;
        }
    }
}
