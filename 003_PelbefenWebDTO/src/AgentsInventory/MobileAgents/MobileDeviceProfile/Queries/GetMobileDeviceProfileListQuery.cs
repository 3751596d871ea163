/*
 * List query for profiles with an optional agent id; a null AgentId leaves the agent unset.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.AgentsInventory.MobileAgents.MobileDeviceProfile.Queries;

public class GetMobileDeviceProfileListQuery : BaseListQuery
{
    public Guid? AgentId { get; set; }
    public GetMobileDeviceProfileListQuery() : base()
    {
    }
}
