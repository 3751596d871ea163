/*
 * Requests the hardware return report, adding nothing to the base list query.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.CMDB.Reports.Queries
{
    public class GetHardwareReturnsReportQuery : BaseListQuery
    {
    }
}
