/*
 * Asks for a single dashboard, adding nothing to the base query.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.CMDB.Dashboards.Queries
{
    public class GetDashboardQuery : BaseQuery
    {
    }
}
