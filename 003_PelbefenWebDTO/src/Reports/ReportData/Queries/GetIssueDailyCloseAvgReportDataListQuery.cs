/*
 * Requests daily close averages. Grouping uses a required integer Aggregate and an optional
 * SubAggregate, and the query also carries a schedule definition id.
 */
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Queries;
using System;


namespace Pelbefen.Web.DTO.Reports.ReportData.Queries;

public class GetIssueDailyCloseAvgReportDataListQuery : BaseListQuery
{
    public GetIssueDailyCloseAvgReportDataListQuery()
    {

    }

    public int Aggregate { get; set; }

    public int? SubAggregate { get; set; }

    public Guid ScheduleDefinitionId { get; set; }
}
