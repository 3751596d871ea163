// Stands in for ExcelDataReader.DataSet's ExcelDataReaderExtensions.AsDataSet.
using System.Data;

namespace ExcelDataReader;

public static class ExcelDataReaderExtensions
{
    /// <summary>
    /// Reads every sheet (result) of the reader into a table of strings-or-values, one table per
    /// sheet named after it, from the reader's current position (normally the first sheet).
    /// </summary>
    public static DataSet AsDataSet(this IExcelDataReader reader, ExcelDataSetConfiguration? configuration = null)
    {
        ArgumentNullException.ThrowIfNull(reader);
        var dataSet = new DataSet();
        reader.Reset();

        do
        {
            ExcelDataTableConfiguration tableConfiguration = configuration?.ConfigureDataTable?.Invoke(reader) ?? new ExcelDataTableConfiguration();
            var table = new DataTable(reader.Name);
            bool first = true;

            while (reader.Read())
            {
                if (first)
                {
                    first = false;
                    for (int i = 0; i < reader.FieldCount; i++)
                    {
                        string name = tableConfiguration.UseHeaderRow ? Convert.ToString(reader.GetValue(i)) : null;
                        if (string.IsNullOrEmpty(name) || table.Columns.Contains(name))
                            name = "Column" + i;
                        // In this stub every column is typed object, whereas ExcelDataReader, with
                        // UseColumnDataType on by default, gives each column the type of its
                        // values.
                        table.Columns.Add(name, typeof(object));
                    }
                    if (tableConfiguration.UseHeaderRow)
                        continue;
                }

                while (table.Columns.Count < reader.FieldCount)
                    table.Columns.Add("Column" + table.Columns.Count, typeof(object));

                DataRow row = table.NewRow();
                for (int i = 0; i < reader.FieldCount; i++)
                    row[i] = reader.GetValue(i) ?? DBNull.Value;
                table.Rows.Add(row);
            }

            dataSet.Tables.Add(table);
        }
        while (reader.NextResult());

        return dataSet;
    }
}
