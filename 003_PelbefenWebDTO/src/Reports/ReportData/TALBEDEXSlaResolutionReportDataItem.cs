/*
 * Member names match the object-typed row one for one. Every time and percentage value is a
 * nullable double, so a missing measure can stay null rather than zero. Dates and group work time
 * remain strings, exactly as in the other row.
 */
using Pelbefen.Shared;
using System;

namespace Pelbefen.Web.DTO.Reports.ReportData;

/// <summary>
/// Numeric counterpart of TALBEDEXSlaResolutionReportDataDto, with doubles in place of objects.
/// </summary>
public class TALBEDEXSlaResolutionReportDataItem
{
    public Guid IssueId { get; set; }
    public string? IssueNumber { get; set; }
    public string? CreatedDate { get; set; }
    public string? ClosedDate { get; set; }
    public double? ResponseElapsedTime { get; set; }
    public double? ResolutionElapsedTime { get; set; }
    public double? ResponseDuration { get; set; }
    public double? ResolutionDuration { get; set; }
    public double? ResolutionElapsedTimePercentage { get; set; }
    public double? ResponseElapsedTimePercentage { get; set; }
    public double? IssueApprovalTime { get; set; }
    public string? WorkTimeOfGroups { get; set; }
}
