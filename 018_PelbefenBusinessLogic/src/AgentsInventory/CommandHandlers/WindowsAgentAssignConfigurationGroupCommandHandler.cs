/*
 * Moves a set of agents into one configuration group. Handle loads the agents for the Ids in the
 * request, sets ConfigurationGroupId on each and marks it edited. It then saves them all in one
 * commit. The result is OK regardless of how many agents were loaded.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.AgentsInventory.Commands;
using Pelbefen.Web.DTO.Common.Commands;
using MediatR;

namespace Pelbefen.BusinessLogic.AgentsInventory.CommandHandlers;

public class WindowsAgentAssignConfigurationGroupCommandHandler : IRequestHandler<WindowsAgentAssignConfigurationGroupCommand, ICommandResult>
{
	private readonly DAOContext context;

	public WindowsAgentAssignConfigurationGroupCommandHandler(DAOContext context)
	{
		this.context = context;
	}

	public async Task<ICommandResult> Handle(WindowsAgentAssignConfigurationGroupCommand request, CancellationToken cancellationToken)
	{
		var agents = (await context.AgentRepository.GetAsync(request.AgentIds)).Data;
		foreach (var agent in agents)
		{
			agent.ConfigurationGroupId = request.ConfigurationGroupId;
			await context.AgentRepository.EditAsync(agent);
		}

		await context.CommitAsync();

		return new CommandResult(Utilities.ResultStatus.OK);
	}
}
