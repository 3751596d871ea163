/*
 * Builds the agent desktop configuration for the calling agent. It resolves the caller's agent id,
 * takes the configuration keys from the agent-desktop template, asks ConfigurationOverrideService
 * for the values of those keys for that agent, and packs the result into one
 * AgentDesktopConfigurationDto returned with status OK.
 */
using Pelbefen.Utilities;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.Settings;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.ConfigurationTemplates;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.Configuration;
using Pelbefen.Web.DTO.Settings.Configuration.Queries;
using Pelbefen.Web.DTO.Settings.ConfigurationOverrides.Queries;

namespace Pelbefen.BusinessLogic.Settings.Configuration.QueryHandlers;

public class GetAgentDesktopConfigurationQueryHandler(
    DAOContext context,
    ICallingUserService callingUserService,
    ConfigurationOverrideService configurationOverrideService,
    
    ConfigurationTemplateFactory configurationTemplateFactory)
    : IRequestHandler<GetAgentDesktopConfigurationQuery, ICommandResult>
{
    public async Task<ICommandResult> Handle(GetAgentDesktopConfigurationQuery request,
        CancellationToken cancellationToken)
    {
        var agentId = await callingUserService.GetAgentIdAsync(context);
        ConfigurationTemplate template = configurationTemplateFactory.CreateForAgentDesktop();
       

        // The template's keys limit which settings are fetched, and the agent id is sent with them
        // so the service can answer for this agent.
        var configurations = await configurationOverrideService.GetConfiguration(new GetConfigurationOverrideListQuery
        {
            AgentId = agentId,
            ConfigurationKeys = template.GetKeys()
        });

        // ToDictionary throws if the service returns the same key twice, so each key must appear
        // only once.
        var configValues = configurations.ToDictionary(x => x.Key, x => x.Value);
       
        return new CommandResult
        {
            Data = new[] {AgentDesktopConfigurationDto.FromValues(configValues)},
            CommandStatus = ResultStatus.OK
        };
    }
}
