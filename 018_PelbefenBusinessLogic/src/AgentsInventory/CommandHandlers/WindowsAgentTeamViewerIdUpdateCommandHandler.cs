/*
 * Hands the update command straight to the injected WindowsAgentCommunicationService and returns
 * the boolean it reports unchanged. The handler adds no checks of its own and holds no state
 * besides that service.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Services.AgentsInventory;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.AgentsInventory.Commands;
using Pelbefen.Web.DTO.Common.Commands;
using MediatR;

namespace Pelbefen.BusinessLogic.AgentsInventory.CommandHandlers;

public class WindowsAgentTeamViewerIdUpdateCommandHandler : IRequestHandler<WindowsAgentTeamViewerIdUpdateCommand, bool>
{
	private readonly WindowsAgentCommunicationService agentCommunicationService;

	public WindowsAgentTeamViewerIdUpdateCommandHandler(WindowsAgentCommunicationService agentCommunicationService)
	{
		this.agentCommunicationService = agentCommunicationService;
	}

	public async Task<bool> Handle(WindowsAgentTeamViewerIdUpdateCommand request, CancellationToken cancellationToken)
	{
		return await this.agentCommunicationService.UpdateTeamViewerId(request);
	}
}
