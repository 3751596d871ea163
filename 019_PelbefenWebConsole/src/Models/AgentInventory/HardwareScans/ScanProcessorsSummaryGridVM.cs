/*
 * Defines the grid of the latest processor scans across agents. The base constructor receives the
 * grid name, DataSource points the grid at the ScanHardware action that returns rows by Ajax, and
 * GetColumns yields the column list. Each row is a ScanWindowsProcessorVM.
 */
using Pelbefen.Web.Console.Models.Agent;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;

namespace Pelbefen.Web.Console.Models.AgentInventory.HardwareScans
{
    /// <summary>
    /// Grid of the latest processor scans across agents, with the agent and its organizational
    /// structure, inventory number and user.
    /// </summary>
    public class ScanProcessorsSummaryGridVM : GridReportVM<ScanWindowsProcessorVM>
    {
        public ScanProcessorsSummaryGridVM() : base("GridScanWindowsProcessorsSummary") { }

        /// <summary>
        /// Loads rows from ScanHardware/AllLastScanProcessors and calls the getHardwareSummaryGridData script for
        /// extra request data.
        /// </summary>
        public override GridDataSource DataSource => new AjaxGridDataSource("AllLastScanProcessors", "ScanHardware", null, "getHardwareSummaryGridData");

        /// <summary>
        /// The yield order is the column order, and the sequence is rebuilt lazily on each
        /// enumeration.
        /// </summary>
        public override IEnumerable<GridColumn> GetColumns()
        {
            yield return new GridDataColumn("ScanWindows.ScanDate").Titled("Scan date").Format(GridDataColumnFormat.ShortDateTime);
            yield return new GridDataColumn("ScanWindows.Agent.NetworkName").Titled("Agent name");
            // Columns built with nameof follow a rename of the ScanWindowsProcessorVM property at
            // compile time. The string paths such as "ScanWindows.Agent.NetworkName" must be
            // updated by hand.
            yield return new GridDataColumn(nameof(ScanWindowsProcessorVM.Name));
            yield return new GridDataColumn(nameof(ScanWindowsProcessorVM.Manufacturer));
            yield return new GridDataColumn(nameof(ScanWindowsProcessorVM.NumberOfLogicalProcessors));
            yield return new GridDataColumn(nameof(ScanWindowsProcessorVM.L2CacheSize));
            yield return new GridDataColumn(nameof(ScanWindowsProcessorVM.L3CacheSize));
            // These three deep paths through OrganizationalStructure and Asset are rendered with
            // nullableRefTemplate instead of the default cell.
            yield return new GridDataColumn("ScanWindows.Agent.OrganizationalStructure.Name").Titled("Organizational structure").Template("nullableRefTemplate");
            yield return new GridDataColumn("ScanWindows.Agent.Asset.InventoryNo").Titled("Inventory no.").Template("nullableRefTemplate");
            yield return new GridDataColumn("ScanWindows.Agent.Asset.UsedBy.FullName").Titled("Used by").Template("nullableRefTemplate");
        }
    }
}
