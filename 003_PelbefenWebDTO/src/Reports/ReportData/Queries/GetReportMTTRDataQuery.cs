using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Reports.ReportData.Queries;

/// <summary>
/// Mean time to repair of assets.
/// </summary>
public class GetReportMTTRDataQuery : BaseListQuery
{
}
