/*
 * Sets one registration status on a batch of agents and saves every change in a single commit. The
 * request is a BadRequest when the id list is empty, when the status is not a defined
 * AgentRegistrationStatus value, or when it is Completed, so Completed cannot be set through this
 * handler. Moving agents back to NotStarted also clears each agent's stored registration password
 * hash.
 */
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AgentsInventory;
using Pelbefen.Shared.AgentsInventory;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.AgentsInventory.Commands;
using Pelbefen.Web.DTO.Common.Commands;
using System.Linq;

namespace Pelbefen.BusinessLogic.AgentsInventory.CommandHandlers
{
    public class ChangeAgentRegistrationStatusCommandHandler : IRequestHandler<ChangeAgentRegistrationStatusCommand, ICommandResult>
    {
        private readonly DAOContext context;

        public ChangeAgentRegistrationStatusCommandHandler(DAOContext context)
        {
            this.context = context;
        }

        public async Task<ICommandResult> Handle(ChangeAgentRegistrationStatusCommand request, CancellationToken cancellationToken)
        {
            if (request.AgentIds.Count == 0 || !Enum.IsDefined(typeof(AgentRegistrationStatus), request.RegistrationStatus) || request.RegistrationStatus == AgentRegistrationStatus.Completed)
            {
                return new CommandResult(ResultStatus.BadRequest);
            }

            // Duplicates are dropped so that the count check below compares like with like: ids
            // [a, a, b] become [a, b], so two agents are expected, and if only a is found the
            // result is NotFound before any agent is edited.
            var agentIds = request.AgentIds.Distinct().ToList();
            var agents = (await context.AgentRepository.GetAsync(agentIds)).Data;
            if (agents.Count != agentIds.Count)
            {
                return new CommandResult(ResultStatus.NotFound);
            }

            foreach (var agent in agents)
            {
                agent.RegistrationStatus = request.RegistrationStatus;
                if (request.RegistrationStatus == AgentRegistrationStatus.NotStarted)
                {
                    agent.RegistrationPasswordHash = null;
                }

                await context.AgentRepository.EditAsync(agent);
            }

            await context.CommitAsync();
            return new CommandResult(ResultStatus.OK);
        }
    }
}
