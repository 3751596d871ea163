/*
 * Describes the summary grid of scanned network adapters, with ScanWindowsNetworkAdapterVM rows
 * loaded by Ajax from the ScanHardware controller's AllLastScanNetworkAdapters action and
 * getHardwareSummaryGridData passed as the last argument. The columns join adapter fields with
 * values reached through the row's scan, agent, asset and user.
 */
using Pelbefen.Web.Console.Models.Agent;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
using Kendo.Mvc;
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.Console.Models.AgentInventory.HardwareScans
{
    public class ScanNetworkAdaptersSummaryGridVM : GridReportVM<ScanWindowsNetworkAdapterVM>
    {
        public ScanNetworkAdaptersSummaryGridVM() : base("GridScanNetworkAdaptersSummary") { }


        /// <summary>
        /// As an expression-bodied property, each read builds a new data source object rather than
        /// returning a stored one.
        /// </summary>
        public override GridDataSource DataSource => new AjaxGridDataSource("AllLastScanNetworkAdapters", "ScanHardware", null, "getHardwareSummaryGridData");


        public override IEnumerable<GridColumn> GetColumns()
        {
            // nameof yields only the last identifier, so the paths are ScanWindows.ScanDate and
            // ScanWindows.Agent.NetworkName. The row type's ScanDate and Agent only name the
            // segments.
            yield return new GridDataColumn(nameof(ScanWindowsNetworkAdapterVM.ScanWindows) + "." + nameof(ScanWindowsNetworkAdapterVM.ScanDate)).Titled("Scan date").Format(GridDataColumnFormat.ShortDateTime);
            yield return new GridDataColumn(nameof(ScanWindowsNetworkAdapterVM.ScanWindows) + "." + nameof(ScanWindowsNetworkAdapterVM.Agent) + "." + nameof(ScanWindowsNetworkAdapterVM.Agent.NetworkName)).Titled("Agent name");
            // Only name and description are shown from the adapter itself.
            yield return new GridDataColumn(nameof(ScanWindowsNetworkAdapterVM.Name));
            yield return new GridDataColumn(nameof(ScanWindowsNetworkAdapterVM.Description));
            // The remaining columns go through the agent's organizational structure or asset, one
            // or two steps deeper, and all use nullableRefTemplate.
            yield return new GridDataColumn(nameof(ScanWindowsNetworkAdapterVM.ScanWindows) + "." + nameof(ScanWindowsNetworkAdapterVM.Agent) + "." + nameof(ScanWindowsNetworkAdapterVM.Agent.OrganizationalStructure) + "." + nameof(ScanWindowsNetworkAdapterVM.Agent.OrganizationalStructure.Name)).Titled("Organizational structure").Template("nullableRefTemplate");
            yield return new GridDataColumn(nameof(ScanWindowsNetworkAdapterVM.ScanWindows) + "." + nameof(ScanWindowsNetworkAdapterVM.Agent) + "." + nameof(ScanWindowsNetworkAdapterVM.Agent.Asset) + "." + nameof(ScanWindowsNetworkAdapterVM.Agent.Asset.InventoryNo)).Titled("Inventory no.").Template("nullableRefTemplate");
            yield return new GridDataColumn(nameof(ScanWindowsNetworkAdapterVM.ScanWindows) + "." + nameof(ScanWindowsNetworkAdapterVM.Agent) + "." + nameof(ScanWindowsNetworkAdapterVM.Agent.Asset) + "." + nameof(ScanWindowsNetworkAdapterVM.Agent.Asset.UsedBy) + "." + nameof(ScanWindowsNetworkAdapterVM.Agent.Asset.UsedBy.FullName)).Titled("Used by").Template("nullableRefTemplate");
        }
    }
}
