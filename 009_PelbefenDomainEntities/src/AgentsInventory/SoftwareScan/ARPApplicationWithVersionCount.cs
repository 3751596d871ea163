using Pelbefen.Domain.Entities.Common;

namespace Pelbefen.Domain.Entities.AgentsInventory.SoftwareScan;

/// <summary>
/// A program name and version with the number of latest software scans that list them.
/// </summary>
public class ARPApplicationWithVersionCount : BaseModel
{
    public string ApplicationName { get; set; }
    public string ApplicationVersion { get; set; }
    public int Count { get; set; }
}
