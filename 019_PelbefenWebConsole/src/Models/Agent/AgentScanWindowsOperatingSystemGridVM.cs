/*
 * Grid definition for an agent's operating system scan. It shows only name and description, with
 * row checkboxes turned off.
 */
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Resources;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;

namespace Pelbefen.Web.Console.Models.Agent
{
    public class AgentScanWindowsOperatingSystemGridVM : GridReportVM<ScanWindowsOperatingSystemVM>
    {
        public AgentScanWindowsOperatingSystemGridVM () : base ("AgentScanWindowsOperatingSystemGrid") { }

        /// <summary>
        /// Loads from ScanOperatingSystem on the Agents controller. It names
        /// getHardwareScanDataParameters, the same parameter function the other hardware scan grids
        /// pass.
        /// </summary>
        public override GridDataSource DataSource { get; set; } = new AjaxGridDataSource("ScanOperatingSystem", "Agents", null, "getHardwareScanDataParameters");

        public override bool Checkboxes => false;

        public override IEnumerable<GridColumn> GetColumns() {
            yield return new GridDataColumn("Name");
            yield return new GridDataColumn("Description");
        }
    }
}
