using Pelbefen.Domain.Entities.Common;

namespace Pelbefen.Domain.Entities.AgentsInventory.SoftwareScan;

/// <summary>
/// A folder path seen in file scans.
/// </summary>
public class UniquePath : BaseModel
{
    public UniquePath()
    {
        Id = Guid.NewGuid();
    }

    public string Path { get; set; }
}
