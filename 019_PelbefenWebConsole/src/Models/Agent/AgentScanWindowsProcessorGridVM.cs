/*
 * Grid definition for an agent's processor scan. It shows name, description, logical processor
 * count and L2 and L3 cache sizes, with row checkboxes turned off.
 */
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Resources;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;

namespace Pelbefen.Web.Console.Models.Agent
{
    public class AgentScanWindowsProcessorGridVM : GridReportVM<ScanWindowsProcessorVM>
    {
        public AgentScanWindowsProcessorGridVM () : base ("AgentScanWindowsProcessorGrid") { }

        /// <summary>
        /// Rows load from ScanProcessors on the Agents controller. Like the other scan grids, it
        /// passes getHardwareScanDataParameters and can be replaced through the setter.
        /// </summary>
        public override GridDataSource DataSource { get; set; } = new AjaxGridDataSource("ScanProcessors", "Agents", null, "getHardwareScanDataParameters");

        public override bool Checkboxes => false;

        public override IEnumerable<GridColumn> GetColumns() {
            yield return new GridDataColumn("Name");
            yield return new GridDataColumn("Description");
            yield return new GridDataColumn("NumberOfLogicalProcessors");
            yield return new GridDataColumn("DisplayL2CacheSize");
            yield return new GridDataColumn("DisplayL3CacheSize");
        }
    }
}
