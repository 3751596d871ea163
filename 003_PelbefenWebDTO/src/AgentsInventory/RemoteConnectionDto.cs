using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.AgentsInventory;

/// <summary>
/// A way to connect to a machine that is available for an agent or asset.
/// </summary>
public class RemoteConnectionDto : BaseDto
{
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
