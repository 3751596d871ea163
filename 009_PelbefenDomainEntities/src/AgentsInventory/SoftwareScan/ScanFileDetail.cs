using Pelbefen.Domain.Entities.Common;

namespace Pelbefen.Domain.Entities.AgentsInventory.SoftwareScan;

/// <summary>
/// One file found by a file scan: where it was (UniquePath) and which file it was (UniqueFile).
/// </summary>
public class ScanFileDetail : BaseModel
{
    public ScanFileDetail()
    {
        Id = Guid.NewGuid();
    }

    public Guid ScanFileId { get; set; }
    public ScanFile ScanFile { get; set; }
    public Guid? UniquePathId { get; set; }
    public UniquePath UniquePath { get; set; }
    public Guid? UniqueFileId { get; set; }
    public UniqueFile UniqueFile { get; set; }
}
