using Pelbefen.Web.Console.Models.AgentInventory.SoftwareScan;

namespace Pelbefen.Web.Console.Models.AssetManagement.SoftwareScan;

/// <summary>
/// The software summary page: installed applications counted across agents.
/// </summary>
public class SoftwareScanSummaryVM
{
    public ARPApplicationCountGridVM GridARPApplicationCount { get; set; }
}
