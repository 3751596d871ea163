/*
 * Describes the grid that lists mobile device profiles: its element id, the source it loads rows
 * from, and the columns it shows. A new data source object is built on each read of DataSource.
 */
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
using System.Collections.Generic;

namespace Pelbefen.Web.Console.Models.AgentInventory.MobileAgentProfiles
{
    public class MobileDeviceProfileGridVM : Common.GridReportVM<MobileDeviceProfileVM>
    {
        public MobileDeviceProfileGridVM() : base("GridMobileDeviceProfiles")
        {
        }

        public override GridDataSource DataSource
        {
            get { return new AjaxGridDataSource("All", "MobileDeviceProfiles", null, ""); }
        }

        /// <summary>
        /// Columns are yielded in display order. The name cell is rendered with the
        /// MobileAgentProfileNameTemplate template. The last column offers update and delete,
        /// combined as flags.
        /// </summary>
        public override IEnumerable<GridColumn> GetColumns()
        {
            yield return new GridDataColumn("Name").Template("MobileAgentProfileNameTemplate");
            yield return new GridDataColumn("Description");
            yield return new GridCrudColumn(GridCrudAction.Update | GridCrudAction.Delete);
        }
    }
}
