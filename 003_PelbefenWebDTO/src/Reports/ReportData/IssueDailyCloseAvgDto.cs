/*
 * Holds one group's row for a daily close report: the group label, a grouping id hidden from Excel
 * export, the closed count, and a decimal Data value.
 */
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.Reports.ReportData;

public class IssueDailyCloseAvgDto : BaseDto
{
    public IssueDailyCloseAvgDto()
    {

    }

    public string? Group { get; set; }

    [ExcelIgnore]
    public string? GroupingObjectId { get; set; }
    public int Closed { get; set; }
    public decimal Data { get; set; }
}
