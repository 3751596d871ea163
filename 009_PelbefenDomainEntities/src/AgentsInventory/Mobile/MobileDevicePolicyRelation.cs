using Pelbefen.Domain.Entities.Common;

namespace Pelbefen.Domain.Entities.AgentsInventory.Mobile;

/// <summary>
/// Assigns a policy to a mobile agent.
/// </summary>
public class MobileDevicePolicyRelation : BaseModel
{
    public Guid AgentId { get; set; }
    public Agent Agent { get; set; }
    public Guid MobileDevicePolicyId { get; set; }
    public MobileDevicePolicy MobileDevicePolicy { get; set; }
}
