using Pelbefen.Domain.Entities.Common;

namespace Pelbefen.Domain.Entities.AgentsInventory.Mobile;

/// <summary>
/// Assigns a profile to a mobile agent.
/// </summary>
public class MobileDeviceProfileRelation : BaseModel
{
    public Guid AgentId { get; set; }
    public Agent Agent { get; set; }
    public Guid MobileDeviceProfileId { get; set; }
    public MobileDeviceProfile MobileDeviceProfile { get; set; }
}
