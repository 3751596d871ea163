/*
 * Keeps one connection record per user-id string in a concurrent dictionary. A later Add for the
 * same user replaces the earlier record, and a stale disconnect cannot remove the newer one.
 * Lookups work both ways: directly by user id, or by connection id through a linear scan whose key
 * is parsed back into a Guid.
 */
using System.Collections.Concurrent;

namespace Pelbefen.Web.API.Hubs;

/// <summary>
/// Tracks active connections, keyed by user identifier.
///</summary>
public class ConnectionMapper
{
    /// <summary>
    /// The only state of the mapper. Keys are user ids as strings, and each value is the latest
    /// connection record for that user.
    /// </summary>
    public ConcurrentDictionary<string, AgentConnectionInfo> mapping = new ConcurrentDictionary<string, AgentConnectionInfo>();

    /// <summary>
    /// Gets the list of connections currently mapped.
    /// </summary>
    /// <value>
    /// The connections.
    /// </value>
    public List<AgentConnectionInfo> Connections => mapping.Values.ToList();

    /// <summary>
    /// Adds or replaces the connection for the specified user identifier.
    /// </summary>
    /// <param name="userId">The user identifier.</param>
    /// <param name="connectionInfo">The connection information.</param>
    public void Add(string userId, AgentConnectionInfo connectionInfo)
    {
        // Last writer wins. For example, Add("u", c2) after Add("u", c1) leaves only c2 stored.
        mapping.AddOrUpdate(userId, connectionInfo, (_, _) => connectionInfo);
    }

    /// <summary>
    /// Removes the specified user identifier.
    /// </summary>
    /// <param name="userId">The user identifier.</param>
    /// <param name="connectionId">The connection identifier.</param>
    public void Remove(string userId, string connectionId)
    {
        // Removal happens only if the stored record still has this connection id. If user "u"
        // reconnected as c2 before c1 dropped, Remove("u", "c1") leaves c2 in place. The key-value
        // overload of TryRemove also skips removal if another thread replaced the record in
        // between, since records compare by reference.
        if (mapping.TryGetValue(userId, out var current) && current.ConnectionId == connectionId)
            mapping.TryRemove(new KeyValuePair<string, AgentConnectionInfo>(userId, current));
    }

    /// <summary>
    /// Returns the connection identifier for the specified user identifier.
    /// </summary>
    /// <param name="userId">The user identifier.</param>
    /// <returns>Connection identifier.</returns>
    public string? GetConnectionId(string userId)
    {
        mapping.TryGetValue(userId, out var conn);
        // An unknown user id gives null rather than throwing.
        return conn?.ConnectionId;
    }

    /// <summary>
    /// Gets the user identifier for a connection identifier.
    /// </summary>
    /// <param name="connectionId">The connection identifier.</param>
    /// <returns>User identifier.</returns>
    public Guid? GetUserIdForConnectionId(string connectionId)
    {
        // Scans every entry. With no match, FirstOrDefault returns a default pair whose key is
        // null.
        string? userId = mapping.FirstOrDefault(x => x.Value.ConnectionId == connectionId).Key;

        // A null key, or a key that is not a Guid string, gives null.
        return Guid.TryParse(userId, out var uid) ? (Guid?)uid : null;
    }
}

/// <summary>
/// Active connection information.
///</summary>
public class AgentConnectionInfo
{
    /// <summary>
    /// Initializes a new instance of the <see cref="AgentConnectionInfo" /> class.
    /// </summary>
    /// <param name="connectionId">The connection identifier.</param>
    /// <param name="dralaDexId">The identifier of the management horizon.</param>
    public AgentConnectionInfo(string connectionId, Guid dralaDexId)
    {
        ConnectionId = connectionId;
        DralaDexId = dralaDexId;
    }

    /// <summary>
    /// Gets or sets the connection identifier.
    /// </summary>
    public string ConnectionId { get; set; }

    /// <summary>
    /// Gets or sets the identifier of the management horizon.
    /// </summary>
    public Guid DralaDexId { get; set; }
}
