/*
 * Holds two plain classes: boolean options for an import and counters that sum up its outcome.
 */
using Pelbefen.Web.DTO.CMDB.DataSource;
using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.Core.DataFileImport;

public class DataFileImportOptionsDto
{
    public bool ITMAutomaticCreationOrUpdatingWorkstations { get; set; }
    public bool AutoGeneratingInventoryNumbers { get; set; }
}

public class DataFileImportResultDto
{
    /// <summary>
    /// Counters start at zero and ExceptionString starts null, so a fresh result reads as nothing
    /// processed and no error.
    /// </summary>
    public int TotalRecords { get; set; } = 0;
    public int NumberOfRecordsCreated { get; set; } = 0;
    public int NumberOfRecordsUpdated { get; set; } = 0;
    public int NumberOfRecordsFailed { get; set; } = 0;
    public string? ExceptionString { get; set; } = null;
}
