/*
 * Sends typed notifications to ItemChangeHub clients from outside any hub call, through the
 * injected hub context. Each method picks its audience by group name. The passthrough group gets
 * every notification except remote chat messages. The per-type, per-report and per-conversation
 * groups, built with the same formats as the hub's join methods, get only their own. Each method
 * returns the SignalR send task and keeps no state, so the caller decides whether to await
 * delivery.
 */
using Microsoft.AspNetCore.SignalR;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

namespace Pelbefen.Web.API.Hubs;

/// <summary>
/// Service used to handle communication with different systems that are listening to signalR for common changes.
///</summary>
public class ItemChangeHubService : IItemChangeHubService
{
    /// <summary>
    /// Typed context: the client calls used below are methods of IItemChangeClient, not method-name
    /// strings.
    /// </summary>
    private readonly IHubContext<ItemChangeHub, IItemChangeClient> notifficationHub;

    /// <summary>
    /// Initializes a new instance of the <see cref="ItemChangeHubService" /> class.
    ///</summary>
    /// <param name="notifficationHub">The notiffication hub.</param>
    public ItemChangeHubService(IHubContext<ItemChangeHub, IItemChangeClient> notifficationHub)
    {
        this.notifficationHub = notifficationHub;
    }
    /// <summary>
    /// Notiffies the created issue.
    ///</summary>
    /// <param name="creationTime">Time the issue got created.</param>
    /// <returns>A task that represents the asynchronous send operation.</returns>
    public Task NotiffyCreatedIssue(DateTime creationTime)
    {
        // Notiffie all clients of the issue creation
        return notifficationHub.Clients.Groups(ItemChangeHub.PassthroughGroup, "BO_Observer_0").CreatedIssue(creationTime);
    }
    /// <summary>
    /// Notiffies the item changed.
    ///</summary>
    /// <param name="obj">The object.</param>
    /// <param name="itemId">The item identifier.</param>
    /// <param name="changeType">Type of the change.</param>
    /// <returns>A task that represents the asynchronous send operation.</returns>
    public Task NotiffyItemChanged(BusinessObjectType obj, Guid itemId, ItemChangeType changeType)
    {
        // Notiffie all clients of the object has been changed
        return notifficationHub.Clients.Groups(ItemChangeHub.PassthroughGroup, $"BO_Observer_{((int)obj).ToString()}").ItemChanged(obj, itemId, changeType);
    }

    /// <summary>
    /// Pushes a progress update for an in-flight report generation to the report's own group.
    ///</summary>
    /// <param name="reportId">The identifier of the report.</param>
    /// <param name="progress">The progress payload.</param>
    public Task ProgressReport(Guid reportId, string progress)
    {
        // The report id is sent in the payload as well, because passthrough members receive
        // progress for every report and need it to tell reports apart.
        return notifficationHub.Clients.Groups(ItemChangeHub.PassthroughGroup, $"ReportProgress_{reportId}").ProgressReport(reportId, progress);
    }

    /// <summary>
    ///Session Changed
    ///</summary>
    /// <param name="dralaDexId">DralaDex Id of session</param>
    /// <returns>A task that represents the asynchronous send operation.</returns>
    public Task SessionChanged(Guid dralaDexId)
    {
        // Notiffie all clients that the session has been changed
        return notifficationHub.Clients.Group(ItemChangeHub.PassthroughGroup).SessionChanged(dralaDexId);
    }

    /// <summary>
    ///User Session Changed
    ///</summary>
    /// <param name="personId">Person Id of session</param>
    /// <returns>A task that represents the asynchronous send operation.</returns>
    public Task UserSessionChanged(Guid personId)
    {
        // Notiffie all clients that the user session has been changed
        return notifficationHub.Clients.Group(ItemChangeHub.PassthroughGroup).UserSessionChanged(personId);
    }

    /// <summary>
    /// Pushes one chat message to every subscriber of a remote chat conversation's group.
    ///</summary>
    /// <param name="conversationId">The conversation identifier.</param>
    /// <param name="authorName">The message author's display name.</param>
    /// <param name="text">The message text.</param>
    /// <param name="sentAt">When the message was sent.</param>
    /// <returns>A task that represents the asynchronous send operation.</returns>
    public Task RemoteChatMessageReceived(Guid conversationId, string authorName, string text, DateTime sentAt)
    {
        // Only the conversation group is targeted, so passthrough members do not receive chat
        // messages unless they also joined this conversation through JoinRemoteChat.
        return notifficationHub.Clients.Group($"RemoteChat_{conversationId}").RemoteChatMessageReceived(conversationId, authorName, text, sentAt);
    }
}
