/*
 * Requests the new-versus-closed report. Both grouping codes are nullable, so either can be left
 * unset.
 */
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Queries;


namespace Pelbefen.Web.DTO.Reports.ReportData.Queries;

public class GetIssuesReportInTimeDataListQuery : BaseListQuery
{
    public GetIssuesReportInTimeDataListQuery()
    {

    }

    public int? Aggregate { get; set; }

    public int? SubAggregate { get; set;}
}
