/*
 * Answers a query for an agent's enabled remote operations. Each call builds an operation service
 * over the database context and the configuration override service, asks it for the agent's
 * enabled operations, and returns that list with an OK status.
 */
using Microsoft.Extensions.Configuration;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Services.AgentsInventory;
using Pelbefen.BusinessLogic.Services.Settings;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.AgentsInventory.Queries;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.AgentsInventory.QueryHandlers
{
    public class GetAgentRemoteOperationsListQueryHandler : IRequestHandler<GetAgentRemoteOperationsListQuery, ICommandResult>
    {
        private readonly DAOContext context;
        private readonly ConfigurationService configurationService;
        /// <summary>
        /// Passed into every operation service this handler builds, alongside the context.
        /// </summary>
        private readonly ConfigurationOverrideService configurationOverrideService;

        public GetAgentRemoteOperationsListQueryHandler(DAOContext context, ConfigurationService configurationService,ConfigurationOverrideService configurationOverrideService)
        {
            this.context = context;
            this.configurationService = configurationService;
            this.configurationOverrideService = configurationOverrideService;

        }

        public async Task<ICommandResult> Handle(GetAgentRemoteOperationsListQuery request, CancellationToken cancellationToken)
        {
            // Built fresh on each call with the same context and override service the handler
            // received, so no service-level state carries over between requests.
            RemoteOperationService remoteOperationService = new RemoteOperationService(context, configurationOverrideService);
            var result = await remoteOperationService.GetAgentEnabledOperations(request.AgentId);
            // OK is set without inspecting the result; an exception from the awaited service call
            // propagates rather than yielding a result.
            return new CommandResult()
            {
                Data = result,
                CommandStatus = Utilities.ResultStatus.OK
            };
        }
    }
}
