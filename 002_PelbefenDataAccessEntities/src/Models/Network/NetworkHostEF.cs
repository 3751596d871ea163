using System.ComponentModel.DataAnnotations;

namespace Pelbefen.DataAccess.Entities.Models.Network;

/// Represents a network host discovered in the network.
public class NetworkHostEF : BasicEntity
{
	/// MAC address of the host.
	[StringLength(17, MinimumLength = 17), RegularExpression("^([0-9A-Fa-f]{2}[:-]){5}[0-9A-Fa-f]{2}$")]
	public String MacAddress { get; set; }

	/// Associated Asset entity for this host.
	public AssetEF AssetEF { get; set; }

	/// Manufacturer of the host (derived from MAC address).
	public String? MacManufacturer { get; set; }

	/// System description from host record.
	public String? SysDescr { get; set; }

	/// Current status of the host.
	public EnumNetworkHostStatus NetworkStatus { get; set; }

	/// Network interfaces of this host.
	public ICollection<NetworkHostInterfaceEF> Interfaces { get; set; }

	/// Associated Configuration Item for this host.
	public ConfigurationItemEF? ConfigurationItemEF { get; set; }

	/// Determines if the host should be monitored.
	public Boolean ShouldMonitorHost { get; set; }

	/// Next time the host should be scanned for updates.
	public DateTime NextHostScan { get; set; }

	/// Determines if the host should be scanned for updates.
	public Boolean ShouldScanHost { get; set; }

	#region Computed Columns by EF Core

	/// Last time the host was scanned for updates.
	public DateTime? LastHostScan { get; set; }

	#endregion
}
