using Pelbefen.Domain.Entities.Common;

namespace Pelbefen.Domain.Entities.AgentsInventory.Mobile;

/// <summary>
/// A position reported by a mobile agent.
/// </summary>
public class MobileDeviceLocation : BaseModel
{
    public MobileDeviceLocation()
    {
        Id = Guid.NewGuid();
    }

    public Guid AgentId { get; set; }
    public double Latitude { get; set; }
    public double Longitude { get; set; }
    public string City { get; set; }
    public DateTime CreatedDate { get; set; }
}
