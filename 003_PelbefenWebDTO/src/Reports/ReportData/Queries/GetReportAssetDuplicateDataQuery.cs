using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Reports.ReportData.Queries;

/// <summary>
/// Assets that share the value of the DuplicateBy field.
/// </summary>
public class GetReportAssetDuplicateDataQuery : BaseListQuery
{
    public string DuplicateBy { get; set; }
    public int? Aggregate { get; set; }
    public int? SubAggregate { get; set; }
}
