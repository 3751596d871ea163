using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.AgentsInventory;

/// <summary>
/// An application found by the last software scan of a mobile device.
/// </summary>
public class MobileDeviceAppDto : BaseDto
{
    public Guid Id { get; set; }
    public Guid? IconId { get; set; }
    public string Name { get; set; }
    public string PackageName { get; set; }
    public string Version { get; set; }
    public bool IsSystem { get; set; }
    public bool IsEnabled { get; set; }
}
