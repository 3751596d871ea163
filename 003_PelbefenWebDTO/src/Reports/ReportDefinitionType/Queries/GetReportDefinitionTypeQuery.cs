/*
 * Fetches one report definition type, using BaseQuery's inputs only.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Reports.ReportDefinitionType.Queries;

public class GetReportDefinitionTypeQuery : BaseQuery
{
}
