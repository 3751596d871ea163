/*
 * Sends messages to one user through the typed notification hub. The message goes to all of that
 * user's open connections. The two NotifyUser overloads differ only in the client method they
 * call.
 */
using Microsoft.AspNetCore.SignalR;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.Console.Hubs;

namespace Pelbefen.Web.Console.Services
{
    /// <summary>
    /// Pushes result and data messages to a signed-in user's browser sessions through the notification hub.
    /// </summary>
    public class NotificationService
    {
        private readonly IHubContext<NotifficationHub, INotifficationClient> hubContext;

        public NotificationService(IHubContext<NotifficationHub, INotifficationClient> hubContext)
        {
            this.hubContext = hubContext;
        }

        /// <summary>
        /// userId is matched against the user identifier that SignalR takes for each connection; a
        /// user with no connection receives nothing.
        /// </summary>
        public Task NotifyUser(string userId, ResultMessage message)
        {
            return this.hubContext.Clients.User(userId).ReceivedNotiffication(message);
        }

        public Task NotifyUser(string userId, DataMessage message)
        {
            return this.hubContext.Clients.User(userId).ReceivedDataMessage(message);
        }
    }
}
