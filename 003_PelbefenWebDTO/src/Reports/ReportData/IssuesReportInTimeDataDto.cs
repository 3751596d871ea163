/*
 * Holds one row of a new-versus-closed report over time. It carries group and sub-group labels,
 * their ids, and the numbers of new and closed issues. The ids are excluded from Excel export, and
 * display names label the columns that remain.
 */
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.Reports.ReportData;

public class IssuesReportInTimeDataDto : BaseDto
{
    public IssuesReportInTimeDataDto()
    {

    }

    /// <summary>
    /// Fills every property in one call. Each id follows its label in the argument order, and the
    /// last two arguments are the new and closed counts.
    /// </summary>
    public IssuesReportInTimeDataDto(string aggregateData, string aggregateDataId, string subAggregateData,
        string subAggregateDataId, int newed, int closed)
    {
        AggregateFieldData = aggregateData;
        AggregateFieldDataId = aggregateDataId;
        SubAggregateFieldData = subAggregateData;
        SubAggregateFieldDataId = subAggregateDataId;

        NumberOfNew = newed;
        NumberOfClosed = closed;
    }
    [Display(Name = "Group")]
    public string? AggregateFieldData { get; set; }

    [ExcelIgnore]
    public string? AggregateFieldDataId { get; set; }

    [Display(Name = "SubGroup")]
    public string? SubAggregateFieldData { get; set; }

    [ExcelIgnore]
    public string? SubAggregateFieldDataId { get; set; }

    [Display(Name = "Number of new")]
    public int NumberOfNew { get; set; }

    [Display(Name = "Number of closed")]
    public int NumberOfClosed { get; set; }
}
