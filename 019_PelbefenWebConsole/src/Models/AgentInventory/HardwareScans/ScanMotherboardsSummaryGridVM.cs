/*
 * Describes the summary grid of scanned motherboards, with ScanWindowsMotherboardVM rows loaded by
 * Ajax from the ScanHardware controller's AllLastScanMotherboards action and
 * getHardwareSummaryGridData passed as the last argument. The columns pair board fields with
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
    public class ScanMotherboardsSummaryGridVM : GridReportVM<ScanWindowsMotherboardVM>
    {
        public ScanMotherboardsSummaryGridVM() : base("GridScanMotherboardsSummary") { }


        /// <summary>
        /// Being expression-bodied, the property returns a newly built data source object on every
        /// read.
        /// </summary>
        public override GridDataSource DataSource => new AjaxGridDataSource("AllLastScanMotherboards", "ScanHardware", null, "getHardwareSummaryGridData");


        public override IEnumerable<GridColumn> GetColumns()
        {
            // nameof keeps only the final name, so these paths read ScanWindows.ScanDate and
            // ScanWindows.Agent.NetworkName. The row's own ScanDate and Agent members serve only
            // to spell the segments.
            yield return new GridDataColumn(nameof(ScanWindowsMotherboardVM.ScanWindows) + "." + nameof(ScanWindowsMotherboardVM.ScanDate)).Titled("Scan date").Format(GridDataColumnFormat.ShortDateTime);
            yield return new GridDataColumn(nameof(ScanWindowsMotherboardVM.ScanWindows) + "." + nameof(ScanWindowsMotherboardVM.Agent) + "." + nameof(ScanWindowsMotherboardVM.Agent.NetworkName)).Titled("Agent name");
            // Manufacturer, product and serial number come straight from the row with their
            // default titles.
            yield return new GridDataColumn(nameof(ScanWindowsMotherboardVM.Manufacturer));
            yield return new GridDataColumn(nameof(ScanWindowsMotherboardVM.Product));
            yield return new GridDataColumn(nameof(ScanWindowsMotherboardVM.SerialNumber));
            // These three columns reach beyond the agent, through its organizational structure or
            // asset, and each uses nullableRefTemplate.
            yield return new GridDataColumn(nameof(ScanWindowsMotherboardVM.ScanWindows) + "." + nameof(ScanWindowsMotherboardVM.Agent) + "." + nameof(ScanWindowsMotherboardVM.Agent.OrganizationalStructure) + "." + nameof(ScanWindowsMotherboardVM.Agent.OrganizationalStructure.Name)).Titled("Organizational structure").Template("nullableRefTemplate");
            yield return new GridDataColumn(nameof(ScanWindowsMotherboardVM.ScanWindows) + "." + nameof(ScanWindowsMotherboardVM.Agent) + "." + nameof(ScanWindowsMotherboardVM.Agent.Asset) + "." + nameof(ScanWindowsMotherboardVM.Agent.Asset.InventoryNo)).Titled("Inventory no.").Template("nullableRefTemplate");
            yield return new GridDataColumn(nameof(ScanWindowsMotherboardVM.ScanWindows) + "." + nameof(ScanWindowsMotherboardVM.Agent) + "." + nameof(ScanWindowsMotherboardVM.Agent.Asset) + "." + nameof(ScanWindowsMotherboardVM.Agent.Asset.UsedBy) + "." + nameof(ScanWindowsMotherboardVM.Agent.Asset.UsedBy.FullName)).Titled("Used by").Template("nullableRefTemplate");
        }
    }
}
