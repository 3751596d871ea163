using Pelbefen.Web.Console.Models.Agent;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;

namespace Pelbefen.Web.Console.Models.AgentInventory.HardwareScans
{
    /// <summary>
    /// Grid of the latest BIOS scans across agents, with the agent and its organizational
    /// structure, inventory number and user.
    /// </summary>
    public class ScanBiosSummaryGridVM : GridReportVM<ScanWindowsBiosVM>
    {
        public ScanBiosSummaryGridVM() : base("GridScanWindowsBiosSummary") { }

        /// <summary>
        /// Loads rows from ScanHardware/AllLastScanBioses and calls the getHardwareSummaryGridData script for
        /// extra request data.
        /// </summary>
        public override GridDataSource DataSource => new AjaxGridDataSource("AllLastScanBioses", "ScanHardware", null, "getHardwareSummaryGridData");

        public override IEnumerable<GridColumn> GetColumns()
        {
            yield return new GridDataColumn("ScanWindows.ScanDate").Titled("Scan date").Format(GridDataColumnFormat.ShortDateTime);
            yield return new GridDataColumn("ScanWindows.Agent.NetworkName").Titled("Agent name");
            yield return new GridDataColumn(nameof(ScanWindowsBiosVM.Name));
            yield return new GridDataColumn(nameof(ScanWindowsBiosVM.Manufacturer));
            yield return new GridDataColumn(nameof(ScanWindowsBiosVM.SMBIOSBIOSVersion));
            yield return new GridDataColumn("ScanWindows.Agent.OrganizationalStructure.Name").Titled("Organizational structure").Template("nullableRefTemplate");
            yield return new GridDataColumn("ScanWindows.Agent.Asset.InventoryNo").Titled("Inventory no.").Template("nullableRefTemplate");
            yield return new GridDataColumn("ScanWindows.Agent.Asset.UsedBy.FullName").Titled("Used by").Template("nullableRefTemplate");
        }
    }
}
