using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.AgentsInventory.SoftwareScan.Queries;

/// <summary>
/// Fetches one software scan by the base query's key.
/// </summary>
public class GetSoftwareScanQuery : BaseQuery
{
}
