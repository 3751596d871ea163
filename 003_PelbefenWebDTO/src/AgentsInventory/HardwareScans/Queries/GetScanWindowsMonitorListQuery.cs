/*
 * List query for scanned Windows monitors, narrowed by an optional agent Guid, scan Guid and
 * organizational structure IDs, all null by default.
 */
using System.Collections.Generic;
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.AgentsInventory.HardwareScans.Queries;

public class GetScanWindowsMonitorListQuery : BaseListQuery
{
    public Guid? AgentId { get; set; }
    public Guid? ScanId { get; set; }

    /// <summary>
    /// Optional organizational structure ID(s).
    /// </summary>
    public List<Guid>? FilterOrganizationalStructures { get; set; } = null;
}
