using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Reports.ReportData.Queries;

/// <summary>
/// Mean time between failures of assets.
/// </summary>
public class GetReportMTBFDataQuery : BaseListQuery
{
}
