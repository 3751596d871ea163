/*
 * Looks up a report definition type by a system code, which object initializers must set.
 */
using System;
using Pelbefen.Web.DTO.Common.Queries;



namespace Pelbefen.Web.DTO.Reports.ReportDefinitionType.Queries;

public class GetReportDefinitionTypeBySystemCodeQuery : BaseQuery
{
    public required Guid SystemCode { get;set; }
}
