namespace Pelbefen.DataAccess.Entities.Models;

/// <summary>
/// Base of the scan, network, vulnerability, knowledge-base and user-view rows: a Guid Id and the
/// DralaDexId tenant key.
/// </summary>
public abstract class BasicEntity : HorizonEntityBase
{
}
