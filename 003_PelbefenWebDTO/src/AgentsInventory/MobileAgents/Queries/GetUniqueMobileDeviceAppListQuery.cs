/*
 * List query for unique mobile device apps that adds nothing to BaseListQuery beyond its
 * constructor.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.AgentsInventory.MobileAgents.Queries
{
    public class GetUniqueMobileDeviceAppListQuery : BaseListQuery
    {
        public GetUniqueMobileDeviceAppListQuery() : base()
        {
        }
    }
}
