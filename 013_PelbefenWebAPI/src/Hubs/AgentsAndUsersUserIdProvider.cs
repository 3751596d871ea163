/*
 * Chooses the SignalR user id so that connections with an AgentId claim are keyed by it, while all
 * others use the default provider's name-identifier claim.
 */
using Microsoft.AspNetCore.SignalR;

namespace Pelbefen.Web.API.Hubs;

public class AgentsAndUsersUserIdProvider : IUserIdProvider
{
    private DefaultUserIdProvider defaultProvider;
        
    public AgentsAndUsersUserIdProvider()
    {
        defaultProvider = new DefaultUserIdProvider();
    }
        
    public string? GetUserId(HubConnectionContext connection)
    {
        // The first AgentId claim wins, even when a name identifier is also present.
        var agentIdClaim = connection.User?.FindFirst("AgentId");
        if (agentIdClaim != null)
        {
            return agentIdClaim.Value;
        }
            
        return defaultProvider.GetUserId(connection);
    }
}
