/*
 * Holds one counted row for a report, keyed by a group label and a sub-group label, with the
 * integer count for that pair.
 */
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.Reports.ReportData;

public class AssetReportDuplicateDto : BaseDto
{
    public AssetReportDuplicateDto()
    {

    }
    public string? AggregateFieldData { get; set; }
    public string? SubAggregateFieldData { get; set; }

    public int Count { get; set; }
}
