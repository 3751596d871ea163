/*
 * Holds one issue's row in the SLA resolution report. It carries the issue id and number, dates as
 * strings, response and resolution elapsed times and durations, their elapsed percentages,
 * approval time, and the group work time text. Time values are typed object, so each can hold a
 * value of any type, while the percentages are nullable doubles.
 */
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common;
using System;

namespace Pelbefen.Web.DTO.Reports.ReportData;

public class TALBEDEXSlaResolutionReportDataDto : BaseDto
{
    public TALBEDEXSlaResolutionReportDataDto()
    {

    }
    public Guid IssueId { get; set; }
    public string? IssueNumber { get; set; }
    public string? CreatedDate { get; set; }
    public string? ClosedDate { get; set; }
    public object? ResponseElapsedTime { get; set; }
    public object? ResolutionElapsedTime { get; set; }
    public object? ResponseDuration { get; set; }
    public object? ResolutionDuration { get; set; }
    public double? ResolutionElapsedTimePercentage { get; set; }
    public double? ResponseElapsedTimePercentage { get; set; }
    public object? IssueApprovalTime { get; set; }
    public string? WorkTimeOfGroups { get; set; }
}
