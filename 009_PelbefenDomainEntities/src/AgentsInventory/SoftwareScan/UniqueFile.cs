using Pelbefen.Domain.Entities.Common;

namespace Pelbefen.Domain.Entities.AgentsInventory.SoftwareScan;

/// <summary>
/// A file seen in file scans, identified by Hash (made from its name and size).
/// </summary>
public class UniqueFile : BaseModel
{
    public UniqueFile()
    {
        Id = Guid.NewGuid();
    }

    public string FileName { get; set; }
    public string FileExtension { get; set; }
    public long? Size { get; set; }
    public string Hash { get; set; }
}
