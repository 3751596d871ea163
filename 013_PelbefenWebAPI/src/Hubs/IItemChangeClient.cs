/*
 * Declares the asynchronous notifications a client can receive about item and session changes, new
 * issues, progress reports and chat messages.
 */
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

namespace Pelbefen.Web.API.Hubs;

public interface IItemChangeClient
{
	Task CreatedIssue(DateTime creationTime);
	Task ProgressReport(Guid reportId, string progress);
	Task ItemChanged(BusinessObjectType obj, Guid itemId, ItemChangeType changeType);
	Task SessionChanged(Guid dralaDexId);
	Task UserSessionChanged(Guid personId);
	/// <summary>
	/// The text may be null.
	/// </summary>
	Task RemoteChatMessageReceived(Guid conversationId, string authorName, string? text, DateTime sentAt);
}
