
/*
 * Holds one deduplicated ARP entry that ScanArpEF rows reference through UniqueARPId, with its
 * address pair, a criticality level starting at None, and a vulnerability count and top score.
 */
namespace Pelbefen.DataAccess.Entities.Models.AgentsInventory.SoftwareScan;

public class UniqueArpEF : BasicEntity
{
	public enARPHardwareType ARPHardwareType { get; set; }
	public String? IpAddress { get; set; }
	public String? MacAddress { get; set; }
	public EnumCriticalityLevel CriticalityLevel { get; set; } = EnumCriticalityLevel.None;
	public Boolean IsTruncated { get; set; }

	public String? ARPName { get; set; }

	public Double VulnerabilityMaxScore { get; set; }

	public Int32 VulnerabilityCount { get; set; }
}
