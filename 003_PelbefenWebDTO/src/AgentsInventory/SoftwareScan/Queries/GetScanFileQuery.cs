using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.AgentsInventory.SoftwareScan.Queries;

/// <summary>
/// Fetches one scan file entry by the base query's key.
/// </summary>
public class GetScanFileQuery : BaseQuery
{
}
