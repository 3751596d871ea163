using Pelbefen.Domain.Entities.Common;

namespace Pelbefen.Domain.Entities.AgentsInventory.SoftwareScan;

/// <summary>
/// A mobile app (by package name) seen in mobile software scans, with its icon file.
/// </summary>
public class UniqueMobileDeviceApp : BaseModel
{
    public UniqueMobileDeviceApp()
    {
        Id = Guid.NewGuid();
    }

    public string Name { get; set; }
    public string PackageName { get; set; }
    public bool IsSystem { get; set; }
    public Guid? IconId { get; set; }
}
