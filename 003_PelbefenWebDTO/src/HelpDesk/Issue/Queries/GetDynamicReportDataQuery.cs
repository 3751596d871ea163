/*
 * List query carrying a report type Guid and two optional integers, AggregateField and
 * SubAggregateField.
 */
using Pelbefen.Web.DTO.Common.Queries;
using System;

namespace Pelbefen.Web.DTO.HelpDesk.Issue.Queries;

public class GetDynamicReportDataQuery : BaseListQuery
{    
    public Guid ReportType { get; set; }
    public int? AggregateField { get; set; }
    public int? SubAggregateField { get; set; }
}
