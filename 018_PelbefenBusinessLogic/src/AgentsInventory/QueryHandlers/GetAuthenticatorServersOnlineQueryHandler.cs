/*
 * Builds the list of authentication server addresses reachable through Windows agents that are
 * connected right now. It opens a context for the query's DralaDexId, finds configuration groups
 * where AgentModulesAuthenticationServerEnabled is set, loads the Windows agents in those groups,
 * and asks IAgentHubService which of them are connected. For each distinct configuration group
 * with at least one connected agent it reads the base address and port settings and joins them as
 * address:port. The context is created for each call rather than injected, so the finally block
 * disposes it on every exit path.
 */
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.BusinessLogic.Services.Settings;
using Pelbefen.BusinessLogic.Services.AgentsInventory;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.AgentsInventory;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.AgentsInventory.DesktopRemote;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.AgentsInventory.Queries;
using Pelbefen.Web.DTO.Common.Commands;
using System.Linq;


namespace Pelbefen.BusinessLogic.AgentsInventory.QueryHandlers
{
    public class GetAuthenticatorServersOnlineQueryHandler : IRequestHandler<GetAuthenticatorServersOnlineQuery, ICommandResult>
    {
        private readonly DAOContextFactory contextFactory;
        private readonly ConfigurationService configurationService;
        private readonly IAgentHubService agentHubService;

        public GetAuthenticatorServersOnlineQueryHandler(
            DAOContextFactory contextFactory,
            ConfigurationService configurationService,
            IAgentHubService agentHubService)
        {
            this.contextFactory = contextFactory;
            this.configurationService = configurationService;
            this.agentHubService = agentHubService;
        }

        public async Task<ICommandResult> Handle(GetAuthenticatorServersOnlineQuery request, CancellationToken cancellationToken)
        {
            var context = contextFactory.CreateContextForHorizon(request.DralaDexId, Pelbefen.Shared.LanguageCode.EN_US);

            try
            {
                var configurationGroupPriorityList = await context.ConfigurationGroup.GetAllWithEnabledConfigurationIds("AgentModulesAuthenticationServerEnabled");
                var agentsData = await context.AgentRepository.GetWindowsAgentByConfigurationGroups(configurationGroupPriorityList);

                // Only the agent ids go to the hub service; its answer is matched back against
                // agentsData by id in the next step.
                var connectedAgentIds = this.agentHubService.GetConnectedAgentIds(agentsData.Data.Select(x => x.Id).ToList());

                // Distinct makes each group's settings be read once even when several of its
                // agents are connected. Example: agents A and B in group G1, both connected, and C
                // in G2, offline, give [G1].
                var connectedWorkingGroupIdList = agentsData.Data.Where(x => connectedAgentIds.Contains(x.Id))
                    .Select(x => x.ConfigurationGroupId)
                    .Distinct()
                    .ToList();

                List<string> serverNames = new List<string>();

                foreach (var groupId in connectedWorkingGroupIdList) {

                    string? serverName = await this.configurationService.GetConfigurationValue(context, "AgentModulesAuthenticationServerBaseAddress", groupId);
                    string? serverPort = await this.configurationService.GetConfigurationValue(context, "AgentModulesAuthenticationServerPort", groupId);

                    // A group without a base address is skipped. The port is not checked;
                    // concatenating a null string yields an empty string, so address srv with no
                    // port becomes "srv:".
                    if (serverName != null)
                    {
                        serverNames.Add(serverName + ":" + serverPort);
                    }
                }

                // Distinct on the names drops duplicates when different groups point at the same
                // address and port.
                return new CommandResult(ResultStatus.OK)
                {
                    Data = serverNames.Distinct().ToList()
                };
            }
            finally
            {
                context?.Dispose();
            }
        }
    }
}
