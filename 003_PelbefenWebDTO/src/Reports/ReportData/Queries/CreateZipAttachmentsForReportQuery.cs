/*
 * Requests a zip of report attachments, adding nothing to BaseQuery beyond its own type.
 */
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Reports.ReportData.Queries;

public class CreateZipAttachmentsForReportQuery : BaseQuery
{
    public CreateZipAttachmentsForReportQuery()
    {

    }

}
