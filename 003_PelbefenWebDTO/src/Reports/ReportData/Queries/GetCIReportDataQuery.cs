/*
 * Report data list query for CI reports, adding nothing to its base.
 */
using Pelbefen.Shared;

namespace Pelbefen.Web.DTO.Reports.ReportData.Queries;
public class GetCIReportDataQuery : GetReportDataListQuery
{
    public GetCIReportDataQuery()
    {

    }
}
