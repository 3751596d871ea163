/*
 * User account scan entry that also carries an agent Guid, which may be null.
 */
#nullable enable

namespace Pelbefen.Web.DTO.AgentsInventory.HardwareScans;

public class ScanWindowsUserAccountWithAgentDto : ScanWindowsUserAccountDto
{
    public Guid? AgentId { get; set; }
}
