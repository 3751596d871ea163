/*
 * Grid definition for an agent's physical memory scan. It shows name, description, bank label,
 * capacity and speed per row, loads over AJAX and has row checkboxes turned off.
 */
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Resources;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;

namespace Pelbefen.Web.Console.Models.Agent
{
    public class AgentScanWindowsPhysicalMemoryGridVM : GridReportVM<ScanWindowsPhysicalMemoryVM>
    {
        public AgentScanWindowsPhysicalMemoryGridVM () : base ("AgentScanWindowsPhysicalMemoryGrid") { }

        /// <summary>
        /// The data source targets ScanPhysicalMemory on the Agents controller. It is initialized
        /// here but settable, so a caller may swap in a different source after construction.
        /// </summary>
        public override GridDataSource DataSource { get; set; } = new AjaxGridDataSource("ScanPhysicalMemory", "Agents", null, "getHardwareScanDataParameters");

        public override bool Checkboxes => false;

        public override IEnumerable<GridColumn> GetColumns() {
            yield return new GridDataColumn("Name");
            yield return new GridDataColumn("Description");
            yield return new GridDataColumn("BankLabel");
            yield return new GridDataColumn("DisplayCapacityInMB");
            yield return new GridDataColumn("DisplaySpeed");
        }
    }

}
