/*
 * Answers an agent's registration status request. It opens a context for the tenant named by
 * DralaDexId, loads the agent, checks the individual password against the stored hash, and returns
 * a signed result built from the agent's Id, its current RegistrationStatus and the request's
 * Challenge. A missing agent and a wrong password raise the same UnauthorizedAccessException, so
 * the caller cannot tell them apart.
 */
using MediatR;
using Pelbefen.BusinessLogic.Services.AgentsInventory;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AgentsInventory;
using Pelbefen.Shared;
using Pelbefen.Utilities;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.AgentsInventory;
using Pelbefen.Web.DTO.AgentsInventory.Commands;
using System.Linq;

namespace Pelbefen.BusinessLogic.AgentsInventory.CommandHandlers
{
    public class GetAgentRegistrationStatusCommandHandler : IRequestHandler<GetAgentRegistrationStatusCommand, AgentRegistrationResultDto>
    {
        private readonly DAOContextFactory contextFactory;

        public GetAgentRegistrationStatusCommandHandler(DAOContextFactory contextFactory)
        {
            this.contextFactory = contextFactory;
        }

        public async Task<AgentRegistrationResultDto> Handle(GetAgentRegistrationStatusCommand request, CancellationToken cancellationToken)
        {
            // Resolve to the tenant database up-front so BOTH the individual-password
            // verification below and the rest of the handler read the tenant's agent
            // (RegistrationPasswordHash).
            using var context = contextFactory.CreateContextForHorizon(request.DralaDexId);
            var agent = (await context.AgentRepository.GetAsync(request.AgentId, new DataQuery())).Data.FirstOrDefault();
            if (agent == null || !AgentRegistrationCredentialService.VerifyPassword(request.IndividualPassword, agent.RegistrationPasswordHash))
            {
                throw new UnauthorizedAccessException("Invalid agent registration credential.");
            }

            return await AgentRegistrationCredentialService.CreateSignedResultAsync(context, agent.Id, agent.RegistrationStatus, request.Challenge);
        }
    }
}
