using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Reports.ReportData.Queries;

/// <summary>
/// Mean time to failure of assets.
/// </summary>
public class GetReportMTTFDataQuery : BaseListQuery
{
}
