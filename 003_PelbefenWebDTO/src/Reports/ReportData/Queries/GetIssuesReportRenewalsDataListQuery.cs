/*
 * Requests the renewals list, grouped by a required integer Aggregate code.
 */
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Queries;


namespace Pelbefen.Web.DTO.Reports.ReportData.Queries;

public class GetIssuesReportRenewalsDataListQuery : BaseListQuery
{
    public GetIssuesReportRenewalsDataListQuery()
    {

    }

    public int Aggregate { get; set; }
   
}
