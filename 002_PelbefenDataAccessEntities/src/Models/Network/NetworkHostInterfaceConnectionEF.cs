namespace Pelbefen.DataAccess.Entities.Models.Network;

/// Represents a connection from a host interface to a remote host.
public class NetworkHostInterfaceConnectionEF : BasicEntity
{
	/// Foreign key to the remote host interface.
	public Guid NetworkHostInterface2Id { get; set; }

	/// Number of observed occurrences (mapped to SQL "Count").
	public Int64? Count { get; set; }

	/// Timestamp of the last observation/connection.
	public DateTime LastConnection { get; set; }

	/// The remote interface EF entity.
	public NetworkHostInterfaceEF? NetworkHostInterface2 { get; set; }

	public Guid NetworkHostInterface1Id { get; set; }

	public NetworkHostInterfaceEF? NetworkHostInterface1 { get; set; }

	/// Host interfaces linked to this connection.
	public ICollection<NetworkHostInterfaceEF> HostInterfaces { get; set; }
}
