using Pelbefen.Domain.Entities.AssetManagement.VulnerabilitiesBase;
using Pelbefen.Domain.Entities.Common;

namespace Pelbefen.Domain.Entities.AgentsInventory.SoftwareScan;

/// <summary>
/// Links a scanned program to a known vulnerability (CVE record).
/// </summary>
public class ScanARPRelation : BaseModel
{
    public Guid? ScanARPId { get; set; }
    public ScanArp ScanARP { get; set; }
    public Guid? VulnerabilitiesCveRecordId { get; set; }
    public VulnerabilitiesCveRecord VulnerabilitiesCveRecord { get; set; }
}
