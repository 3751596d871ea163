// Stands in for ExcelDataReader.DataSet's ExcelDataTableConfiguration.
namespace ExcelDataReader;

/// <summary>
/// How one sheet becomes a table: with UseHeaderRow the first row names the columns, otherwise
/// columns are named Column0, Column1, ... and the first row is data.
/// </summary>
public class ExcelDataTableConfiguration
{
    public bool UseHeaderRow { get; set; }
}
