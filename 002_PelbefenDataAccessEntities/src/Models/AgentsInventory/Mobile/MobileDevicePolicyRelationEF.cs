using Pelbefen.DataAccess.Entities.Models.AgentsInventory;

namespace Pelbefen.DataAccess.Entities.Models.AgentsInventory.Mobile;

/// <summary>
/// Assigns a mobile device policy to a mobile agent.
/// </summary>
public class MobileDevicePolicyRelationEF : HorizonEntityBase
{
    public Guid AgentId { get; set; }
    public AgentEF Agent { get; set; }

    public Guid MobileDevicePolicyId { get; set; }
    public MobileDevicePolicyEF MobileDevicePolicy { get; set; }
}
