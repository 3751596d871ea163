/*
 * Configures the warehouse document list grid. Rows are WarehouseDocumentListVM loaded through the
 * All action of the WarehouseDocuments source, with productId passed in a route value object; two
 * constructors also sort by CreatedDate descending. The localized constructors fill the type and
 * status select lists that the two foreign columns in GetColumns receive, so InitDictionaries must
 * run before GetColumns or those columns get null lists. The class also exposes fixed names,
 * events and labels for a confirm command and a cancel command over selected documents.
 */
using System.Collections.Generic;
using Kendo.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
using System;

namespace Pelbefen.Web.Console.Models.Warehouse
{
    public class WarehouseDocumentListGridVM : GridReportVM<WarehouseDocumentListVM>, IPelbefenCommand, IPelbefenCancelationCommand
    {

        public SelectList? AvailableDocumentTypes { get; set; }
        public SelectList? AvailableDocumentStatuses { get; set; }

        /// <summary>
        /// Set only by the product-specific constructor; the other constructors read it while it is
        /// still null.
        /// </summary>
        protected Guid? productId { get; set; }

        #region IPelbefenCommand & IPelbefenCancelationCommand implementation

        /// <inheritdoc />
        public string Content { get; set; } = string.Empty;
        /// <inheritdoc />
        public string Name => "ConfirmSelectedDocuments";
        /// <inheritdoc />
        public int KendoThemeColor => 1;
        /// <inheritdoc />
        public string Event => "confirmSelectedDocuments";
        /// <inheritdoc />
        public string Icon => "fa-check-circle";


        /// <inheritdoc />
        public string CancelContent { get; set; } = string.Empty;
        /// <inheritdoc />
        public string CancelName => "CancelSelectedDocuments";
        /// <inheritdoc />
        public int CancelKendoThemeColor => 3;
        /// <inheritdoc />
        public string CancelEvent => "cancelSelectedDocuments";
        #endregion
        public WarehouseDocumentListGridVM() : base("WarehouseDocumentListGrid")
        {
            // The anonymous object captures productId's value at this moment, which is null, so a
            // null productId is what gets sent.
            DataSource = new AjaxGridDataSource(
                "All",
                "WarehouseDocuments",
                new { productId }
            );
            this.ConfigureDefaultSort("CreatedDate", ListSortDirection.Descending);
        }

        /// <summary>
        /// Each item pairs a localized label with a numeric string value, and SelectList reads the
        /// Value and Text properties; calling this again replaces both lists, while the two command
        /// labels are fixed English text that never goes through the localizer.
        /// </summary>
        public void InitDictionaries(IStringLocalizer localizer)
        {

            AvailableDocumentTypes = new SelectList(new List<SelectListItem> {
                        new SelectListItem(localizer["GRN"], "0"),
                        new SelectListItem(localizer["IGRN"], "1"),
                        new SelectListItem(localizer["IGIN"], "2"),
                        new SelectListItem(localizer["IT"], "3")
                    }, "Value", "Text");


            AvailableDocumentStatuses = new SelectList(new List<SelectListItem> {
                        new SelectListItem(localizer["Draft"], "0"),
                        new SelectListItem(localizer["Approved"], "1"),
                        new SelectListItem(localizer["Cancelled"], "2")
                    }, "Value", "Text");

            Content = "Confirm documents";
            CancelContent = "Cancel documents";
        }

        public WarehouseDocumentListGridVM(IStringLocalizer localizer) : base("WarehouseDocumentListGrid")
        {
            AutoFill = true;
            InitDictionaries(localizer);

            DataSource = new AjaxGridDataSource(
                "All",
                "WarehouseDocuments",
                new { productId }
            );
            this.ConfigureDefaultSort("CreatedDate", ListSortDirection.Descending);
        }

        /// <summary>
        /// The grid name gets a suffix from gridId with dashes turned into underscores, e.g. an id
        /// 1a2b-3c4d... becomes WarehouseDocumentListGrid_1a2b_3c4d..., so grids built with
        /// different ids get distinct names.
        /// </summary>
        public WarehouseDocumentListGridVM(IStringLocalizer localizer, Guid productId, Guid gridId) : base("WarehouseDocumentListGrid_" + gridId.ToString()?.Replace("-", "_"))
        {
            AutoFill = true;
            InitDictionaries(localizer);

            this.productId = productId;

            // Here productId resolves to the constructor parameter, which shadows the property, so
            // the non-null product id is sent; no default sort is configured in this constructor.
            DataSource = new AjaxGridDataSource(
                "All",
                "WarehouseDocuments",
                new { productId }
            );
        }


        public override IEnumerable<GridColumn> GetColumns()
        {
            yield return new GridForeignColumn("Type", AvailableDocumentTypes).Template("warehouseDocumentListTypeTemplate");
            yield return new GridDataColumn("Number").Template("warehouseDocumentNumberTemplate");
            yield return new GridForeignColumn("Status", AvailableDocumentStatuses).Template("warehouseDocumentListStatusTemplate");
            yield return new GridDataColumn("DocumentDate").Format(GridDataColumnFormat.ShortDate);
            yield return new GridDataColumn("ItemCount");
            yield return new GridDataColumn("NetValue").Format("{0:n}");
            yield return new GridDataColumn("GrossValue").Format("{0:n}");
            yield return new GridDataColumn("InvoiceNo").Template("warehouseDocumentInvoiceNoTemplate");
            yield return new GridDataColumn("SupplierName").Template("warehouseDocumentSupplierNameTemplate");
            yield return new GridDataColumn("RecipientName");
            yield return new GridDataColumn("IssueNumber").Template("warehouseDocumentIssueNumberTemplate");
            yield return new GridDataColumn("WarehouseName");
            // CreatedDate stays in the column set but hidden; it is the field the default sort
            // orders by.
            yield return new GridDataColumn("CreatedDate").Hide();
            yield return new GridCrudColumn(GridCrudAction.All);
        }
    }
}
