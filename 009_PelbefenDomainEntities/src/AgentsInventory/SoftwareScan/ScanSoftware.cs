using Pelbefen.Domain.Entities.Common;

namespace Pelbefen.Domain.Entities.AgentsInventory.SoftwareScan;

/// <summary>
/// One software scan of an agent, optionally started from an uploaded scan file.
/// </summary>
public class ScanSoftware : BaseModel
{
    public ScanSoftware()
    {
        Id = Guid.NewGuid();
    }

    public Guid AgentId { get; set; }
    public Agent Agent { get; set; }

    public Guid? ScanFileId { get; set; }
    public ScanFile ScanFile { get; set; }

    public DateTime? ScanDate { get; set; }
}
