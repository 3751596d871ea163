using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.AgentsInventory.SoftwareScan.Queries;

/// <summary>
/// Versions of one program (ApplicationName, any case) in the latest scans, with their counts;
/// an empty name lists all programs.
/// </summary>
public class GetARPApplicationWithVersionGroupedListQuery : BaseListQuery
{
    public string? ApplicationName { get; set; }
}
