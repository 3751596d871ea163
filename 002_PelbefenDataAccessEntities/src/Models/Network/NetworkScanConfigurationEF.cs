using System.ComponentModel.DataAnnotations;
namespace Pelbefen.DataAccess.Entities.Models.Network;

/// EntityFramework model for network scan configurations.
/// Represents a network or multicast subnet for network scanning operations.
public class NetworkScanConfigurationEF : BasicEntity
{
	/// Defines if the <see cref="IPTo"/> property is used or not.
	public Boolean IPToEnabled { get; set; }

	/// Defines if automated subnets are used to scan the network.
	public Boolean? AutomatedScan { get; set; }

	/// The IP address range upper limit (e.g. 192.168.1.254).
	[ExportToMqtt]
	[StringLength(15)]
	public String? IPTo { get; set; }
}
