/*
 * Copies a remote-connection DTO into a view model that holds the connection type, its icon and
 * the addressing details of the agent or asset.
 */
using Pelbefen.Shared.AgentsInventory;
using Pelbefen.Web.DTO.AgentsInventory;

namespace Pelbefen.Web.Console.Models.AgentInventory.WindowsAgent
{
    public class RemoteConnectionVM
    {
        /// <summary>
        /// This is the only constructor, so an instance always needs a non-null DTO. Because the
        /// agent, asset and agent-number ids are nullable, a connection can lack any of them.
        /// </summary>
        public RemoteConnectionVM(RemoteConnectionDto dto)
        {
            ConnectionType = dto.ConnectionType;
            AgentId = dto.AgentId;
            AssetId = dto.AssetId;
            Icon = dto.Icon;
            ITMAgentId = dto.ITMAgentId;
            IP = dto.IP;
            NetworkName = dto.NetworkName;
            LoggedUser = dto.LoggedUser;
            TeamViewerId = dto.TeamViewerId;
        }
        public RemoteConnectionType ConnectionType { get; set; }
        public Guid? AgentId { get; set; }
        public int? ITMAgentId { get; set; }
        public Guid? AssetId { get; set; }
        public string Icon { get; set; }
        public string IP { get; set; }
        public string NetworkName { get; set; }
        public string LoggedUser { get; set; }
        public string TeamViewerId { get; set; }
    }
}
