using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.AgentsInventory.SoftwareScan;

/// <summary>
/// A folder path as stored once for all file scans.
/// </summary>
public class UniquePathDto : BaseDto
{
    public Guid Id { get; set; }
    public string Path { get; set; }
}
