// Stands in for ExcelDataReader.DataSet's ExcelDataSetConfiguration.
namespace ExcelDataReader;

/// <summary>
/// How AsDataSet builds the data set; ConfigureDataTable gives the settings of each sheet's table.
/// </summary>
public class ExcelDataSetConfiguration
{
    public Func<IExcelDataReader, ExcelDataTableConfiguration>? ConfigureDataTable { get; set; }
}
