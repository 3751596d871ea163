namespace Pelbefen.DataAccess.Entities.Models.Network;

/// Represents a connection from a host interface to a remote host.
public class NetworkHostInterfaceConnectionEF : BasicEntity
{
	/// Foreign key to the remote host interface.
	public Guid RemoteNetworkHostEFId { get; set; }

	/// Number of observed occurrences (mapped to SQL "Count").
	public Int64? Count { get; set; }

	/// Timestamp of the last observation/connection.
	public DateTime LastConnection { get; set; }

	/// The remote interface EF entity.
	public NetworkHostInterfaceEF? RemoteNetworkHostInterfaceEF { get; set; }

	/// Host interfaces linked to this connection.
	public ICollection<NetworkHostInterfaceEF> HostInterfaces { get; set; }
}
