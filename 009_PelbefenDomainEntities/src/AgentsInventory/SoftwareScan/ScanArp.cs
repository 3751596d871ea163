using Pelbefen.Domain.Entities.Common;

namespace Pelbefen.Domain.Entities.AgentsInventory.SoftwareScan;

/// <summary>
/// One installed program (Add/Remove Programs entry) found by a software scan; the program name
/// is shared through UniqueARP.
/// </summary>
public class ScanArp : BaseModel
{
    public ScanArp()
    {
        Id = Guid.NewGuid();
    }

    public Guid ScanSoftwareId { get; set; }
    public ScanSoftware ScanSoftware { get; set; }
    public Guid UniqueARPId { get; set; }
    public UniqueArp UniqueARP { get; set; }
    public DateTime? InstallationDate { get; set; }
    public string Version { get; set; }
    public string UserProfile { get; set; }
    public List<ScanARPRelation> ScanARPRelations { get; set; } = new();
}
