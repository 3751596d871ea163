/*
 * List query for scanned Windows user accounts, with an optional agent Guid as its only filter.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.AgentsInventory.HardwareScans.Queries;

public class GetScanWindowsUserAccountListQuery : BaseListQuery
{
    public Guid? AgentId { get; set; }
}
