using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.AgentsInventory.SoftwareScan;

/// <summary>
/// One software scan of an agent; its programs are ScanArpDto rows with this scan's id.
/// </summary>
public class ScanSoftwareDto : BaseDto
{
    public Guid Id { get; set; }
    public Guid AgentId { get; set; }
    public DateTime? ScanDate { get; set; }
}
