/*
 * Filters the report definition list by owner identity, module, business object and chart type.
 * Each filter is nullable, so any of them may be left unset.
 */
using System;
using System.Runtime.InteropServices;
using Pelbefen.Web.DTO.Common.Queries;
using Pelbefen.Shared;


namespace Pelbefen.Web.DTO.Reports.ReportDefinition.Queries;

public class GetReportDefinitionListQuery : BaseListQuery
{
    public Guid? UserIdentityId { get; set; }
    public ChartReportModule? Module { get; set; }
    public int? BusinessObject { get; set; }
    public ChartType? ChartType { get; set; }
}
