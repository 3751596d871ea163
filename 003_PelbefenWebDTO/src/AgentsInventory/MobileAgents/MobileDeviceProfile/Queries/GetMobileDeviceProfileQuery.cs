/*
 * Single-profile query that adds no members; its constructor only chains to BaseQuery's.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.AgentsInventory.MobileAgents.MobileDeviceProfile.Queries;

public class GetMobileDeviceProfileQuery : BaseQuery
{
    public GetMobileDeviceProfileQuery() : base()
    {
    }
}
