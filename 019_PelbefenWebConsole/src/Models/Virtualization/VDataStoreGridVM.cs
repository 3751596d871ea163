/*
 * Configures the datastore grid. The constructor points an AJAX data source at the datastores
 * endpoint, passing the optional element id as route data. GetColumns yields name, capacity and
 * free-space columns read from the terabyte properties of VDataStoreVM.
 */
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;

namespace Pelbefen.Web.Console.Models.Virtualization
{
    public class VDataStoreGridVM : GridReportVM<VDataStoreVM>
    {
        public VDataStoreGridVM(Guid? vIElementId = null) : base("VDataStoresGrid")
        {
            AutoFill = true;
            DataSource = new AjaxGridDataSource(DataSourceActionName.All, DataSourceHelper.VDataStores, routeData: new { vIElementId });
        }

        /// <summary>
        /// Overrides the base so this grid shows no selection checkboxes.
        /// </summary>
        public override bool Checkboxes => false;

        public override IEnumerable<GridColumn> GetColumns()
        {
            yield return new GridDataColumn(nameof(VDataStoreVM.Name));
            yield return new GridDataColumn(nameof(VDataStoreVM.CapacityInTerabytes)).Titled("Capacity [TB]");
            yield return new GridDataColumn(nameof(VDataStoreVM.FreeSpaceInTerabytes)).Titled("Free space [TB]");
        }
    }
}
