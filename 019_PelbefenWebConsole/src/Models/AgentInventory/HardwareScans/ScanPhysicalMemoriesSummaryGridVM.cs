/*
 * Defines the grid of the latest physical memory scans across agents. The base constructor
 * receives the grid name, DataSource tells the grid which action to fetch rows from by Ajax, and
 * GetColumns yields the columns. Each row is a ScanWindowsPhysicalMemoryVM, reached through its
 * scan and agent.
 */
using Pelbefen.Web.Console.Models.Agent;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;

namespace Pelbefen.Web.Console.Models.AgentInventory.HardwareScans
{
    /// <summary>
    /// Grid of the latest physical memory scans across agents, with the agent and its organizational
    /// structure, inventory number and user.
    /// </summary>
    public class ScanPhysicalMemoriesSummaryGridVM : GridReportVM<ScanWindowsPhysicalMemoryVM>
    {
        public ScanPhysicalMemoriesSummaryGridVM() : base("GridScanWindowsPhysicalMemoriesSummary") { }

        /// <summary>
        /// Loads rows from ScanHardware/AllLastScanPhysicalMemories and calls the getHardwareSummaryGridData script for
        /// extra request data.
        /// </summary>
        public override GridDataSource DataSource => new AjaxGridDataSource("AllLastScanPhysicalMemories", "ScanHardware", null, "getHardwareSummaryGridData");

        /// <summary>
        /// Columns are produced lazily with yield return, so the order of the statements is the
        /// order of the columns, and the sequence is rebuilt on each enumeration.
        /// </summary>
        public override IEnumerable<GridColumn> GetColumns()
        {
            // Dotted string paths reach into each row's related scan and agent, and they are not
            // checked at compile time. The nameof columns bind to the row's own properties and
            // follow a rename.
            yield return new GridDataColumn("ScanWindows.ScanDate").Titled("Scan date").Format(GridDataColumnFormat.ShortDateTime);
            yield return new GridDataColumn("ScanWindows.Agent.NetworkName").Titled("Agent name");
            yield return new GridDataColumn(nameof(ScanWindowsPhysicalMemoryVM.BankLabel));
            yield return new GridDataColumn(nameof(ScanWindowsPhysicalMemoryVM.Manufacturer));
            // Capacity shows the raw stored number, not DisplayCapacityInMB.
            yield return new GridDataColumn(nameof(ScanWindowsPhysicalMemoryVM.Capacity));
            yield return new GridDataColumn(nameof(ScanWindowsPhysicalMemoryVM.Speed));
            yield return new GridDataColumn(nameof(ScanWindowsPhysicalMemoryVM.PartNumber));
            yield return new GridDataColumn(nameof(ScanWindowsPhysicalMemoryVM.SerialNumber));
            // Only the columns that reach through OrganizationalStructure or Asset use
            // nullableRefTemplate; the scan and agent columns above do not.
            yield return new GridDataColumn("ScanWindows.Agent.OrganizationalStructure.Name").Titled("Organizational structure").Template("nullableRefTemplate");
            yield return new GridDataColumn("ScanWindows.Agent.Asset.InventoryNo").Titled("Inventory no.").Template("nullableRefTemplate");
            yield return new GridDataColumn("ScanWindows.Agent.Asset.UsedBy.FullName").Titled("Used by").Template("nullableRefTemplate");
        }
    }
}
