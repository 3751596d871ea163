/*
 * Defines the warehouse list grid over WarehouseVM rows, with auto fill and an AJAX source at the
 * warehouses endpoint.
 */
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;

namespace Pelbefen.Web.Console.Models.Warehouse
{
    public class WarehouseListGridVM : GridReportVM<WarehouseVM>
    {
        public WarehouseListGridVM() : base("WarehouseListGrid")
        {
            AutoFill = true;
            DataSource = new AjaxGridDataSource(DataSourceActionName.All, DataSourceHelper.Warehouses);
        }

        public override IEnumerable<GridColumn> GetColumns()
        {
            // The name column uses the already translated string rather than the
            // TranslationInlineVM, and both the name and the code render through client templates.
            yield return new GridDataColumn("NameTranslated").Template("warehouseListNameTranslatedTemplate");
            yield return new GridDataColumn("Code").Template("warehouseListCodeTemplate");
            yield return new GridDataColumn("DescriptionTranslated");
            // The default flag renders through the shared bit template.
            yield return new GridDataColumn("IsDefault").Template("BitTemplate");
			yield return new GridDataColumn("CreatedDate").Format(GridDataColumnFormat.ShortDateTime);
            // Each row also gets an "Assets in warehouse" action next to update and delete.
            yield return new GridCrudColumn(GridCrudAction.Update | GridCrudAction.Delete)
				.AddAction(new GridAction("Assets in warehouse", "AssetsInWarehouse", "fa-duotone fa-file"));
        }
    }
}
