namespace Pelbefen.Web.DTO.AgentsInventory;

/// <summary>
/// A file found on a mobile device: its name, folder path and size in bytes.
/// </summary>
public class MobileDeviceFileInventoryDto
{
    public string FileName { get; set; }
    public string Path { get; set; }
    public long? Size { get; set; }
}
