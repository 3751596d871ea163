/*
 * Holds one ARP record found by a software scan, with address, version and install details, linked
 * to a deduplicated UniqueArpEF row and to its owning ScanSoftwareEF.
 */
namespace Pelbefen.DataAccess.Entities.Models.AgentsInventory.SoftwareScan;

public class ScanArpEF : BasicEntity
{
	public String? IpAddress { get; set; }
	public String? MacAddress { get; set; }
	public UniqueArpEF UniqueARP { get; set; }
	public Guid UniqueARPId { get; set; }
	public Guid ScanSoftwareId { get; set; }
	public ScanSoftwareEF ScanSoftware { get; set; }
	public DateTime? InstallationDate { get; set; }
	public String? Version { get; set; }
	public String? UserProfile { get; set; }
	public ICollection<ScanARPRelationEF> ScanARPRelations { get; set; } = new List<ScanARPRelationEF>();
}
