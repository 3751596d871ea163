/*
 * Single mobile device task query that adds no members to BaseQuery.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.AgentsInventory.Queries
{
    public class GetMobileDeviceTaskQuery : BaseQuery
    {
        public GetMobileDeviceTaskQuery() : base()
        {
        }
    }
}
