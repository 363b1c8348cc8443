using System.Data;

namespace Nova.Lct.Framework.Common
{
    /// <summary>
    /// Data helpers shared by the program.
    /// </summary>
    public static class CommonHelper
    {
        /// <summary>
        /// Reads all rows of the reader into the first table of a new DataSet.
        /// </summary>
        public static DataSet ConvertDataReaderToDataSet(IDataReader reader)
        {
            DataSet dataSet = new DataSet();
            DataTable table = new DataTable();
            table.Load(reader);
            dataSet.Tables.Add(table);
            return dataSet;
        }
    }
}
