/*
 * Lets agents take part in WebRTC signaling: on connect, the agent is looked up in the repository
 * of its horizon and dropped unless it is registered. After that, its offer, answer, ICE and ready
 * messages go out through the injected web-console hub context. Each relay is a one-way broadcast
 * to every console connection, with the room name sent as the first argument. Nothing is stored
 * between calls.
 */
using System;
using Microsoft.AspNetCore.SignalR;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared;
using Pelbefen.Shared.AgentsInventory;
using Pelbefen.Web.API.Helpers;
using Pelbefen.Utilities.DataQueries;


namespace Pelbefen.Web.API.Hubs;

/// <summary>
/// Signaling hub for the agent side of the WebRTC remote console.
///
/// Agents connect here with an agent token. Signaling frames are forwarded to ALL connected
/// browser consoles of the <see cref="WebRtcWebConsoleHub"/>, together with the room they belong to.
///</summary>
public class AgentWebRtcHub : Hub
{
    /// <summary>
    /// Context of the other hub, so this hub can call console clients from inside its own methods.
    /// </summary>
    private readonly IHubContext<WebRtcWebConsoleHub> webConsoleHub;
    /// <summary>
    /// Only used in OnConnectedAsync to open a repository context for the agent's horizon.
    /// </summary>
    private readonly DAOContextFactory contextFactory;

    /// <summary>
    /// Initializes a new instance of the <see cref="AgentWebRtcHub" /> class.
    /// </summary>
    /// <param name="webConsoleHub">The web-console hub context, used to fan agent frames out to browser consoles.</param>
    /// <param name="contextFactory">Factory used to open a repository context and verify the agent's registration status.</param>
    public AgentWebRtcHub(IHubContext<WebRtcWebConsoleHub> webConsoleHub, DAOContextFactory contextFactory)
    {
        this.webConsoleHub = webConsoleHub;
        this.contextFactory = contextFactory;
    }

    /// <summary>
    /// Called when a new agent connection is made. Verifies that the connecting agent is
    /// registered with its horizon; unregistered agents are dropped immediately.
    /// </summary>
    /// <returns>A task representing the asynchronous operation.</returns>
    public override async Task OnConnectedAsync()
    {
        // With no user on the connection both lookups yield nothing. A missing horizon id becomes
        // Guid.Empty, so the single check below covers both cases.
        Guid? agentId = Context.User?.GetAgentId();
        Guid dralaDexId = Context.User?.GetDralaDexId() ?? Guid.Empty;

        if (agentId is null || dralaDexId == Guid.Empty)
        {
            // Abort closes the connection, and the return skips base.OnConnectedAsync, so a
            // rejected agent never counts as connected.
            this.Context.Abort();
            return;
        }

        // The using declaration keeps the context open until the method ends, so the awaited
        // lookup below can still use it.
        using var contextForAgent = this.contextFactory.CreateContextForHorizon(dralaDexId);

        // The cast cannot fail, because agentId was checked for null above. The empty DataQuery
        // adds no filter beyond the agent id.
        var agentDataResult = await contextForAgent.AgentRepository.GetAsync((Guid)agentId, new DataQuery());
        // An empty result gives null, which is rejected below just like an unregistered agent.
        var agent = agentDataResult.Data.FirstOrDefault();

        // Any status other than Registered drops the connection, not only a missing agent.
        if (agent is null || agent.RegistrationStatus != AgentRegistrationStatus.Registered)
        {
            this.Context.Abort();
            return;
        }

        await base.OnConnectedAsync();
    }

    /// <summary>
    /// Adds the agent's signaling connection to a named group.
    /// </summary>
    /// <param name="room">The group (agent signaling room) name to join.</param>
    /// <returns>A task representing the asynchronous join operation.</returns>
    public Task JoinRoom(string room)
    {
        // The room name is used exactly as given. SignalR takes the connection out of its groups
        // when it disconnects, so there is no matching leave method.
        return this.Groups.AddToGroupAsync(this.Context.ConnectionId, room);
    }

    /// <summary>
    /// Relays the agent's WebRTC SDP offer to all connected browser consoles.
    /// </summary>
    /// <param name="room">The identifier for the room.</param>
    /// <param name="offer">The SDP offer.</param>
    /// <returns>A task that represents the asynchronous operation.</returns>
    public Task SendOffer(string room, string offer)
    {
        // Every connection of the console hub gets the frame. Receivers get the room as the first
        // argument and the SDP text as the second.
        return webConsoleHub.Clients.All.SendAsync("OfferPassthrough", room, offer);
    }

    /// <summary>
    /// Relays the agent's WebRTC SDP answer to all connected browser consoles.
    /// </summary>
    /// <param name="room">The identifier for the room.</param>
    /// <param name="answer">The SDP answer.</param>
    /// <returns>A task that represents the asynchronous operation.</returns>
    public Task SendAnswer(string room, string answer)
    {
        // Same broadcast shape as SendOffer, under the AnswerPassthrough method name.
        return webConsoleHub.Clients.All.SendAsync("AnswerPassthrough", room, answer);
    }

    /// <summary>
    /// Relays the agent's ICE candidate to all connected browser consoles.
    /// </summary>
    /// <param name="room">The identifier for the room.</param>
    /// <param name="candidate">The ICE candidate.</param>
    /// <returns>A task that represents the asynchronous operation.</returns>
    public Task SendIce(string room, string candidate)
    {
        // Each candidate is relayed on its own as it arrives. Nothing is batched or kept.
        return webConsoleHub.Clients.All.SendAsync("IcePassthrough", room, candidate);
    }

    /// <summary>
    /// Signals to all connected browser consoles that the agent is ready.
    /// </summary>
    /// <param name="room">The identifier for the room.</param>
    /// <returns>A task that represents the asynchronous operation.</returns>
    public Task SendReady(string room)
    {
        // Sends only the room, with no payload.
        return webConsoleHub.Clients.All.SendAsync("ReadyPassthrough", room);
    }
}
