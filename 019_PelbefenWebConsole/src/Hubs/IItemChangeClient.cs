/*
 * Callbacks a hub invokes on clients: issue creation time, progress text, changes to business
 * objects by type and id, and received remote chat messages.
 */
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

namespace Pelbefen.Web.Console.Hubs
{
  public interface IItemChangeClient
  {
    Task CreatedIssue(DateTime creationTime);
    Task ReportProgress(string progress);
    Task ItemChanged(BusinessObjectType obj, Guid itemId, ItemChangeType changeType);
    Task RemoteChatMessageReceived(Guid conversationId, string authorName, string text);
  }
}
