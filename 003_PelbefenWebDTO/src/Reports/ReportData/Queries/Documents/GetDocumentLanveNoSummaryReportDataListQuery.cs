/*
 * Empty BaseReportDataListQuery subclass; all its parameters come from that base.
 */
using Pelbefen.Web.DTO.Reports.ReportData.Queries.Core;

namespace Pelbefen.Web.DTO.Reports.ReportData.Queries.Documents;

public class GetDocumentLanveNoSummaryReportDataListQuery : BaseReportDataListQuery
{
}
