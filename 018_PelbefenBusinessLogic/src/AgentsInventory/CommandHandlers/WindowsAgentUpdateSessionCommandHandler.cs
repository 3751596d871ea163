/*
 * Passes a Windows agent's session update to WindowsAgentCommunicationService.UpdateSession and
 * returns its boolean unchanged. The handler adds no validation and keeps no state beyond the
 * injected service.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Services.AgentsInventory;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.AgentsInventory.Commands;
using Pelbefen.Web.DTO.Common.Commands;
using MediatR;

namespace Pelbefen.BusinessLogic.AgentsInventory.CommandHandlers;

public class WindowsAgentUpdateSessionCommandHandler : IRequestHandler<WindowsAgentUpdateSessionCommand, bool>
{
	private readonly WindowsAgentCommunicationService agentCommunicationService;

	public WindowsAgentUpdateSessionCommandHandler(WindowsAgentCommunicationService agentCommunicationService)
	{
		this.agentCommunicationService = agentCommunicationService;
	}

	public async Task<bool> Handle(WindowsAgentUpdateSessionCommand request, CancellationToken cancellationToken)
	{
		return await this.agentCommunicationService.UpdateSession(request);
	}
}
