/*
 * Fetches one report definition, using only the inputs BaseQuery provides.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Reports.ReportDefinition.Queries;

public class GetReportDefinitionQuery : BaseQuery
{
}
