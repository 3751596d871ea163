using Pelbefen.Domain.Entities.Common;

namespace Pelbefen.Domain.Entities.AgentsInventory.Mobile;

/// <summary>
/// A profile (for example location tracking) that can be assigned to mobile devices; its
/// settings are JSON in Parameters.
/// </summary>
public class MobileDeviceProfile : BaseModel
{
    public string Name { get; set; }
    public int ProfileType { get; set; }
    public string Parameters { get; set; }
    public string Description { get; set; }
}
