/*
 * SignalR hub through which signed-in connections subscribe to pushes by joining named groups: one
 * per business object type, one per progress report id, one per chat conversation id. A chat join
 * is also registered with the injected passthrough service. On disconnect, that service is told to
 * drop every chat registration for the connection before the base handler runs.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.SignalR;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.Common;
using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;

namespace Pelbefen.Web.Console.Hubs
{
    [Authorize]
    [MarkedAsSecured("This action is secured internally.", PermissionCode.None)]
    public class ItemChangeHub : Hub<IItemChangeClient>
    {
        private readonly ItemChangeHubPassthroughHostedService passthrough;

        public ItemChangeHub(ItemChangeHubPassthroughHostedService passthrough)
        {
            this.passthrough = passthrough;
        }

        public Task JoinGroup(BusinessObjectType obj)
        {
            // The group name embeds the enum's integer value, so a sender must build the same
            // BO_Observer_{number} string to reach these clients.
            return Groups.AddToGroupAsync(Context.ConnectionId, $"BO_Observer_{(int)obj}");
        }

        public Task JoinProgressReportGroup(Guid reportId)
        {
            return Groups.AddToGroupAsync(Context.ConnectionId, $"ProgressReport_{reportId}");
        }

        public async Task JoinRemoteChatMessageReceivedGroup(Guid conversationId)
        {
            await Groups.AddToGroupAsync(Context.ConnectionId, $"RemoteChatMessageReceivedGroup_{conversationId}");
            // The SignalR group is joined first, then the passthrough registration follows; that
            // registration is cancelled if the client connection aborts.
            await passthrough.JoinRemoteChat(Context.ConnectionId, conversationId, Context.ConnectionAborted);
        }

        public override async Task OnDisconnectedAsync(Exception exception)
        {
            await passthrough.LeaveRemoteChats(Context.ConnectionId);
            await base.OnDisconnectedAsync(exception);
        }
    }
}
