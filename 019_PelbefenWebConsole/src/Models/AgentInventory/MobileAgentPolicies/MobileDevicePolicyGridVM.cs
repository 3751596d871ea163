/*
 * Defines the grid that lists mobile device policies: MobileDevicePolicyVM rows loaded through
 * Ajax, with a templated Name column, a Description column and edit and delete actions.
 */
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;

namespace Pelbefen.Web.Console.Models.AgentInventory.MobileAgentPolicies
{
    public class MobileDevicePolicyGridVM : GridReportVM<MobileDevicePolicyVM>
    {
        public MobileDevicePolicyGridVM() : base("GridMobileDevicePolicies")
        {
        }

        /// <summary>
        /// A new data source object is built on every read of this property.
        /// </summary>
        public override GridDataSource DataSource => new AjaxGridDataSource("All", "MobileDevicePolicies");

        public override IEnumerable<GridColumn> GetColumns()
        {
            yield return new GridDataColumn("Name").Template("MobileAgentPolicyNameTemplate");
            yield return new GridDataColumn("Description");
            yield return new GridCrudColumn(GridCrudAction.Update | GridCrudAction.Delete);
        }
    }
}
