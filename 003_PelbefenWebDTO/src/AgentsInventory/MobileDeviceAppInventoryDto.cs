namespace Pelbefen.Web.DTO.AgentsInventory;

/// <summary>
/// An application installed on a mobile device, as its agent reports it.
/// </summary>
public class MobileDeviceAppInventoryDto
{
    public string Name { get; set; }
    public string PackageName { get; set; }
    public string Version { get; set; }
    public bool IsSystem { get; set; }
    public bool IsEnabled { get; set; }
    public Guid? IconFileId { get; set; }
}
