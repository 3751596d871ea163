/*
 * Answers the query directly from the scheduled task repository instead of going through a shared
 * base handler: the whole request goes to GetAllForGrid, and the awaited result is wrapped in a
 * CommandResult.
 */
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.AgentsInventory.AgentTaskScheduled.Queries;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.AgentsInventory.QueryHandlers
{
    /// <summary>
    /// The scheduled runs of agent task definitions for the task definitions grid.
    /// </summary>
    public class GetAgentTaskScheduledInlineListQueryHandler : IRequestHandler<GetAgentTaskScheduledInlineListQuery, ICommandResult>
    {
        /// <summary>
        /// The only dependency; the handler keeps no other state between requests.
        /// </summary>
        private readonly DAOContext context;

        public GetAgentTaskScheduledInlineListQueryHandler(DAOContext context)
        {
            this.context = context;
        }

        public async Task<ICommandResult> Handle(GetAgentTaskScheduledInlineListQuery request, CancellationToken cancellationToken)
        {
            return new CommandResult(await context.AgentTaskScheduledRepository.GetAllForGrid(request));
        }
    }
}
