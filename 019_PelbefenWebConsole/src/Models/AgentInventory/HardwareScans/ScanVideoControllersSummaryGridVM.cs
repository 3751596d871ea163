/*
 * Describes the summary grid of scanned video controllers, with ScanWindowsVideoControllerVM rows
 * loaded by Ajax from the ScanHardware controller's AllLastScanVideoControllers action and
 * getHardwareSummaryGridData passed as the last argument. The columns combine controller fields
 * with values reached through the row's scan, agent, asset and user.
 */
using Pelbefen.Web.Console.Models.Agent;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
using Kendo.Mvc;
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.Console.Models.AgentInventory.HardwareScans
{
    public class ScanVideoControllersSummaryGridVM : GridReportVM<ScanWindowsVideoControllerVM>
    {
        public ScanVideoControllersSummaryGridVM() : base("GridScanVideoControllersSummary") { }


        /// <summary>
        /// Being expression-bodied, the property creates a new data source object every time it is
        /// read.
        /// </summary>
        public override GridDataSource DataSource => new AjaxGridDataSource("AllLastScanVideoControllers", "ScanHardware", null, "getHardwareSummaryGridData");


        public override IEnumerable<GridColumn> GetColumns()
        {
            // Since nameof returns just the final identifier, these paths come out as
            // ScanWindows.ScanDate and ScanWindows.Agent.NetworkName. The row's own ScanDate and
            // Agent members only provide the segment names.
            yield return new GridDataColumn(nameof(ScanWindowsVideoControllerVM.ScanWindows) + "." + nameof(ScanWindowsVideoControllerVM.ScanDate)).Titled("Scan date").Format(GridDataColumnFormat.ShortDateTime);
            yield return new GridDataColumn(nameof(ScanWindowsVideoControllerVM.ScanWindows) + "." + nameof(ScanWindowsVideoControllerVM.Agent) + "." + nameof(ScanWindowsVideoControllerVM.Agent.NetworkName)).Titled("Agent name");
            yield return new GridDataColumn(nameof(ScanWindowsVideoControllerVM.Name));
            yield return new GridDataColumn(nameof(ScanWindowsVideoControllerVM.Description));
            // Memory and video mode are shown as the row holds them, with no format set here.
            yield return new GridDataColumn(nameof(ScanWindowsVideoControllerVM.MemoryInGB));
            yield return new GridDataColumn(nameof(ScanWindowsVideoControllerVM.DisplayVideoMode));
            // These three columns reach through the agent's organizational structure or asset and
            // use nullableRefTemplate.
            yield return new GridDataColumn(nameof(ScanWindowsVideoControllerVM.ScanWindows) + "." + nameof(ScanWindowsVideoControllerVM.Agent) + "." + nameof(ScanWindowsVideoControllerVM.Agent.OrganizationalStructure) + "." + nameof(ScanWindowsVideoControllerVM.Agent.OrganizationalStructure.Name)).Titled("Organizational structure").Template("nullableRefTemplate");
            yield return new GridDataColumn(nameof(ScanWindowsVideoControllerVM.ScanWindows) + "." + nameof(ScanWindowsVideoControllerVM.Agent) + "." + nameof(ScanWindowsVideoControllerVM.Agent.Asset) + "." + nameof(ScanWindowsVideoControllerVM.Agent.Asset.InventoryNo)).Titled("Inventory no.").Template("nullableRefTemplate");
            yield return new GridDataColumn(nameof(ScanWindowsVideoControllerVM.ScanWindows) + "." + nameof(ScanWindowsVideoControllerVM.Agent) + "." + nameof(ScanWindowsVideoControllerVM.Agent.Asset) + "." + nameof(ScanWindowsVideoControllerVM.Agent.Asset.UsedBy) + "." + nameof(ScanWindowsVideoControllerVM.Agent.Asset.UsedBy.FullName)).Titled("Used by").Template("nullableRefTemplate");
        }
    }
}
