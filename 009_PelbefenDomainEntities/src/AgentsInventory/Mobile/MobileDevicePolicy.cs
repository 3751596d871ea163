using Pelbefen.Domain.Entities.Common;

namespace Pelbefen.Domain.Entities.AgentsInventory.Mobile;

/// <summary>
/// A policy (for example a password policy) that can be assigned to mobile devices; its settings
/// are JSON in Parameters.
/// </summary>
public class MobileDevicePolicy : BaseModel
{
    public string Name { get; set; }
    public int PolicyType { get; set; }
    public string Parameters { get; set; }
    public string Description { get; set; }
}
