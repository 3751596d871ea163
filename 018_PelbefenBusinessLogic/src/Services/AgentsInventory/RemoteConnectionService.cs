/*
 * Works out which remote-connection options can be offered for an agent or an asset, returning one
 * RemoteConnectionDto per usable channel. Each DTO carries the address or identifier the client
 * needs and an icon class. GetAgentEnabledConnections runs one IsEnabled check per connection
 * type, and each check queries the agent repository or stored configuration on its own.
 * GetAssetEnabledConnections starts from the linked agent's list, if there is one. It then adds
 * RDP, MeshCommander and TeamViewer entries built from asset data, but only for types the agent
 * list did not already supply.
 */
namespace Pelbefen.BusinessLogic.Services.AgentsInventory;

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

public class RemoteConnectionService
{
    private readonly DAOContext context;

    public RemoteConnectionService(DAOContext context)
    {
        this.context = context;
    }

    /// <summary>
    /// The agent id is nullable: an asset without a linked agent gets only asset-level entries.
    /// </summary>
    public async Task<List<RemoteConnectionDto>> GetAssetEnabledConnections(Guid assetId)
    {
        var agentId = await this.context.AssetRepository.GetAgentIdByAssetId(assetId);

        // The asset is loaded untracked and read only for the IPv4 address and TeamViewer id
        // copied into the entries below.
        DataAccessResult<Pelbefen.Domain.Entities.AssetManagement.Assets.Asset> assetResult = await this.context.AssetRepository.GetAsNoTrackingAsync(assetId);
        Pelbefen.Domain.Entities.AssetManagement.Assets.Asset asset = assetResult.Data.FirstOrDefault();

        var result = new List<RemoteConnectionDto>();
        if (agentId is not null)
        {
            var agentConnections = await this.GetAgentEnabledConnections((Guid)agentId);
            result.AddRange(agentConnections);
        }

        // Agent entries take precedence. If the agent list already holds an RDP entry built from
        // the agent's last IP, the asset's own IPv4 entry is skipped. The asset check only runs
        // when no such entry exists. Example: a Windows agent with a last IP yields one RDP entry
        // carrying that IP, not two.
        var addConnection = !result.Any(x => x.ConnectionType == RemoteConnectionType.RDP);
        if (addConnection)
        {
            addConnection = await this.IsEnabledAssetRDPConnection(assetId);
        }

        if (addConnection)
        {
            result.Add(new RemoteConnectionDto()
            {
                ConnectionType = RemoteConnectionType.RDP,
                AssetId = assetId,
                IP = asset.IPv4Address,
                Icon = "fa-sharp fa-solid fa-desktop-arrow-down"
            });
        }

        // addConnection is reset here, and the same skip-then-check pattern repeats for
        // MeshCommander and TeamViewer, so each of these types appears at most once.
        addConnection = !result.Any(x => x.ConnectionType == RemoteConnectionType.MeshCommander);
        if (addConnection)
        {
            addConnection = await this.IsEnabledAssetMeshCommanderConnection(assetId);
        }

        if (addConnection)
        {
            result.Add(new RemoteConnectionDto()
            {
                ConnectionType = RemoteConnectionType.MeshCommander,
                AssetId = assetId,
                IP = asset.IPv4Address,
                Icon = "fa-sharp fa-regular fa-square-m"
            });
        }

        addConnection = !result.Any(x => x.ConnectionType == RemoteConnectionType.TeamViewer);
        if (addConnection)
        {
            addConnection = await this.IsEnabledAssetTeamViewerConnection(assetId);
        }

        if (addConnection)
        {
            // TeamViewer entries carry the asset's TeamViewer id instead of an IP.
            result.Add(new RemoteConnectionDto()
            {
                ConnectionType = RemoteConnectionType.TeamViewer,
                AssetId = assetId,
                TeamViewerId = asset.TeamViewerId,
                Icon = "fa-sharp fa-solid fa-direction-left-right"
            });
        }

        return result;
    }

    /// <summary>
    /// Entries are appended in a fixed order: ITMAgent, MSRA, VNC, WebRTC, RDP, MeshCommander,
    /// TeamViewer. That is the order the caller receives. The agent is loaded untracked once to
    /// fill ids, IP, network name and logged user, while each check re-queries the repository on
    /// its own.
    /// </summary>
    public async Task<List<RemoteConnectionDto>> GetAgentEnabledConnections(Guid agentId)
    {
        DataAccessResult<Pelbefen.Domain.Entities.AgentsInventory.Agent> agentResult = await this.context.AgentRepository.GetAsNoTrackingAsync(agentId);
        Pelbefen.Domain.Entities.AgentsInventory.Agent agent = agentResult.Data.FirstOrDefault();

        var result = new List<RemoteConnectionDto>(); 
        if (await this.IsEnabledAgentITMAgentConnection(agentId))
        {
            result.Add(new RemoteConnectionDto()
            {
                ConnectionType = RemoteConnectionType.ITMAgent,
                AgentId = agentId,
                ITMAgentId = agent.ITMAgentId,
                Icon = "fa-sharp fa-solid fa-hexagon"                
            });
        }

        if (await this.IsEnabledAgentMSRAConnection(agentId))
        {
            result.Add(new RemoteConnectionDto()
            {
                ConnectionType = RemoteConnectionType.MSRA,
                AgentId = agentId,
                Icon = "fa-brands fa-microsoft"
            });
        }

        if (await this.IsEnabledAgentVNCConnection(agentId))
        {
            result.Add(new RemoteConnectionDto()
            {
                ConnectionType = RemoteConnectionType.VNC,
                AgentId = agentId,
                Icon = "fa-sharp fa-regular fa-square-v"
            });
        }

        if (await this.IsEnabledAgentWebRtcConnection(agentId))
        {
            result.Add(new RemoteConnectionDto()
            {
                ConnectionType = RemoteConnectionType.WebRTC,
                AgentId = agentId,
                Icon = "fa-sharp fa-regular fa-globe-pointer"
            });
        }

        if (await this.IsEnabledAgentRDPConnection(agentId))
        {
            // RDP is the only type here that also carries LoggedUser.
            result.Add(new RemoteConnectionDto()
            {
                ConnectionType = RemoteConnectionType.RDP,
                AgentId = agentId,
                Icon = "fa-sharp fa-solid fa-desktop-arrow-down",
                IP = agent.LastIP,
                NetworkName = agent.NetworkName,
                LoggedUser = agent.LoggedUser
            });
        }

        if (await this.IsEnabledAgentMeshCommanderConnection(agentId))
        {
            result.Add(new RemoteConnectionDto()
            {
                ConnectionType = RemoteConnectionType.MeshCommander,
                AgentId = agentId,
                Icon = "fa-sharp fa-regular fa-square-m",
                IP = agent.LastIP,
                NetworkName = agent.NetworkName
            });
        }

        if (await this.IsEnabledAgentTeamViewerConnection(agentId))
        {
            result.Add(new RemoteConnectionDto()
            {
                ConnectionType = RemoteConnectionType.TeamViewer,
                AgentId = agentId,
                Icon = "fa-sharp fa-solid fa-direction-left-right",
                TeamViewerId = agent.TeamViewerId
            });
        }

        return result;
    }

    public async Task<bool> IsEnabledAgentITMAgentConnection(Guid agentId)
    {
        return await this.context.AgentRepository.IsITMAgent(agentId);
    }

    // works when only PELBEFEN Agent is installed
    public async Task<bool> IsEnabledAgentMSRAConnection(Guid agentId)
    {
        return await this.context.AgentRepository.IsPELBEFENAgent(agentId);
    }

    /// <summary>
    /// Requires a Windows agent and the VNC flag stored as exactly "True". The fallback
    /// false.ToString() is "False", so a missing key leaves VNC off. A lowercase "true" also leaves
    /// it off, because string == is ordinal and case-sensitive.
    /// </summary>
    public async Task<bool> IsEnabledAgentVNCConnection(Guid agentId)
    {
        var enable = await this.context.Configuration.GetValueByKey(ConfigurationKey.RemoteConnectionVncEnableConnection, false.ToString());
        var enableConnection = enable == true.ToString();
        var isWindows = await this.context.AgentRepository.IsWindowsAgent(agentId);

        return isWindows && enableConnection;
    }

    /// <summary>
    /// Same rule as VNC, under its own WebRTC configuration key.
    /// </summary>
    public async Task<bool> IsEnabledAgentWebRtcConnection(Guid agentId)
    {
        var enable = await this.context.Configuration.GetValueByKey(ConfigurationKey.RemoteConnectionWebRtcEnableConnection, false.ToString());
        var enableConnection = enable == true.ToString();
        var isWindows = await this.context.AgentRepository.IsWindowsAgent(agentId);

        return isWindows && enableConnection;
    }

    /// <summary>
    /// No configuration flag is involved: a Windows agent with any non-empty last IP qualifies.
    /// </summary>
    public async Task<bool> IsEnabledAgentRDPConnection(Guid agentId)
    {
        var IP = await this.context.AgentRepository.GetAgentLastIP(agentId);
        var isWindows = await this.context.AgentRepository.IsWindowsAgent(agentId);

        return isWindows && !String.IsNullOrEmpty(IP);
    }

    /// <summary>
    /// Unlike RDP, this needs no Windows check but needs the global integration flag set to "True".
    /// Either a last IP or a network name is enough, so an agent known only by network name still
    /// qualifies.
    /// </summary>
    public async Task<bool> IsEnabledAgentMeshCommanderConnection(Guid agentId)
    {
        var IP = await this.context.AgentRepository.GetAgentLastIP(agentId);
        var networkName = await this.context.AgentRepository.GetAgentNetworkName(agentId);
        var enableIntegration = await this.context.Configuration.GetValueByKey(ConfigurationKey.MeshCommanderEnableIntegration, false.ToString());

        // & evaluates both sides, which for bools gives the same result as &&; all three values
        // are fetched before this line anyway.
        return enableIntegration == true.ToString() & (!String.IsNullOrEmpty(IP) || !String.IsNullOrEmpty(networkName));
    }

    /// <summary>
    /// Any non-empty TeamViewer id enables the entry; there is no platform or configuration check.
    /// </summary>
    public async Task<bool> IsEnabledAgentTeamViewerConnection(Guid agentId)
    {
        var teamViewerId = await this.context.AgentRepository.GetAgentTeamViewerId(agentId);
        return !String.IsNullOrEmpty(teamViewerId);
    }

    /// <summary>
    /// The asset type must allow remote connection and the asset needs a non-empty IPv4 address.
    /// </summary>
    public async Task<bool> IsEnabledAssetRDPConnection(Guid assetId)
    {
        var IP = await this.context.AssetRepository.GetIPv4AddressByAssetId(assetId);
        var hasPossibilityToRemoteConnection = await this.context.AssetRepository.HasAssetTypePossibilityToRemoteConnection(assetId);

        return hasPossibilityToRemoteConnection && !String.IsNullOrEmpty(IP);
    }

    public async Task<bool> IsEnabledAssetMeshCommanderConnection(Guid assetId)
    {
        var hasPossibilityToRemoteConnection = await this.context.AssetRepository.HasAssetTypePossibilityToRemoteConnection(assetId);
        var IP = await this.context.AssetRepository.GetIPv4AddressByAssetId(assetId);
        var enableIntegration = await this.context.Configuration.GetValueByKey(ConfigurationKey.MeshCommanderEnableIntegration, false.ToString());

        // & binds tighter than &&, so this reads (flag & type allows) && IP present, and all three
        // conditions must hold; unlike the agent check, a network name cannot stand in for the IP.
        return enableIntegration == true.ToString() & hasPossibilityToRemoteConnection && !String.IsNullOrEmpty(IP);
    }

    public async Task<bool> IsEnabledAssetTeamViewerConnection(Guid assetId)
    {
        var teamViewerId = await this.context.AssetRepository.GetTeamViewerIdByAssetId(assetId);
        return !String.IsNullOrEmpty(teamViewerId);
    }
}
