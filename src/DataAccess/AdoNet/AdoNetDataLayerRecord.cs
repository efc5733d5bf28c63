namespace SBO.DataAccess.AdoNet
{
    /// <summary>
    /// The first row of an ADO.NET result; without a row every value reads as its default.
    /// </summary>
    internal class AdoNetDataLayerRecord : AdoNetDataLayerReaderRow, IDataLayerRecord
    {
        public AdoNetDataLayerRecord(AdoNetDataLayerReader reader)
            : base(reader, reader.FirstRow)
        {
        }

        public bool HasRow => Values != null;

        public int ColumnCount => Reader.ColumnCount;

        public void Close()
        {
            Reader.Close();
        }

        public void Dispose()
        {
            Close();
        }
    }
}
