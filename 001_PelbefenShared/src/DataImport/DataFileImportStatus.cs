namespace Pelbefen.Shared.DataImport;

/// <summary>
/// State of a data file import; stored as a number in DataFileImport.Status.
/// </summary>
public enum DataFileImportStatus
{
    New = 0,
    InProgress = 1,
    Completed = 2,
    Error = 3,
}
