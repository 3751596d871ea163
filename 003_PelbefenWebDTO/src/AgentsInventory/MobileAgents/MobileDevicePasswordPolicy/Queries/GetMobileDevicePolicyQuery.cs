/*
 * Single-policy query that adds no members; its constructor only chains to BaseQuery's.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.AgentsInventory.MobileAgents.MobileDevicePasswordPolicy.Queries;

public class GetMobileDevicePolicyQuery : BaseQuery
{
    public GetMobileDevicePolicyQuery() : base()
    {
    }
}
