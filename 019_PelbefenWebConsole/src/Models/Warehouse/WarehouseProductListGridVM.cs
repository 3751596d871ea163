/*
 * Configures the warehouse product grid over ProductVM rows loaded through the All action of the
 * WarehouseProducts source, with no default sort set. Only the localized constructor fills the
 * status and unit select lists. The parameterless one leaves them null, so the Unit and Status
 * foreign columns then receive null lists.
 */
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.Extensions.Localization;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Models.Product;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.Console.Models.Warehouse
{
    public class WarehouseProductListGridVM : GridReportVM<ProductVM>
    {
        public SelectList? AvailableProductStatuses { get; set; }
        public SelectList? AvailableProductUnits { get; set; }
        public WarehouseProductListGridVM() : base("WarehouseProductListGrid")
        {
            AutoFill = true;
            DataSource = new AjaxGridDataSource(
                "All",
                "WarehouseProducts"
            );
        }

        public WarehouseProductListGridVM(IStringLocalizer localizer) : base("WarehouseProductListGrid")
        {

            // Labels are localized and paired with values 0 to 3; SelectList reads the items'
            // Value and Text properties.
            AvailableProductStatuses = new SelectList(new List<SelectListItem> {
                new SelectListItem(localizer["Unpublished"], "0"),
                new SelectListItem(localizer["In stock"], "1"),
                new SelectListItem(localizer["Out of stock"], "2"),
                new SelectListItem(localizer["Discontinued"], "3")
            }, "Value", "Text");


            AvailableProductUnits = new SelectList(new System.Collections.Generic.List<SelectListItem>()
            {
                new SelectListItem(localizer["pc."], "0"),
                new SelectListItem(localizer["m"], "1"),
                new SelectListItem(localizer["kg"], "2"),

            }, "Value", "Text");


            AutoFill = true;
            DataSource = new AjaxGridDataSource(
                "All",
                "WarehouseProducts"
            );
        }


        public override IEnumerable<GridColumn> GetColumns()
        {
            // Binds a nested property path, so it gets an explicit title.
            yield return new GridDataColumn("ProductType.NameTranslated").Titled("Product type").Template("nullableRefTemplate");
            yield return new GridDataColumn("Identifier");
            yield return new GridDataColumn("NameTranslated").Template("warehouseProductListNameTranslatedTemplate");
            yield return new GridForeignColumn("Unit", AvailableProductUnits);
            yield return new GridDataColumn("NetPrice").Format("{0:n}");
            yield return new GridDataColumn("VATRate");
            yield return new GridDataColumn("GrossPrice").Format("{0:n}");
            yield return new GridForeignColumn("Status", AvailableProductStatuses).Template("warehouseProductListStatusTemplate");
            yield return new GridDataColumn("CreatedDate").Format(GridDataColumnFormat.ShortDateTime);
            // DescriptionTranslated is kept in the column set but hidden from view.
            yield return new GridDataColumn("DescriptionTranslated").Hide();

            // The flags combine only Update and Delete, leaving out the other CRUD actions, and a
            // Documents action with a file icon is added.
            yield return new GridCrudColumn(GridCrudAction.Update | GridCrudAction.Delete)
            .AddAction(new GridAction("Documents", "Documents", "fa-duotone fa-file"));
        }
    }
}
