/*
 * Looks up the remote-access ID stored for an agent, keyed by its ITM agent id, and returns it as
 * a one-item list with an OK status.
 */
using MediatR;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.AgentsInventory.Queries;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.AgentsInventory.QueryHandlers
{
    public class GetAgentTeamViewerIdQueryHandler : IRequestHandler<GetAgentTeamViewerIdQuery, ICommandResult>
    {
        private readonly DAOContext context;

        public GetAgentTeamViewerIdQueryHandler(DAOContext context)
        {
            this.context = context;
        }

        public async Task<ICommandResult> Handle(GetAgentTeamViewerIdQuery request, CancellationToken cancellationToken)
        {
            var teamViewerId = await context.AgentRepository.GetAgentTeamViewerIdByITMId(request.ITMAgentId);
            // The value is always wrapped in a list of one; if the repository returns null, the
            // list holds a single null entry rather than being empty.
            return new CommandResult()
            {
                Data = new List<string> { teamViewerId },
                CommandStatus = ResultStatus.OK
            };
        }
    }
}
