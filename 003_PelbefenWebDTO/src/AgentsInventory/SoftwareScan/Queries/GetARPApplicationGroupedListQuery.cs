using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.AgentsInventory.SoftwareScan.Queries;

/// <summary>
/// Program names of the latest scans with the number of scans that list each.
/// </summary>
public class GetARPApplicationGroupedListQuery : BaseListQuery
{
}
