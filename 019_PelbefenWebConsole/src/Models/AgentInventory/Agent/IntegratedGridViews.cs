/*
 * Defines four grids of hardware scan results: monitors, motherboards, network adapters and video
 * controllers. Each class hands its own grid name to GridReportVM and turns off row checkboxes.
 * Each also supplies an AjaxGridDataSource built from a per-grid string (ScanMonitor,
 * ScanMotherboard, ScanNetworkAdapter, ScanVideoController) plus the shared "Agents" and
 * "getHardwareScanDataParameters" strings. GetColumns lists the fields to show, one GridDataColumn
 * per name, with no CRUD column.
 */
using System.Collections.Generic;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.Agent;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Models.Others;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;

namespace Pelbefen.Web.Console.Models.AgentInventory.Agent
{
    /* MONITOR */
    public class AgentScanWindowsMonitorGridVM : GridReportVM<ScanWindowsMonitorVM>
    {
        public AgentScanWindowsMonitorGridVM()
            : base("AgentScanWindowsMonitorGrid")
        {
        }

        /// <summary>
        /// The getter builds a new data source object on every read rather than caching one.
        /// </summary>
        public override GridDataSource DataSource
        {
            get
            {
                return new AjaxGridDataSource("ScanMonitor", "Agents", null, "getHardwareScanDataParameters");
            }
        }
        /// <summary>
        /// Overridden to false so this grid shows no selection checkboxes.
        /// </summary>
        public override bool Checkboxes
        {
            get
            {
                return false;
            }
        }
        /// <summary>
        /// This is an iterator, so columns are created lazily each time the sequence is enumerated,
        /// in the order yielded.
        /// </summary>
        public override IEnumerable<GridColumn> GetColumns()
        {
            yield return new GridDataColumn("Name");
            yield return new GridDataColumn("Description");
            yield return new GridDataColumn("ScreenWidth");
            yield return new GridDataColumn("ScreenHeight");
        }
    }

    public class AgentScanWindowsMotherboardGridVM : GridReportVM<ScanWindowsMotherboardVM>
    {
        public AgentScanWindowsMotherboardGridVM()
            : base("AgentScanWindowsMotherboardGrid")
        {
        }

        public override GridDataSource DataSource
        {
            get
            {
                // Follows the same pattern as the monitor grid; only the first string and the
                // columns differ.
                return new AjaxGridDataSource("ScanMotherboard", "Agents", null, "getHardwareScanDataParameters");
            }
        }
        public override bool Checkboxes
        {
            get
            {
                return false;
            }
        }
        public override IEnumerable<GridColumn> GetColumns()
        {
            yield return new GridDataColumn("Manufacturer");
            yield return new GridDataColumn("Product");
            yield return new GridDataColumn("SerialNumber");
        }
    }
    /* NETWORK ADAPTER */
    public class AgentScanWindowsNetworkAdapterGridVM : GridReportVM<ScanWindowsNetworkAdapterVM>
    {
        public AgentScanWindowsNetworkAdapterGridVM()
            : base("AgentScanWindowsNetworkAdapterGrid")
        {
        }

        public override GridDataSource DataSource
        {
            get
            {
                return new AjaxGridDataSource("ScanNetworkAdapter", "Agents", null, "getHardwareScanDataParameters");
            }
        }
        public override bool Checkboxes
        {
            get
            {
                return false;
            }
        }
        /// <summary>
        /// This is the shortest column set of the four grids: just Name and Description.
        /// </summary>
        public override IEnumerable<GridColumn> GetColumns()
        {
            yield return new GridDataColumn("Name");
            yield return new GridDataColumn("Description");
        }
    }
    /* VIDEO CONTROLLER */
    public class AgentScanWindowsVideoControllerGridVM : GridReportVM<ScanWindowsVideoControllerVM>
    {
        public AgentScanWindowsVideoControllerGridVM()
            : base("AgentScanWindowsVideoControllerGrid")
        {
        }

        public override GridDataSource DataSource
        {
            get
            {
                return new AjaxGridDataSource("ScanVideoController", "Agents", null, "getHardwareScanDataParameters");
            }
        }
        public override bool Checkboxes
        {
            get
            {
                return false;
            }
        }
        public override IEnumerable<GridColumn> GetColumns()
        {
            yield return new GridDataColumn("Name");
            yield return new GridDataColumn("Description");
            // MemoryInGB is only a column name here; no conversion to gigabytes happens in this
            // class.
            yield return new GridDataColumn("MemoryInGB");
            yield return new GridDataColumn("DisplayVideoMode");
        }
    }
}
