using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.AgentsInventory.SoftwareScan.Queries;

/// <summary>
/// Programs of a software scan. The first filter set, in the order AgentId (its latest scan),
/// ScanId, ScanARPId, GroupingName, decides the list; with none set, the latest scans of all
/// agents are listed.
/// </summary>
public class GetScanArpListQuery : BaseListQuery
{
    public Guid? AgentId { get; set; }
    public Guid? ScanId { get; set; }
    public Guid? ScanARPId { get; set; }
    public string? GroupingName { get; set; }
    public List<Guid>? FilterOrganizationalStructures { get; set; }
}
