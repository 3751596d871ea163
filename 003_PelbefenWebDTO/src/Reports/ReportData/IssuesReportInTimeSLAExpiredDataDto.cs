/*
 * Holds one group row with new, closed and SLA-expired counts. Because of the required modifiers,
 * object initializers must set every member except SubAggregateFieldData.
 */
using Pelbefen.Shared;

namespace Pelbefen.Web.DTO.Reports.ReportData;

public class IssuesReportInTimeSLAExpiredDataDto
{
   
    public required string AggregateFieldData { get; set; }
    
    public string? SubAggregateFieldData { get; set; }

    public required int NumberOfNew { get; set; }

    public required int NumberOfClosed { get; set; }

    public required int NumberOfExpiredInResponse { get; set; }

    public required int NumberOfExpiredInResolution { get; set; }
}
