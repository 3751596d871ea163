using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.AgentsInventory.AgentTaskScheduledLog.Queries;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.AgentsInventory.QueryHandlers
{
    /// <summary>
    /// The action logs of scheduled agent task runs for the log grids, filtered by run, schedule
    /// or agent.
    /// </summary>
    public class GetAgentTaskScheduledLogInlineListQueryHandler : IRequestHandler<GetAgentTaskScheduledLogInlineListQuery, ICommandResult>
    {
        private readonly DAOContext context;

        public GetAgentTaskScheduledLogInlineListQueryHandler(DAOContext context)
        {
            this.context = context;
        }

        public async Task<ICommandResult> Handle(GetAgentTaskScheduledLogInlineListQuery request, CancellationToken cancellationToken)
        {
            return new CommandResult(await context.AgentTaskScheduledActionLogRepository.GetAllForGrid(request));
        }
    }
}
