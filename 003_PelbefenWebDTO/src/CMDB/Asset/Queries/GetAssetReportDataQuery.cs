using Pelbefen.Web.DTO.Reports.ReportData.Queries;

namespace Pelbefen.Web.DTO.CMDB.Asset.Queries
{
	/// <summary>
	/// Get asset helper for report data query
	/// </summary>
	public class GetAssetReportDataQuery : GetReportDataListQuery
	{ 
	}
}
