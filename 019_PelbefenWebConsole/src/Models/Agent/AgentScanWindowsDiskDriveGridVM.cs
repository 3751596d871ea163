/*
 * Grid definition for an agent's disk drive scan. It lists name, description, model and
 * DisplaySizeInGB, with row checkboxes turned off.
 */
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Resources;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;

namespace Pelbefen.Web.Console.Models.Agent
{
    public class AgentScanWindowsDiskDriveGridVM : GridReportVM<ScanWindowsDiskDriveVM>
    {
        public AgentScanWindowsDiskDriveGridVM () : base ("AgentScanWindowsDiskDriveGrid") { }

        /// <summary>
        /// This is a read-only expression, so every read builds a fresh AjaxGridDataSource for
        /// ScanDiskDrives on the Agents controller. Unlike the settable data sources on the sibling
        /// scan grids, a caller cannot replace it.
        /// </summary>
        public override GridDataSource DataSource => new AjaxGridDataSource("ScanDiskDrives", "Agents", null, "getHardwareScanDataParameters");

        public override bool Checkboxes => false;

        public override IEnumerable<GridColumn> GetColumns() {
            yield return new GridDataColumn("Name");
            yield return new GridDataColumn("Description");
            yield return new GridDataColumn("Model");
            yield return new GridDataColumn("DisplaySizeInGB");
        }
    }

}
