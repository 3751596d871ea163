/*
 * Describes the summary grid of scanned disk drives, with ScanWindowsDiskDriveVM rows loaded by
 * Ajax from the ScanHardware controller's AllLastDiskDrives action and getHardwareSummaryGridData
 * passed as its last argument. The columns mix drive fields with values reached through each row's
 * scan and its agent, asset and user.
 */
using Pelbefen.Web.Console.Models.Agent;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
using Kendo.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.Console.Models.AgentInventory.HardwareScans
{
    public class ScanDiskDrivesSummaryGridVM : GridReportVM<ScanWindowsDiskDriveVM>
    {
        public ScanDiskDrivesSummaryGridVM() : base("GridScanWindowsDiskDrivesSummary") { }


        /// <summary>
        /// Because the property is expression-bodied, every read of DataSource builds a new data
        /// source object instead of keeping one.
        /// </summary>
        public override GridDataSource DataSource => new AjaxGridDataSource("AllLastDiskDrives", "ScanHardware", null, "getHardwareSummaryGridData");


        public override IEnumerable<GridColumn> GetColumns()
        {
            // nameof yields only the final identifier, so the paths read ScanWindows.ScanDate and
            // ScanWindows.Agent.NetworkName. The row type's ScanDate and Agent members only supply
            // segment names. The date is shown in short date-time format.
            yield return new GridDataColumn(nameof(ScanWindowsDiskDriveVM.ScanWindows) + "." + nameof(ScanWindowsDiskDriveVM.ScanDate)).Titled("Scan date").Format(GridDataColumnFormat.ShortDateTime);
            yield return new GridDataColumn(nameof(ScanWindowsDiskDriveVM.ScanWindows) + "." + nameof(ScanWindowsDiskDriveVM.Agent) + "." + nameof(ScanWindowsDiskDriveVM.Agent.NetworkName)).Titled("Agent name");
            yield return new GridDataColumn(nameof(ScanWindowsDiskDriveVM.Name));
            yield return new GridDataColumn(nameof(ScanWindowsDiskDriveVM.Description));
            yield return new GridDataColumn(nameof(ScanWindowsDiskDriveVM.Model));
            // The size column shows DisplaySizeInGB as given, with no format set here.
            yield return new GridDataColumn(nameof(ScanWindowsDiskDriveVM.DisplaySizeInGB));
            // This column and the two after it reach one or two references past the agent, through
            // its organizational structure or its asset, and all three use nullableRefTemplate.
            yield return new GridDataColumn(nameof(ScanWindowsDiskDriveVM.ScanWindows) + "." + nameof(ScanWindowsDiskDriveVM.Agent) + "." + nameof(ScanWindowsDiskDriveVM.Agent.OrganizationalStructure) + "." + nameof(ScanWindowsDiskDriveVM.Agent.OrganizationalStructure.Name)).Titled("Organizational structure").Template("nullableRefTemplate");
            yield return new GridDataColumn(nameof(ScanWindowsDiskDriveVM.ScanWindows) + "." + nameof(ScanWindowsDiskDriveVM.Agent) + "." + nameof(ScanWindowsDiskDriveVM.Agent.Asset) + "." + nameof(ScanWindowsDiskDriveVM.Agent.Asset.InventoryNo)).Titled("Inventory no.").Template("nullableRefTemplate");
            yield return new GridDataColumn(nameof(ScanWindowsDiskDriveVM.ScanWindows) + "." + nameof(ScanWindowsDiskDriveVM.Agent) + "." + nameof(ScanWindowsDiskDriveVM.Agent.Asset) + "." + nameof(ScanWindowsDiskDriveVM.Agent.Asset.UsedBy) + "." + nameof(ScanWindowsDiskDriveVM.Agent.Asset.UsedBy.FullName)).Titled("Used by").Template("nullableRefTemplate");
        }
    }
}
