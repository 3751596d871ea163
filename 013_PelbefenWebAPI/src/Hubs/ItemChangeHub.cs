/*
 * Lets an authenticated client put its connection into named SignalR groups, which
 * ItemChangeHubService then targets when it pushes notifications. The hub itself sends nothing.
 * Group names are fixed prefixes plus an id, so they must match the format strings on the sending
 * side exactly.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.SignalR;
using Pelbefen.Shared.Common;

namespace Pelbefen.Web.API.Hubs;

/// <summary>
/// Hub for notifing all listeners of a change of an object.
///</summary>
[Authorize]
public class ItemChangeHub : Hub<IItemChangeClient>
{
    /// <summary>
    /// Public so the service can reach the same name. Members receive nearly every notification the
    /// service sends.
    /// </summary>
    public const string PassthroughGroup = "ItemChangePassthrough";
    /// <summary>
    /// Adds Client to PassthroughGroup.
    ///</summary>
    /// <returns>A task that represents the asynchronous connect operation.</returns>
    public async Task JoinPassthroughGroup()
    {
        await Groups.AddToGroupAsync(Context.ConnectionId, PassthroughGroup);
    }

    /// <summary>
    /// Adds Client to ItemChange groups.
    ///</summary>
    /// <param name="obj">The business object type to observe.</param>
    /// <returns>A task that represents the asynchronous join operation.</returns>
    public async Task JoinGroup(BusinessObjectType obj)
    {
        // The enum is cast to int, so names use its numeric value. For example, value 0 gives
        // "BO_Observer_0", the group CreatedIssue is sent to.
        await Groups.AddToGroupAsync(Context.ConnectionId, $"BO_Observer_{((int)obj).ToString()}");
    }

    /// <summary>
    /// Subscribes the caller to progress updates for a specific report generation.
    ///</summary>
    /// <param name="reportId">The identifier of the report being generated.</param>
    public async Task JoinProgressReportGroup(Guid reportId)
    {
        // The Guid is formatted the same default way as in ProgressReport, so both sides build
        // identical names.
        await Groups.AddToGroupAsync(Context.ConnectionId, $"ReportProgress_{reportId}");
    }

    /// <summary>
    /// Subscribes the caller to live updates for one remote chat conversation.
    ///</summary>
    /// <param name="conversationId">The identifier of the remote chat conversation.</param>
    public async Task JoinRemoteChat(Guid conversationId)
    {
        // LeaveRemoteChat must build this exact string, or the connection stays subscribed.
        await Groups.AddToGroupAsync(Context.ConnectionId, $"RemoteChat_{conversationId}");
    }

    /// <summary>
    /// Unsubscribes the caller from a remote chat conversation's live updates.
    ///</summary>
    /// <param name="conversationId">The identifier of the remote chat conversation.</param>
    public async Task LeaveRemoteChat(Guid conversationId)
    {
        // Leaving a group the connection never joined is allowed and changes nothing.
        await Groups.RemoveFromGroupAsync(Context.ConnectionId, $"RemoteChat_{conversationId}");
    }
}
