/*
 * Defines the warehouse inventory grid over WarehouseInventoryListVM rows, loaded through an AJAX
 * data source at the inventories endpoint with no route filters.
 */
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;

namespace Pelbefen.Web.Console.Models.Warehouse
{
    public class WarehouseInventoryListGridVM : GridReportVM<WarehouseInventoryListVM>
    {
        public WarehouseInventoryListGridVM() : base("WarehouseInventoryListGrid")
        {
            // Unlike the warehouse and location grids, this grid does not set AutoFill.
            DataSource = new AjaxGridDataSource(DataSourceActionName.All, DataSourceHelper.WarehouseInventories);
        }

        public override IEnumerable<GridColumn> GetColumns()
        {
            // The compiler does not tie plain string names like this one to
            // WarehouseInventoryListVM, unlike the nameof columns, so renaming a property leaves
            // these strings unchanged.
            yield return new GridDataColumn("ProductIdentifier");
            yield return new GridDataColumn("ProductName").Template("warehouseInventoryItemNameTemplate");
            yield return new GridDataColumn("QuantityOnHand");
            // Money columns use the culture's standard numeric format with group separators.
            yield return new GridDataColumn(nameof(WarehouseInventoryListVM.NetPrice)).Format("{0:n}");
            yield return new GridDataColumn("VATRate");
            yield return new GridDataColumn(nameof(WarehouseInventoryListVM.GrossPrice)).Format("{0:n}");
            yield return new GridDataColumn(nameof(WarehouseInventoryListVM.NetValue)).Format("{0:n}");
            yield return new GridDataColumn(nameof(WarehouseInventoryListVM.GrossValue)).Format("{0:n}");
            yield return new GridDataColumn("CreatedDate").Format(GridDataColumnFormat.ShortDateTime);
            yield return new GridDataColumn("WarehouseName");
            // The last column offers only the read action.
            yield return new GridCrudColumn(GridCrudAction.Read);
        }
    }
}
