/*
 * Holds one row of a per-issue service report. It carries the issue id and number, the location id
 * and address, the current and new service and device serial values, and the inventory number.
 * Created and closed dates are held as strings, while DurationTimeDays is a whole number of days.
 */
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common;
using System;

namespace Pelbefen.Web.DTO.Reports.ReportData;

public class DORLARIAServiceReportDataDto : BaseDto
{
    public DORLARIAServiceReportDataDto()
    {

    }
    public Guid IssueId { get; set; }
    public string? IssueNumber { get; set; }
    public string? LocationId { get; set; }
    public string? LocationAddress { get; set; }
    public string? Service { get; set; }
    public string? DeviceSerialNo { get; set; }
    public string? InventoryNo { get; set; }
    public string? ServiceNew { get; set; }
    public string? DeviceSerialNoNew { get; set; }
    public string? CreatedDate { get; set;}
    public string? ClosedDate { get; set;}
    public int DurationTimeDays { get; set; }
}
