/*
 * Configures the license inventory grid: rows come by Ajax, are grouped by software name, and
 * their quantities are summed per group. GetColumns yields the column definitions, and the
 * Software column's group header prints those sums with localized labels. After the base applies a
 * saved view, SelectViewDefinition adds a route flag for each visible column that shows data from
 * a related record. The data request therefore carries one flag per such column on display.
 */
using Kendo.Mvc;
using Kendo.Mvc.UI;
using Kendo.Mvc.UI.Fluent;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.Extensions.Localization;
using Pelbefen.Web.Console.Controllers;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pelbefen.Web.Console.Models.AssetManagement.Licenses
{
    public class LicenseInventoryGridVM : GridReportVM<LicenseInventoryGridInlineVM>
    {
        /// <summary>
        /// Rows are fetched from the AllForGrid action of LicenseInventories; SelectViewDefinition
        /// later adds route flags to this same object.
        /// </summary>
        public override GridDataSource DataSource { get; set; } = new AjaxGridDataSource("AllForGrid", "LicenseInventories");
        /// <summary>
        /// Kept from the constructor because GetColumns is an iterator and reads the localizers
        /// only when its columns are enumerated.
        /// </summary>
        private IStringLocalizer<SharedResource> sharedLocalizer { get; set; }
        private IStringLocalizer<LicenseInventoriesController> localizer { get; set; }

        /// <summary>
        /// Passes the grid name to the base, then registers the per-group sums and the default
        /// grouping, and sets Maximize.
        /// </summary>
        public LicenseInventoryGridVM(IStringLocalizer<SharedResource> sharedLocalizer,
            IStringLocalizer<LicenseInventoriesController> localizer) : base("LicenseInventoriesGrid")
        {
            // Each lambda casts its parameter to the row type to name the summed property. The
            // Software group header reads these sums as aggregates.Quantity.sum and so on, so the
            // header and these entries must change together.
            Aggregates(x =>
            {
                x.Add(y => ((LicenseInventoryGridInlineVM)y).Quantity).Sum();
                x.Add(y => ((LicenseInventoryGridInlineVM)y).QuantityInUse).Sum();
                x.Add(y => ((LicenseInventoryGridInlineVM)y).QuantityFree).Sum();
            });
            // Grouping by software name is what makes the group header template on the Software
            // column appear.
            Group(x => x.Add(y => ((LicenseInventoryGridInlineVM)y).SoftwareName));
            this.sharedLocalizer = sharedLocalizer;
            this.localizer = localizer;
            Maximize = true;
        }

        /// <summary>
        /// Yields the columns in display order; several text columns get a Contains filter operator
        /// and a named client template.
        /// </summary>
        public override IEnumerable<GridColumn> GetColumns()
        {
            yield return new GridDataColumn(nameof(LicenseInventoryGridInlineVM.Id)).Hide();

            yield return new GridDataColumn(nameof(LicenseInventoryGridInlineVM.Name)).AddOperator(FilterOperator.Contains).Template("assetsLicenseNavigationTemplate");
            yield return new GridDataColumn(nameof(LicenseInventoryGridInlineVM.LicenseTypeName)).Titled("License type").AddOperator(FilterOperator.Contains).Template("nullableRefTemplate");
            // The kind is held as a number and shown by matching it against these string values. A
            // row with LicenseKind 1 displays the localized "License per computer", and a kind
            // outside 0 to 3 has no matching text.
            yield return new GridForeignColumn(nameof(LicenseInventoryGridInlineVM.LicenseKind), new SelectList(new List<SelectListItem>
                {
                    new SelectListItem{Text=sharedLocalizer["License per user"].Value,Value="0"},
                    new SelectListItem{Text=sharedLocalizer["License per computer"].Value,Value="1"},
                    new SelectListItem{Text=sharedLocalizer["License mixed"].Value,Value="2"},
                    new SelectListItem{Text=sharedLocalizer["License network"].Value,Value="3"}
                }, "Value", "Text")).Template("licenseInventoryLicenseKindTemplate");
            // Example header: for software "Office" with sums 10, 4 and 6 it renders "Office - 10
            // / 4 / 6 (Quantity / Quantity in use / Quantity free)". The labels are localized when
            // the columns are built, and ?. keeps the template from throwing if an aggregate is
            // missing.
            yield return new GridDataColumn(nameof(LicenseInventoryGridInlineVM.SoftwareName)).Titled("Software").AddOperator(FilterOperator.Contains).Template("nullableRefTemplate")
                .ClientGroupHeaderTemplate($"#=data.value# - "
                    + $"#=aggregates.{nameof(LicenseInventoryGridInlineVM.Quantity)}?.sum# / "
                    + $"#=aggregates.{nameof(LicenseInventoryGridInlineVM.QuantityInUse)}?.sum# / "
                    + $"#=aggregates.{nameof(LicenseInventoryGridInlineVM.QuantityFree)}?.sum# "
                    + $"({localizer["Quantity"]} / {localizer["Quantity in use"]} / {localizer["Quantity free"]})");

            yield return new GridDataColumn(nameof(LicenseInventoryGridInlineVM.QuantityPerUsers));
            yield return new GridDataColumn(nameof(LicenseInventoryGridInlineVM.QuantityPerComputers));
            yield return new GridDataColumn(nameof(LicenseInventoryGridInlineVM.QuantityPerUsersFree));
            yield return new GridDataColumn(nameof(LicenseInventoryGridInlineVM.QuantityPerComputersFree));
            yield return new GridDataColumn(nameof(LicenseInventoryGridInlineVM.OrganizationName)).Titled("Organization").AddOperator(FilterOperator.Contains).Template("nullableRefTemplate");
            yield return new GridDataColumn(nameof(LicenseInventoryGridInlineVM.OrganizationalStructureName)).Titled("Organizational structure").AddOperator(FilterOperator.Contains).Template("nullableRefTemplate");
            yield return new GridDataColumn(nameof(LicenseInventoryGridInlineVM.LocationStructureName)).Titled("Location structure").AddOperator(FilterOperator.Contains).Template("nullableRefTemplate");
            yield return new GridDataColumn(nameof(LicenseInventoryGridInlineVM.SerialNo));
            yield return new GridDataColumn(nameof(LicenseInventoryGridInlineVM.InventoryNo));
            yield return new GridDataColumn(nameof(LicenseInventoryGridInlineVM.Vendor));
            yield return new GridDataColumn(nameof(LicenseInventoryGridInlineVM.DistributorOrganizationName)).Titled("Distributor organization").AddOperator(FilterOperator.Contains).Template("nullableRefTemplate");
            yield return new GridDataColumn(nameof(LicenseInventoryGridInlineVM.ExpiryDate)).Format(GridDataColumnFormat.ShortDate);
            yield return new GridDataColumn(nameof(LicenseInventoryGridInlineVM.SupportDate)).Format(GridDataColumnFormat.ShortDate);
            yield return new GridDataColumn(nameof(LicenseInventoryGridInlineVM.PurchaseDate)).Format(GridDataColumnFormat.ShortDate);
            yield return new GridDataColumn(nameof(LicenseInventoryGridInlineVM.InvoiceNo)).AddOperator(FilterOperator.Contains).Template("nullableRefTemplate");
            yield return new GridDataColumn(nameof(LicenseInventoryGridInlineVM.NetUnitPrice)).AddOperator(FilterOperator.Contains).Template("nullableRefTemplate");
            yield return new GridDataColumn(nameof(LicenseInventoryGridInlineVM.PurchaseVAT)).AddOperator(FilterOperator.Contains).Template("nullableRefTemplate");
            yield return new GridDataColumn(nameof(LicenseInventoryGridInlineVM.GrossUnitPrice)).AddOperator(FilterOperator.Contains).Template("nullableRefTemplate");
            yield return new GridDataColumn(nameof(LicenseInventoryGridInlineVM.Location));
            yield return new GridDataColumn(nameof(LicenseInventoryGridInlineVM.Description)).AddOperator(FilterOperator.Contains);
            // Hidden by default and not sortable; the keys are requested only when a view shows
            // this column.
            yield return new GridDataColumn(nameof(LicenseInventoryGridInlineVM.KeysFormatted)).Hide().AddOperator(FilterOperator.Contains).Template("licenseInventoryKeysFormattedTemplate").Sortable(false);
            // Adds a command column with all CRUD actions.
            yield return new GridCrudColumn(GridCrudAction.All);
        }

        /// <summary>
        /// Applies the chosen view through the base. Then, for each still-visible column whose
        /// value comes from a related record, it adds a "with..." flag to the Ajax route data.
        /// </summary>
        public override void SelectViewDefinition(Guid? id)
        {
            // Must run first: the IsColumnHidden checks below read the column state as left by the
            // base for the selected view.
            base.SelectViewDefinition(id);

            // The as-cast assumes DataSource is still an AjaxGridDataSource; any other type yields
            // null and the call throws. TryAdd keeps an existing value, so calling this method
            // again does not fail on a repeated key.
            if (!IsColumnHidden(nameof(LicenseInventoryGridInlineVM.LicenseTypeName)))
            {
                (DataSource as AjaxGridDataSource).RouteData.TryAdd("withLicenseType", true);
            }

            if (!IsColumnHidden(nameof(LicenseInventoryGridInlineVM.SoftwareName)))
            {
                (DataSource as AjaxGridDataSource).RouteData.TryAdd("withSoftware", true);
            }

            if (!IsColumnHidden(nameof(LicenseInventoryGridInlineVM.OrganizationName)))
            {
                (DataSource as AjaxGridDataSource).RouteData.TryAdd("withOrganization", true);
            }

            if (!IsColumnHidden(nameof(LicenseInventoryGridInlineVM.OrganizationalStructureName)))
            {
                (DataSource as AjaxGridDataSource).RouteData.TryAdd("withOrganizationalStructure", true);
            }

            if (!IsColumnHidden(nameof(LicenseInventoryGridInlineVM.LocationStructureName)))
            {
                (DataSource as AjaxGridDataSource).RouteData.TryAdd("withLocationStructure", true);
            }

            if (!IsColumnHidden(nameof(LicenseInventoryGridInlineVM.DistributorOrganizationName)))
            {
                (DataSource as AjaxGridDataSource).RouteData.TryAdd("withDistributorOrganization", true);
            }

            if (!IsColumnHidden(nameof(LicenseInventoryGridInlineVM.KeysFormatted)))
            {
                (DataSource as AjaxGridDataSource).RouteData.TryAdd("withKeys", true);
            }
        }
    }
}
