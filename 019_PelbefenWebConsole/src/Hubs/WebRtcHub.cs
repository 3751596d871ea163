/*
 * Relays WebRTC signalling between browser clients and a Windows agent through the backend API. A
 * client joins a SignalR group named after the room, then asks the API to start a remote-desktop
 * session on the agent. That request uses the room as session id and ICE servers from the
 * "remoteconnection" configuration section. Offer, answer and ICE candidate strings are then
 * forwarded, each tagged with the room and its signal type.
 */
using Microsoft.AspNetCore.SignalR;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.DTO.AgentsInventory.Commands;
using Pelbefen.Web.DTO.Settings.Configuration;

namespace Pelbefen.Web.Console.Hubs;

[Microsoft.AspNetCore.Authorization.Authorize]
public class WebRtcHub : Hub
{
	private readonly ApiContext apiContext;

	public WebRtcHub(ApiContext apiContext)
	{
		this.apiContext = apiContext;
	}

	public async System.Threading.Tasks.Task JoinRoom(string room)
	{
		// Groups are keyed by connection id, so a client that reconnects gets a new id and must
		// join again.
		await Groups.AddToGroupAsync(Context.ConnectionId, room);
	}

	// Hub methods
	public async System.Threading.Tasks.Task StartAgentSession(string room, string agentId)
	{
		// An agent id that is not a GUID ends the call with nothing sent and no error returned to
		// the caller.
		if (System.Guid.TryParse(agentId, out var parsedAgentId))
		{
			// The configuration section is fetched from the API on every session start rather than
			// cached.
			var remoteConnectionSettings = await apiContext.Configuration
				.GetSection<RemoteConnectionConfigurationDto>("remoteconnection");

			await apiContext.WindowsAgent.StartWebRtcRemoteDesktopSession(new AgentDesktopStartWebRtcRemoteDesktopSessionCommand
			{
				AgentId = parsedAgentId,
				SessionId = room,
				IceServers = remoteConnectionSettings.GetWebRtcIceServers()
			});
		}
	}

	public async System.Threading.Tasks.Task SendOffer(string room, string offer)
	{
		// Signal text is passed through unchanged; the hub does not parse SDP or candidate
		// content.
		await apiContext.WindowsAgent.SendWebRtcSignal(new SendWebRtcSignalCommand
		{
			RoomId = room,
			SignalType = WebRtcSignalType.Offer,
			Signal = offer
		});
	}

	public async System.Threading.Tasks.Task SendAnswer(string room, string answer)
	{
		await apiContext.WindowsAgent.SendWebRtcSignal(new SendWebRtcSignalCommand
		{
			RoomId = room,
			SignalType = WebRtcSignalType.Answer,
			Signal = answer
		});
	}

	public async System.Threading.Tasks.Task SendIce(string room, string candidate)
	{
		await apiContext.WindowsAgent.SendWebRtcSignal(new SendWebRtcSignalCommand
		{
			RoomId = room,
			SignalType = WebRtcSignalType.IceCandidate,
			Signal = candidate
		});
	}
}
