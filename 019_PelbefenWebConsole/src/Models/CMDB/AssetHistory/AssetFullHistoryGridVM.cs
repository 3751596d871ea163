/*
 * Defines the report grid of asset history rows, loaded by AJAX from "AllHistoryForGrid" on
 * "Assets" with usedById as a route value. Initialize must be awaited before GetColumns is
 * enumerated, because three foreign columns read the select lists that Initialize fills. Since
 * GetColumns is an iterator, each list is read only when its column is reached.
 * SelectViewDefinition also adds the chosen view definition id to the data source route values.
 */
using Microsoft.AspNetCore.Mvc.Localization;
using Microsoft.AspNetCore.Mvc.Rendering;
using Pelbefen.Shared;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Models.CMDB.AttributeDefinition;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.Core.FormAttribute;

namespace Pelbefen.Web.Console.Models.CMDB.AssetHistory
{
    public class AssetFullHistoryGridVM : GridReportVM<AssetFullHistoryGridInlineVM>
    {
        /// <summary>
        /// These protected lists are read by GetColumns and all stay null until Initialize runs.
        /// </summary>
        protected SelectList AvalaibleStates { get; set; }
        protected SelectList AvalaibleTypes { get; set; }
        protected SelectList AvalaibleOperationTypes { get; set; }

        public AssetFullHistoryGridVM(Guid? usedById) : base("GridPersonAssetsHistory")
        {
            // usedById goes into the route object even when it is null.
            DataSource = new AjaxGridDataSource("AllHistoryForGrid", "Assets", new { usedById = usedById });
        }

        public async Task Initialize(ApiContext apiContext, List<AttributeDefinitionDto> attributes, IHtmlLocalizer<SharedResource> localizer)
        {
            var assetStates = await apiContext.AssetStates.GetAllAsync();
            // Id serves as the value and NameTranslated as the shown text, so the grid displays
            // translated names while the data holds ids.
            AvalaibleStates = new SelectList(assetStates, "Id", "NameTranslated");
            // The full Pelbefen.Shared prefix is needed here. Inside the
            // Pelbefen.Web.Console.Models.CMDB namespace, a bare AssetCIType resolves to the
            // sibling namespace of that name before any using directive is considered.
            var types = await apiContext.AssetCITypes.GetAllAwaiableFor(Pelbefen.Shared.AssetCIType.Asset);
            AvalaibleTypes = new SelectList(types, "Id", "NameTranslated");
            // Only codes 0 and 2 have items here, labelled with the localized Create and Delete
            // texts. For example, a row with OperationType 2 shows the Delete text. The SelectList
            // takes each item's Value and Text properties as its value and text fields.
            AvalaibleOperationTypes = new SelectList(new List<SelectListItem>()
            {
                new SelectListItem()
                {
                    // Value gives the localized string; when no translation exists it is the key
                    // itself.
                    Text =  localizer["Create"].Value,
                    Value = "0"
                },
                new SelectListItem()
                {
                    Text =  localizer["Delete"].Value,
                    Value = "2"
                }
            },"Value", "Text");
        }

        public override IEnumerable<GridColumn> GetColumns()
        {
            // Columns appear in the order they are yielded. Every column except Asset type is
            // created hidden through Hide().
            yield return new GridForeignColumn(nameof(AssetFullHistoryGridInlineVM.OperationType), AvalaibleOperationTypes).Titled("Operation type").Template("assetHistoryOperationTypeTemplate").Hide();
            yield return new GridDataColumn(nameof(AssetFullHistoryGridInlineVM.OperationDate)).Titled("Operation date").Format(GridDataColumnFormat.ShortDateTime).Hide();
            // Dotted names such as Asset.AssetTypeFullName reach into the nested AssetGridInlineVM
            // of each row.
            yield return new GridDataColumn("Asset.AssetTypeFullName").Titled("Asset type - full path").Hide();
            // The foreign column shows AssetTypeId through AvalaibleTypes, so Initialize must have
            // run first.
            yield return new GridForeignColumn("Asset.AssetTypeId", AvalaibleTypes).Titled("Asset type").Template("assetTypeTemplate");
            yield return new GridDataColumn("Asset.CreatedBy").Titled("Created by").Hide();
            yield return new GridDataColumn("Asset.CreatedDate").Titled("Created date").Format(GridDataColumnFormat.ShortDateTime).Hide();
            yield return new GridDataColumn("Asset.UpdatedBy").Titled("Updated by").Hide();
            yield return new GridDataColumn("Asset.UpdatedDate").Titled("Updated date").Format(GridDataColumnFormat.ShortDateTime).Hide();
            yield return new GridDataColumn("Asset.OrganizationalStructureFullName").Titled("Organizational structure - full path").Hide();
            yield return new GridDataColumn("Asset.LocationStructureFullName").Titled("Location structure path - full path").Hide();
            yield return new GridDataColumn("Asset.ProductName").Titled("Product").Hide();
            yield return new GridDataColumn("Asset.AutoNumber").Titled("Auto number").Hide();
            yield return new GridDataColumn("Asset.Name").Titled("Name").Template("AssetNameHistoryTemplate").Hide();
            yield return new GridDataColumn("Asset.DNSName").Titled("DNS name").Hide();
            yield return new GridDataColumn("Asset.Description").Titled("Description").Hide();
            yield return new GridDataColumn("Asset.InventoryNo").Titled("Inventory number").Hide();
            yield return new GridDataColumn("Asset.FinancialInventoryNo").Titled("Accountant inventory number").Hide();
            yield return new GridDataColumn("Asset.Vendor").Titled("Manufacturer").Hide();
            yield return new GridDataColumn("Asset.Distributor").Titled("Supplier").Hide();
            yield return new GridDataColumn("Asset.SerialNo").Titled("Serial number").Hide();
            yield return new GridDataColumn("Asset.PartNo").Titled("Part number").Hide();
            yield return new GridDataColumn("Asset.PurchaseInvoiceNo").Titled("Invoice number").Hide();
            yield return new GridDataColumn("Asset.PurchaseDate").Titled("Date of purchase").Format(GridDataColumnFormat.ShortDate).Hide();
            // The money columns get no Format call, unlike the date columns around them.
            yield return new GridDataColumn("Asset.PurchaseNetValue").Titled("Net value").Hide();
            yield return new GridDataColumn("Asset.PurchaseVAT").Titled("VAT").Hide();
            yield return new GridDataColumn("Asset.PurchaseGrossValue").Titled("Gross value").Hide();
            yield return new GridDataColumn("Asset.IMEINo").Titled("IMEI number").Hide();
            yield return new GridDataColumn("Asset.IPv4Address").Titled("IPv4 address").Hide();
            yield return new GridDataColumn("Asset.MacAddress").Titled("Mac address").Hide();
            yield return new GridDataColumn("Asset.Model").Titled("Model").Hide();
            yield return new GridDataColumn("Asset.PhoneNumber").Titled("Phone number").Hide();
            // Date-only fields use ShortDate, while the audit timestamps and the operation date
            // above use ShortDateTime.
            yield return new GridDataColumn("Asset.ManufactureDate").Format(GridDataColumnFormat.ShortDate).Titled("Manufacture date").Hide();
            yield return new GridDataColumn("Asset.WarrantyExpired").Format(GridDataColumnFormat.ShortDate).Titled("Warranty end date").Hide();
            yield return new GridDataColumn("Asset.ExpiryDate").Format(GridDataColumnFormat.ShortDate).Titled("Expiry date").Hide();
            yield return new GridDataColumn("Asset.SupportDate").Format(GridDataColumnFormat.ShortDate).Titled("Support date").Hide();
            yield return new GridDataColumn("Asset.OperatingSystem").Titled("Operating system").Hide();
            // The state column looks up AssetStateId through AvalaibleStates and renders with its
            // own template.
            yield return new GridForeignColumn("Asset.AssetStateId", AvalaibleStates).Titled("State").Template("assetHistoryStateColorTemplate").Hide();
            yield return new GridDataColumn("Asset.OrganizationalStructuresFormatted").Titled("Organizational structure").Hide();
            // This is a plain data column, so it shows the LocationStructureId value as it is, not
            // a looked-up name.
            yield return new GridDataColumn("Asset.LocationStructureId").Titled("Location structure").Hide();
            yield return new GridDataColumn("Asset.TeamViewerId").Titled("TeamViewer Id").Hide();
            yield return new GridDataColumn("Asset.LastReviewDate").Format(GridDataColumnFormat.ShortDate).Titled("Last review date").Hide();
            yield return new GridDataColumn("Asset.NextReviewDate").Format(GridDataColumnFormat.ShortDate).Titled("Next review date").Hide();
            yield return new GridDataColumn("Asset.Location").Titled("Location").Hide();
        }

        public override void SelectViewDefinition(Guid? id)
        {
            // The base runs first, and then the id is added to the AJAX route values so that data
            // requests carry the chosen view definition.
            base.SelectViewDefinition(id);

            (DataSource as AjaxGridDataSource).RouteData.TryAdd("viewDefinitionId", id);
        }
    }
}
