using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.AgentsInventory.SoftwareScan.Commands;

/// <summary>
/// Software scan sent by a Windows agent. Agent_id is the agent's own numeric id, used to find
/// the agent when PelbefenAgentId is not given.
/// </summary>
public class CreateWindowsSoftwareScanCommand : CreateCommand
{
    public int Agent_id { get; set; }
    public Guid? PelbefenAgentId { get; set; }
    public List<ScanArpPutDataDto> ARP { get; set; } = new();
}
