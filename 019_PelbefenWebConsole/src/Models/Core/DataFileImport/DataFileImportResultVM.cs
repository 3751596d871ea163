/*
 * Outcome counts of a data file import, plus a text field for an exception.
 */
namespace Pelbefen.Web.Console.Models.Core.DataFileImport
{
    public class DataFileImportResultVM
    {
        public int TotalRecords { get; set; }
        public int NumberOfRecordsCreated { get; set; }
        public int NumberOfRecordsUpdated { get; set; }
        public int NumberOfRecordsFailed { get; set; }
        public string ExceptionString { get; set; }
    }
}
