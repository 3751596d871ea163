/*
 * Asks for a single permission, adding nothing to the base query.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.CMDB.Permission.Queries
{
    public class GetPermissionQuery : BaseQuery
    {
        public GetPermissionQuery()
        {
        }
    }
}
