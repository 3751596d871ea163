/*
 * Tracks which users currently hold a notification connection in a dictionary shared by the whole
 * process. A user's id is added on connect and removed on disconnect. Keys are user ids, not
 * connection ids, so a second open tab adds nothing, and closing either tab removes the user while
 * the other connection stays open.
 */
using Microsoft.AspNetCore.SignalR;
using Pelbefen.Web.Console.Helpers;

namespace Pelbefen.Web.Console.Hubs;

[Microsoft.AspNetCore.Authorization.Authorize]
[Helpers.MarkedAsSecured]
public class NotifficationHub : Hub<INotifficationClient>
{
	/// <summary>
	/// accessor for Http service.
	/// </summary>
	private readonly Microsoft.AspNetCore.Http.IHttpContextAccessor httpContextAccessor;

	/// <summary>
	/// Connected users.
	/// </summary>
	public static System.Collections.Concurrent.ConcurrentDictionary<string, bool> Connections { get; set; } = new();

	public NotifficationHub(Microsoft.AspNetCore.Http.IHttpContextAccessor httpContextAccessor)
	{
		this.httpContextAccessor = httpContextAccessor;
	}

	/// <summary>
	/// Hub instances are created per call, so connection state lives in the static dictionary
	/// rather than in fields.
	/// </summary>
	public override System.Threading.Tasks.Task OnConnectedAsync()
	{
		// With no user principal the id is null and the connection is not tracked.
		var userId = this.Context.User?.GetId().ToString();
		if (userId != null)
			if (NotifficationHub.Connections.TryAdd(userId, true)) { }
		return base.OnConnectedAsync();
	}

	public override System.Threading.Tasks.Task OnDisconnectedAsync(System.Exception? exception)
	{
		var userId = this.Context.User?.GetId().ToString();
		if (userId != null)
			if (NotifficationHub.Connections.TryRemove(userId, out var _)) { }
		return base.OnDisconnectedAsync(exception);
	}
}
