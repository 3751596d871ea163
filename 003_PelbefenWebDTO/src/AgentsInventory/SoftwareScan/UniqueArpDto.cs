using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.AgentsInventory.SoftwareScan;

/// <summary>
/// A program name as stored once for all scans, with its vulnerability summary.
/// </summary>
public class UniqueArpDto : BaseDto
{
    public Guid Id { get; set; }
    public string ARPName { get; set; }
    public double VulnerabilityMaxScore { get; set; }
    public int VulnerabilityCount { get; set; }
}
