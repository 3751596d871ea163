using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.AgentsInventory.SoftwareScan.Queries;

/// <summary>
/// Files of a file scan: of one scan (ScanId), of an agent's latest scan (AgentId), or of the
/// latest scans of all agents, optionally only those in the given organizational structures.
/// </summary>
public class GetScanFileListQuery : BaseListQuery
{
    public Guid? AgentId { get; set; }
    public Guid? ScanId { get; set; }
    public List<Guid>? FilterOrganizationalStructures { get; set; }
}
