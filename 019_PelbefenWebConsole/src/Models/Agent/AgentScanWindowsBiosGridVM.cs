/*
 * Grid definition for an agent's BIOS scan. It shows the Manufacturer and SMIBiosVersion columns
 * with row checkboxes turned off.
 */
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;

namespace Pelbefen.Web.Console.Models.Agent
{
    public class AgentScanWindowsBiosGridVM : GridReportVM<ScanWindowsBiosVM>
    {
        public AgentScanWindowsBiosGridVM () : base ("AgentScanWindowsBiosGrid") { }

        public override bool Checkboxes => false;

        /// <summary>
        /// Rows load from the ScanBios action on the Agents controller, with
        /// getHardwareScanDataParameters passed by name. The property is settable, so a caller can
        /// replace the source.
        /// </summary>
        public override GridDataSource DataSource { get; set; } = new AjaxGridDataSource("ScanBios", "Agents", null, "getHardwareScanDataParameters");

        public override IEnumerable<GridColumn> GetColumns() {
            yield return new GridDataColumn("Manufacturer");
            yield return new GridDataColumn("SMIBiosVersion");
        }
    }
}
