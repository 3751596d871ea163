namespace Pelbefen.DataAccess.Entities.Models.AgentsInventory.SoftwareScan;

/// <summary>
/// One ARP entry seen in a scan. The IP and MAC values also appear on the linked UniqueArpEF.
/// </summary>
public class ScanArpEF : BasicEntity
{
	public String IpAddress { get; set; }
	public String MacAddress { get; set; }
	public UniqueArpEF UniqueArpEF { get; set; }
}
