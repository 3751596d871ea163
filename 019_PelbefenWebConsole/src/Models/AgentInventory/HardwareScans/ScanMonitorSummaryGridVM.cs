/*
 * Describes the summary grid of scanned monitors, with ScanWindowsMonitorVM rows loaded by Ajax
 * from the ScanHardware controller's AllLastScanMonitors action and getHardwareSummaryGridData
 * passed as the last argument. The columns combine monitor fields with values reached through the
 * row's scan, agent, asset and user.
 */
using Pelbefen.Web.Console.Models.Agent;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
using Kendo.Mvc;
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.Console.Models.AgentInventory.HardwareScans
{
    public class ScanMonitorSummaryGridVM : GridReportVM<ScanWindowsMonitorVM>
    {
        public ScanMonitorSummaryGridVM() : base("GridScanMonitorsSummary") { }


        /// <summary>
        /// It is expression-bodied, so each read of DataSource creates a new data source object.
        /// </summary>
        public override GridDataSource DataSource => new AjaxGridDataSource("AllLastScanMonitors", "ScanHardware", null, "getHardwareSummaryGridData");


        public override IEnumerable<GridColumn> GetColumns()
        {
            // Only the last identifier of a nameof is kept, so the paths become
            // ScanWindows.ScanDate and ScanWindows.Agent.NetworkName, and the row type's own
            // members just name the segments.
            yield return new GridDataColumn(nameof(ScanWindowsMonitorVM.ScanWindows) + "." + nameof(ScanWindowsMonitorVM.ScanDate)).Titled("Scan date").Format(GridDataColumnFormat.ShortDateTime);
            yield return new GridDataColumn(nameof(ScanWindowsMonitorVM.ScanWindows) + "." + nameof(ScanWindowsMonitorVM.Agent) + "." + nameof(ScanWindowsMonitorVM.Agent.NetworkName)).Titled("Agent name");
            yield return new GridDataColumn(nameof(ScanWindowsMonitorVM.Name));
            yield return new GridDataColumn(nameof(ScanWindowsMonitorVM.Description));
            // Width and height are separate columns, shown as plain values with no format.
            yield return new GridDataColumn(nameof(ScanWindowsMonitorVM.ScreenWidth));
            yield return new GridDataColumn(nameof(ScanWindowsMonitorVM.ScreenHeight));
            // The last three columns go past the agent into its organizational structure or its
            // asset, and each uses nullableRefTemplate.
            yield return new GridDataColumn(nameof(ScanWindowsMonitorVM.ScanWindows) + "." + nameof(ScanWindowsMonitorVM.Agent) + "." + nameof(ScanWindowsMonitorVM.Agent.OrganizationalStructure) + "." + nameof(ScanWindowsMonitorVM.Agent.OrganizationalStructure.Name)).Titled("Organizational structure").Template("nullableRefTemplate");
            yield return new GridDataColumn(nameof(ScanWindowsMonitorVM.ScanWindows) + "." + nameof(ScanWindowsMonitorVM.Agent) + "." + nameof(ScanWindowsMonitorVM.Agent.Asset) + "." + nameof(ScanWindowsMonitorVM.Agent.Asset.InventoryNo)).Titled("Inventory no.").Template("nullableRefTemplate");
            yield return new GridDataColumn(nameof(ScanWindowsMonitorVM.ScanWindows) + "." + nameof(ScanWindowsMonitorVM.Agent) + "." + nameof(ScanWindowsMonitorVM.Agent.Asset) + "." + nameof(ScanWindowsMonitorVM.Agent.Asset.UsedBy) + "." + nameof(ScanWindowsMonitorVM.Agent.Asset.UsedBy.FullName)).Titled("Used by").Template("nullableRefTemplate");
        }
    }
}
