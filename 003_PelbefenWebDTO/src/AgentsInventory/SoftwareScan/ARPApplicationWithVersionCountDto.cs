using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.AgentsInventory.SoftwareScan;

/// <summary>
/// A program name and version with the number of latest scans that list them.
/// </summary>
public class ARPApplicationWithVersionCountDto : BaseDto
{
    public string? ApplicationName { get; set; }
    public string? ApplicationVersion { get; set; }
    public int Count { get; set; }
}
