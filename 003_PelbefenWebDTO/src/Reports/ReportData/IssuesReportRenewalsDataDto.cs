/*
 * Holds one row counting renewals for a group and an optional sub-group, with the grouping object
 * id carried beside the group label.
 */
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.Reports.ReportData;

public class IssuesReportRenewalsDataDto : BaseDto
{
    public IssuesReportRenewalsDataDto()
    {

    }
    public string? Group { get; set; }

    public string? GroupingObjectId { get; set; }

    public string? SubGroup { get; set; }

    public int NumberOfRenewals { get; set; }
}
