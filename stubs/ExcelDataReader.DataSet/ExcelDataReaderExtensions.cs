// Stand-in for ExcelDataReader.DataSet (not served): AsDataSet, a table per sheet, every row as data.
using System.Data;

namespace ExcelDataReader
{
    public static partial class ExcelDataReaderExtensions
    {
        /// <summary>Columns are named Column0, Column1, ...; the first row is data like the rest.</summary>
        public static DataSet AsDataSet(this IExcelDataReader reader)
        {
            var result = new DataSet();
            do
            {
                var table = new DataTable(reader.Name);
                for (int i = 0; i < reader.FieldCount; i++)
                    table.Columns.Add("Column" + i, typeof(object));
                while (reader.Read())
                {
                    var row = table.NewRow();
                    for (int i = 0; i < reader.FieldCount; i++)
                        row[i] = reader.GetValue(i) ?? System.DBNull.Value;
                    table.Rows.Add(row);
                }
                result.Tables.Add(table);
            } while (reader.NextResult());
            return result;
        }
    }
}
