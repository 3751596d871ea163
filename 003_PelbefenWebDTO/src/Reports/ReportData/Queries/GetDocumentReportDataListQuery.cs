/*
 * Report data list query for documents, adding nothing to its base.
 */
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Reports.ReportData.Queries;
public class GetDocumentReportDataListQuery : GetReportDataListQuery
{
    public GetDocumentReportDataListQuery()
    {

    }
}
