/*
 * Forwards a Windows agent ping to WindowsAgentCommunicationService. When the request lists
 * PelbefenAgentIds, only the first Id is pinged, through a new PelbefenAgentPingCommand built from
 * it. Otherwise the original request is passed on as is. The boolean the service reports is
 * returned unchanged.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Services.AgentsInventory;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.AgentsInventory.Commands;
using Pelbefen.Web.DTO.Common.Commands;
using MediatR;

namespace Pelbefen.BusinessLogic.AgentsInventory.CommandHandlers;

public class WindowsAgentPingCommandHandler : IRequestHandler<WindowsAgentPingCommand, bool>
{
	private readonly WindowsAgentCommunicationService agentCommunicationService;
	private readonly ICallingUserService callingUserService;

	public WindowsAgentPingCommandHandler(WindowsAgentCommunicationService agentCommunicationService,
		ICallingUserService callingUserService
		)
	{
		this.agentCommunicationService = agentCommunicationService;
		this.callingUserService = callingUserService;
	}

	public async Task<bool> Handle(WindowsAgentPingCommand request, CancellationToken cancellationToken)
	{
		// The null-conditional with ?? false treats a null list the same as an empty one, so both
		// fall through to pinging with the request itself.
		if (request.PelbefenAgentIds?.Any() ?? false)
		{
			return await this.agentCommunicationService.Ping(new PelbefenAgentPingCommand() { AgentId = request.PelbefenAgentIds[0] });
		}

		return await this.agentCommunicationService.Ping(request);
	}
}
