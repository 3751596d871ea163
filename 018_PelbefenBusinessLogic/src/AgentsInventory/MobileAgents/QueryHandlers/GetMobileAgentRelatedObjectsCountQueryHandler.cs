/*
 * Returns the count of objects related to a mobile agent. It passes the agent id to the agent
 * repository and wraps the answer in a CommandResult, with no mapping and no error handling, so
 * repository exceptions propagate to the caller.
 */
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.Web.DTO.AgentsInventory.MobileAgents.Queries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.DataAccess.Core.Context;

namespace Pelbefen.BusinessLogic.AgentsInventory.MobileAgents.QueryHandlers
{
    public class GetMobileAgentRelatedObjectsCountQueryHandler : IRequestHandler<GetMobileAgentRelatedObjectsCountQuery, ICommandResult>
    {
        private readonly DAOContext context;

        public GetMobileAgentRelatedObjectsCountQueryHandler(DAOContext context)
        {
            this.context = context;
        }

        public async Task<ICommandResult> Handle(GetMobileAgentRelatedObjectsCountQuery request, CancellationToken cancellationToken)
        {
            return new CommandResult(await context.AgentRepository.GetMobileAgentRelatedObjectsCountQuery(request.AgentId));
        }
    }
}
