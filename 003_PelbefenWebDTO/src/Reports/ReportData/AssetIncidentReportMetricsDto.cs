/*
 * Carries one aggregated figure for a report, pairing an optional group label with a numeric
 * value.
 */
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.Reports.ReportData;

public class AssetIncidentReportMetricsDto
{
    public AssetIncidentReportMetricsDto()
    {

    }

    public string? AggregateFieldData { get; set; }
    public double Value { get; set; }
}
