/*
 * Query for the CR category summary report. It inherits every filter from BaseReportDataListQuery
 * and adds none.
 */
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Reports.ReportData.Queries.Core;


namespace Pelbefen.Web.DTO.Reports.ReportData.Queries;

public class GetBrivolixIssueCRCategorySummaryReportDataListQuery : BaseReportDataListQuery
{
    public GetBrivolixIssueCRCategorySummaryReportDataListQuery()
    {

    }
}
