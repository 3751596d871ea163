/*
 * Created, updated and failed counts plus total for an import; exception text and stack default to
 * empty strings, not null.
 */
namespace Pelbefen.Domain.Entities.DataFileImport;

public class DataFileImportResult
{
    public int TotalRecords { get; set; }
    public int NumberOfRecordsCreated { get; set; }
    public int NumberOfRecordsUpdated { get; set; }
    public int NumberOfRecordsFailed { get; set; }
    public string ExceptionString { get; set; } = "";
    public string ExceptionStack { get; set; } = "";
}
