/*
 * Answers whether a mobile agent is in a given connectivity state by passing the agent id and
 * connectivity type from the query to the agent repository.
 */
using MediatR;
using Pelbefen.Web.DTO.AgentsInventory.MobileAgents.Queries;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.AgentsInventory.MobileAgents.QueryHandlers
{
    public class GetMobileAgentConnectivityStateQueryHandler : IRequestHandler<GetMobileAgentConnectivityStateQuery, ICommandResult>
    {
        private readonly DAOContext context;

        public GetMobileAgentConnectivityStateQueryHandler(DAOContext context)
        {
            this.context = context;
        }

        public async Task<ICommandResult> Handle(GetMobileAgentConnectivityStateQuery request, CancellationToken cancellationToken)
        {
            var repoResult = await context.AgentRepository.GetConnectivityState(request.AgentId, request.ConnectivityType);
            // The single boolean is wrapped in a one-element list, so Data always holds exactly
            // one entry. The status is set to OK here because this path is reached only when the
            // repository call did not throw.
            return new CommandResult()
            {
                Data = new List<bool>()
                {
                    repoResult
                },
                CommandStatus = Utilities.ResultStatus.OK
            };
        }
    }
}
