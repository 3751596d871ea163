/*
 * Defines the grid of product rows with location, quantities and prices, over
 * WarehouseInventoryRelationVM rows from the relations endpoint, plus a select variant. The three
 * constructors differ in key and filters: the default key with no filters, the default key with
 * filter route data, or a caller's key with filters. WarehouseInventoryRelationSelectGridVM reuses
 * the keyed form and turns off row-click details and URL state.
 */
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;

namespace Pelbefen.Web.Console.Models.Warehouse
{
    public class WarehouseInventoryRelationGridVM : GridReportVM<WarehouseInventoryRelationVM>
	{
        public WarehouseInventoryRelationGridVM() : base("WarehouseInventoryRelationGrid")
		{
			DataSource = new AjaxGridDataSource(DataSourceActionName.All, DataSourceHelper.WarehouseInventoryRelations);
		}

		/// <summary>
		/// Chains to the default constructor, then replaces its unfiltered data source with one
		/// that carries onlyNonAssetProducts and warehouseInventoryId as route values.
		/// </summary>
		public WarehouseInventoryRelationGridVM(bool onlyNonAssetProducts, Guid? warehouseInventoryId) : this()
		{
			DataSource = new AjaxGridDataSource(DataSourceActionName.All, DataSourceHelper.WarehouseInventoryRelations, routeData: new { onlyNonAssetProducts, warehouseInventoryId });
		}

		/// <summary>
		/// Skips the default constructor so that the caller's key is used; the data source is built
		/// the same way as in the two-argument form.
		/// </summary>
		public WarehouseInventoryRelationGridVM(string key, bool onlyNonAssetProducts, Guid? warehouseInventoryId) : base(key)
		{
			DataSource = new AjaxGridDataSource(DataSourceActionName.All, DataSourceHelper.WarehouseInventoryRelations, routeData: new { onlyNonAssetProducts, warehouseInventoryId });
		}

		public override IEnumerable<GridColumn> GetColumns()
        {
            yield return new GridDataColumn(nameof(WarehouseInventoryRelationVM.ProductName)); 
            yield return new GridDataColumn(nameof(WarehouseInventoryRelationVM.WarehouseInventoryLocationName)).Template("warehouseInventoryRelationLocationNameTemplate");
			yield return new GridDataColumn(nameof(WarehouseInventoryRelationVM.QuantityOnHand));
			yield return new GridDataColumn(nameof(WarehouseInventoryRelationVM.NetPrice)).Format("{0:n}");
			yield return new GridDataColumn(nameof(WarehouseInventoryRelationVM.VATRate));
			yield return new GridDataColumn(nameof(WarehouseInventoryRelationVM.GrossPrice)).Format("{0:n}");
			yield return new GridDataColumn(nameof(WarehouseInventoryRelationVM.NetValue)).Format("{0:n}");
			yield return new GridDataColumn(nameof(WarehouseInventoryRelationVM.GrossValue)).Format("{0:n}");
			yield return new GridDataColumn(nameof(WarehouseInventoryRelationVM.CreatedDate)).Format(GridDataColumnFormat.ShortDateTime);
		}
    }
    public class WarehouseInventoryRelationSelectGridVM : WarehouseInventoryRelationGridVM
    {
		public WarehouseInventoryRelationSelectGridVM(string key, bool onlyNonAssetProducts, Guid? warehouseInventoryId) : base(key, onlyNonAssetProducts, warehouseInventoryId)
        {
            // Clicking a row opens no details, and the grid state is not written into the URL.
            RowClickDetails = false;
            PersistStateToUrl = false;
		}
	}
}
