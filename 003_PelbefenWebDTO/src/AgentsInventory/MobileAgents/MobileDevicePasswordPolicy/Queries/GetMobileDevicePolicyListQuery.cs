/*
 * List query for policies with an optional agent id; a null AgentId leaves the agent unset.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.AgentsInventory.MobileAgents.MobileDevicePasswordPolicy.Queries;

public class GetMobileDevicePolicyListQuery : BaseListQuery
{
    public Guid? AgentId { get; set; }
    public GetMobileDevicePolicyListQuery() : base()
    {
    }
}
