using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.AgentsInventory.SoftwareScan.Queries;

/// <summary>
/// Fetches one scan arp entry by the base query's key.
/// </summary>
public class GetScanArpQuery : BaseQuery
{
}
