using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.AgentsInventory;

/// <summary>
/// A remote action available for an agent.
/// </summary>
public class RemoteOperationDto : BaseDto
{
    public RemoteOperationType OperationType { get; set; }
    public Guid? AgentId { get; set; }
    public int? ITMAgentId { get; set; }
    public string Icon { get; set; }
}
