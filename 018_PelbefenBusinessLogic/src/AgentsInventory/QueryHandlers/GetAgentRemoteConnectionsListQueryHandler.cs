/*
 * Answers a query for an agent's enabled remote connections by building a connection service over
 * the shared database context and returning its list as the command's data with an OK status.
 */
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Services.AgentsInventory;
using Pelbefen.BusinessLogic.Services.Settings;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.AgentsInventory.Queries;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.AgentsInventory.QueryHandlers
{
    public class GetAgentRemoteConnectionsListQueryHandler : IRequestHandler<GetAgentRemoteConnectionsListQuery, ICommandResult>
    {
        private readonly DAOContext context;
        private readonly ConfigurationService configurationService;

        public GetAgentRemoteConnectionsListQueryHandler(DAOContext context,ConfigurationService configurationService)
        {
            this.context = context;
            this.configurationService = configurationService;
        }

        public async Task<ICommandResult> Handle(GetAgentRemoteConnectionsListQuery request, CancellationToken cancellationToken)
        {
            // A new service is created on every request around the injected context, so it reads
            // through the same context instance this handler was given.
            RemoteConnectionService remoteConnectionService = new RemoteConnectionService(context);
            var result = await remoteConnectionService.GetAgentEnabledConnections(request.AgentId);
            // The status is OK whatever the list holds; an empty list comes back with the same OK
            // status, and any exception from the awaited call propagates instead of producing a
            // result.
            return new CommandResult()
            {
                Data = result,
                CommandStatus = Utilities.ResultStatus.OK
            };
        }
    }
}
