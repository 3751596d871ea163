using Pelbefen.Domain.Entities.Common;

namespace Pelbefen.Domain.Entities.AgentsInventory.SoftwareScan;

/// <summary>
/// A program name seen in software scans, with the worst known vulnerability score and the number
/// of vulnerabilities found for it.
/// </summary>
public class UniqueArp : BaseModel
{
    public UniqueArp()
    {
        Id = Guid.NewGuid();
    }

    public string ARPName { get; set; }
    public double VulnerabilityMaxScore { get; set; }
    public int VulnerabilityCount { get; set; }
}
