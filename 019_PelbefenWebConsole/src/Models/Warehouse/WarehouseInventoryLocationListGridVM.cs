/*
 * Defines the inventory location grid, with auto fill and an AJAX source at the locations
 * endpoint.
 */
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;

namespace Pelbefen.Web.Console.Models.Warehouse
{
    public class WarehouseInventoryLocationListGridVM : GridReportVM<WarehouseInventoryLocationListVM>
    {
        public WarehouseInventoryLocationListGridVM() : base("WarehouseInventoryLocationListGrid")
        {
            AutoFill = true;
            DataSource = new AjaxGridDataSource(DataSourceActionName.All, DataSourceHelper.WarehouseInventoryLocations);
        }

        public override IEnumerable<GridColumn> GetColumns()
        {
            yield return new GridDataColumn("WarehouseName");
            // The name column renders through a client template instead of plain text.
            yield return new GridDataColumn("Name").Template("warehouseInventoryLocationNameTemplate");
            yield return new GridDataColumn("CreatedDate").Format(GridDataColumnFormat.ShortDateTime);
            // Besides update and delete, each row gets an action labelled "Assets in Location",
            // bound to AssetsInLocation and shown with a file icon.
            yield return new GridCrudColumn(GridCrudAction.Update | GridCrudAction.Delete)
				.AddAction(new GridAction("Assets in Location", "AssetsInLocation", "fa-duotone fa-file"));
        }
    }
}
