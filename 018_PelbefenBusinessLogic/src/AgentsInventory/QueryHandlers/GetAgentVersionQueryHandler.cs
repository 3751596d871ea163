/*
 * Returns an agent's version string, read from the agent repository by agent id, as a one-item
 * list with an OK status.
 */
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.AgentsInventory.Queries;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.AgentsInventory.QueryHandlers
{
    public class GetAgentVersionQueryHandler :
        IRequestHandler<GetAgentVersionQuery, ICommandResult>
    {
        private readonly DAOContext context;

        public GetAgentVersionQueryHandler(DAOContext context)
        {
            this.context = context;
        }

        public async Task<ICommandResult> Handle(GetAgentVersionQuery request, CancellationToken cancellationToken)
        {
            var version = await context.AgentRepository.GetAgentVersion(request.AgentId);
            // The list shape is kept even when the repository returns null, in which case the list
            // holds one null entry.
            return new CommandResult()
            {
                Data = new List<string> { version },
                CommandStatus = Utilities.ResultStatus.OK
            };
        }
    }
}
