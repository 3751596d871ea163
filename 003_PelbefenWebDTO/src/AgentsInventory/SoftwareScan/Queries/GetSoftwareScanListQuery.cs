/*
 * Adds an optional AgentId to the base list query for software scans.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.AgentsInventory.SoftwareScan.Queries;

public class GetSoftwareScanListQuery : BaseListQuery
{
    public Guid? AgentId { get; set; }
}
