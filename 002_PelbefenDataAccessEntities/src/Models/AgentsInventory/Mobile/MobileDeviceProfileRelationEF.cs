using Pelbefen.DataAccess.Entities.Models.AgentsInventory;

namespace Pelbefen.DataAccess.Entities.Models.AgentsInventory.Mobile;

/// <summary>
/// Assigns a mobile device profile to a mobile agent.
/// </summary>
public class MobileDeviceProfileRelationEF : HorizonEntityBase
{
    public Guid AgentId { get; set; }
    public AgentEF Agent { get; set; }

    public Guid MobileDeviceProfileId { get; set; }
    public MobileDeviceProfileEF MobileDeviceProfile { get; set; }
}
