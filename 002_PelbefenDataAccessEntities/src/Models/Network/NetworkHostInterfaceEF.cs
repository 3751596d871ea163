using System.ComponentModel.DataAnnotations;

namespace Pelbefen.DataAccess.Entities.Models.Network;

/// Represents a network interface on a host sourced from ARP/DNS scans.
public class NetworkHostInterfaceEF : BasicEntity
{
	/// IPV4 address of the host interface.
	public System.Net.IPAddress IPv4Address { get; set; }

	/// Globally routable IPv6 address of the interface.
	public System.Net.IPAddress? IPv6AddressInternet { get; set; }

	/// IPV6 link-local address of the interface.
	public System.Net.IPAddress? IPv6AddressLinkLocal { get; set; }

	/// MAC address of the interface.
	[StringLength(17, MinimumLength = 17), RegularExpression("^([0-9A-Fa-f]{2}[:-]){5}[0-9A-Fa-f]{2}$")]
	public String MacAddress { get; set; }

	/// Network definition for the interface.
	public NetworkDefinitionEF? NetworkDefinitionEF { get; set; }

	/// Host of the interface.
	public NetworkHostEF NetworkHost { get; set; }

	public Guid NetworkHostId { get; set; }

	[StringLength(255)]
	public String? InterfaceName { get; set; }

	[StringLength(255)]
	public String? Alias { get; set; }

	public Int32? InterfaceIndex { get; set; }

	[StringLength(255)]
	public String? Description { get; set; }

	public Int32? Mtu { get; set; }

	/// Status of the interface.
	public EnumNetworkHostInterfaceStatus NetworkInterfaceStatus { get; set; }

	/// Connections observed for this interface.
	public ICollection<NetworkHostInterfaceConnectionEF>? Connections { get; set; }
}
