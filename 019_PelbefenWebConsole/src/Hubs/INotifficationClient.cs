/*
 * Hub client callbacks for result notifications, data messages and an issue-created signal without
 * arguments.
 */
using Pelbefen.Web.ApiClient.Client;

namespace Pelbefen.Web.Console.Hubs
{
  public interface INotifficationClient
  {
    Task ReceivedNotiffication(ResultMessage message);
    Task ReceivedDataMessage(DataMessage message);
    Task CreatedIssue();
  }
}
