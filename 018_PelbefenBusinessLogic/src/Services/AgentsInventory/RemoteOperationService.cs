/*
 * Lists the remote operations an agent supports, one RemoteOperationDto per operation with the
 * agent's ITMAgentId and an icon class. The agent type splits the result. An ITM agent is offered
 * only WakeOnLan, because IsOperationEnabled returns false for ITM agents before looking anything
 * up. Any other agent can be offered chat, file transfer, command line and MSI install, each gated
 * by a per-agent configuration override read through ConfigurationOverrideService. Asset queries
 * forward to the asset's linked agent.
 */
namespace Pelbefen.BusinessLogic.Services.AgentsInventory;

using Pelbefen.BusinessLogic.Services.Settings;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories;
using Pelbefen.Domain.Entities.AgentsInventory;
using Pelbefen.Domain.Entities.Settings;
using Pelbefen.Shared;
using Pelbefen.Shared.AgentsInventory;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.AgentsInventory;
using Pelbefen.Web.DTO.Settings.ConfigurationOverrides.Queries;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;

public class RemoteOperationService
{
    private readonly DAOContext context;
    private readonly ConfigurationOverrideService configurationOverrideService;

    public RemoteOperationService(DAOContext context, ConfigurationOverrideService configurationOverrideService)
    {
        this.context = context;
        this.configurationOverrideService = configurationOverrideService;
    }

    /// <summary>
    /// Operations exist only through an agent: an asset with no linked agent yields an empty list.
    /// </summary>
    public async Task<List<RemoteOperationDto>> GetAssetEnabledOperations(Guid assetId)
    {
        var agentId = await this.context.AssetRepository.GetAgentIdByAssetId(assetId);
        var result = new List<RemoteOperationDto>();

        if (agentId is not null)
        {
            var agentConnections = await this.GetAgentEnabledOperations((Guid)agentId);
            result.AddRange(agentConnections);
        }

        return result;
    }

    public async Task<List<RemoteOperationDto>> GetAgentEnabledOperations(Guid agentId)
    {
        DataAccessResult<Pelbefen.Domain.Entities.AgentsInventory.Agent> agentResult = await this.context.AgentRepository.GetAsNoTrackingAsync(agentId);
        Pelbefen.Domain.Entities.AgentsInventory.Agent agent = agentResult.Data.FirstOrDefault();

        var result = new List<RemoteOperationDto>();
        // An unknown agent id yields an empty list before any check runs.
        if (agent == null)
        {
            return result;
        }

        // WakeOnLan is decided by IsITMAgent alone, with no override lookup, and is listed first.
        if (await this.IsEnabledAgentWakeOnLanOperation(agentId))
        {
            result.Add(new RemoteOperationDto()
            {
                OperationType = RemoteOperationType.WakeOnLan,
                AgentId = agentId,
                ITMAgentId = agent.ITMAgentId,
                Icon = "fa-sharp fa-solid fa-hexagon"
            });
        }

        if (await this.IsOperationEnabled(agentId, RemoteOperationType.ChatWithUser))
        {
            result.Add(new RemoteOperationDto()
            {
                OperationType = RemoteOperationType.ChatWithUser,
                AgentId = agentId,
                ITMAgentId = agent.ITMAgentId,
                Icon = "fa-sharp fa-solid fa-comment"
            });
        }

        if (await this.IsOperationEnabled(agentId, RemoteOperationType.FileTransfer))
        {
            result.Add(new RemoteOperationDto()
            {
                OperationType = RemoteOperationType.FileTransfer,
                AgentId = agentId,
                ITMAgentId = agent.ITMAgentId,
                Icon = "fa-sharp fa-solid fa-folder-arrow-down"
            });
        }

        if (await this.IsOperationEnabled(agentId, RemoteOperationType.RemoteCommandLine))
        {
            result.Add(new RemoteOperationDto()
            {
                OperationType = RemoteOperationType.RemoteCommandLine,
                AgentId = agentId,
                ITMAgentId = agent.ITMAgentId,
                Icon = "fa-sharp fa-solid fa-rectangle-terminal"
            });
        }

        if (await this.IsOperationEnabled(agentId, RemoteOperationType.MSIInstall))
        {
            result.Add(new RemoteOperationDto()
            {
                OperationType = RemoteOperationType.MSIInstall,
                AgentId = agentId,
                ITMAgentId = agent.ITMAgentId,
                Icon = "fa-sharp fa-solid fa-box-open"
            });
        }

        return result;
    }

    public async Task<bool> IsEnabledAgentWakeOnLanOperation(Guid agentId)
    {
        return await this.context.AgentRepository.IsITMAgent(agentId);
    }

    // works when only PELBEFEN Agent is installed
    public async Task<bool> IsOperationEnabled(Guid agentId, RemoteOperationType operationType)
    {
        // ITM agents are refused every operation routed through this method, so for one agent
        // WakeOnLan and the override-gated operations never appear together.
        var isPGAgent = await context.AgentRepository.IsITMAgent(agentId);

        if (isPGAgent)
        {
            return false;
        }

        string configurationOverrideKey;
        // Each gated operation maps to one override key. A type with no key here, such as
        // WakeOnLan, falls through to the default and is reported enabled.
        switch (operationType)
        {
            case RemoteOperationType.ChatWithUser:
                configurationOverrideKey = "AgentGeneralChatEnabled";
                break;
            case RemoteOperationType.FileTransfer:
                configurationOverrideKey = "AgentRemoteManagementFileTransferEnabled";
                break;
            case RemoteOperationType.RemoteCommandLine:
                configurationOverrideKey = "AgentRemoteManagementRemoteCommandLineEnabled";
                break;
            case RemoteOperationType.MSIInstall:
                configurationOverrideKey = "AgentRemoteManagementMsiInstallationEnabled";
                break;
            default:
                configurationOverrideKey = null;
                break;
        }

        if (configurationOverrideKey == null)
        {
            return true;
        }

        // The query is scoped to this agent and asks for the single key; only the first returned
        // item's value is used.
        var configuration = await this.configurationOverrideService.GetConfiguration(new GetConfigurationOverrideListQuery()
        {
            AgentId = agentId,
            ConfigurationKeys = new List<string>(1) { configurationOverrideKey }
        });

        var configurationValue = configuration.FirstOrDefault()?.Value;

        // Only the exact lowercase string "true" enables the operation; no override row, a null
        // value, "True" or "false" all give false. This differs from the connection flags in
        // RemoteConnectionService, which match "True".
        return configurationValue == "true";
    }
}
