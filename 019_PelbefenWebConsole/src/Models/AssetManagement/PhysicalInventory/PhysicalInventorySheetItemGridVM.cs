/*
 * Defines the grid of items on one inventory sheet. PhysicalInventorySheetItemGridInlineVM is the
 * flat row model, with asset name, inventory number, type, asset location and sheet location
 * already held as strings, and it can be filled from the matching DTO.
 * PhysicalInventorySheetItemGridVM loads those rows by AJAX from AllItemsForGrid and can be
 * narrowed to a single sheet header. PhysicalInventorySheetItemListVM bundles that grid with the
 * inventory, header and sheet number it belongs to.
 */
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
using Pelbefen.Web.DTO.CMDB.PhysicalInventory;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.AssetManagement.PhysicalInventory
{
    public class PhysicalInventorySheetItemGridInlineVM
    {
        public Guid Id { get; set; }

        [Display(Name = "Asset name")]
        public string? AssetName { get; set; }

        [Display(Name = "Asset inventory no")]
        public string? AssetInventoryNo { get; set; }

        [Display(Name = "Asset type")]
        public string? AssetType { get; set; }

        [Display(Name = "Asset location")]
        public string? AssetLocation { get; set; }

        /// <summary>
        /// The sheet location sits next to the asset location, so the view can show both in one
        /// row.
        /// </summary>
        [Display(Name = "Sheet location")]
        public string? SheetLocation { get; set; }

        public PhysicalInventorySheetItemGridInlineVM()
        {
        }

        /// <summary>
        /// Copies the five text fields one to one from the DTO.
        /// </summary>
        public PhysicalInventorySheetItemGridInlineVM(PhysicalInventorySheetItemGridInlineDto dto)
        {
            AssetName = dto.AssetName;
            AssetInventoryNo = dto.AssetInventoryNo;
            AssetType = dto.AssetType;
            AssetLocation = dto.AssetLocation;
            SheetLocation = dto.SheetLocation;
        }
    }

    public class PhysicalInventorySheetItemGridVM : GridReportVM<PhysicalInventorySheetItemGridInlineVM>
    {
        public PhysicalInventorySheetItemGridVM() : base("PhysicalInventorySheetItemsGrid")
        {
            this.DataSource = new AjaxGridDataSource("AllItemsForGrid", "PhysicalInventories");
        }

        public PhysicalInventorySheetItemGridVM(Guid? inventoryHeaderId) : base("PhysicalInventorySheetItemsGrid")
        {
            // The route value is named inventoryHeaderId, and that name has to match the
            // AllItemsForGrid parameter.
            this.DataSource = new AjaxGridDataSource("AllItemsForGrid", "PhysicalInventories", new { inventoryHeaderId = inventoryHeaderId });
        }

        /// <summary>
        /// There is no initializer; each constructor sets the data source.
        /// </summary>
        public override GridDataSource? DataSource { get; set; }

        public override IEnumerable<GridColumn> GetColumns()
        {
            // The column names come from the DTO's members. These share their names with the
            // inline row model's properties, so the fields bind to the grid's row type.
            yield return new GridDataColumn(nameof(PhysicalInventorySheetItemGridInlineDto.AssetName));
            yield return new GridDataColumn(nameof(PhysicalInventorySheetItemGridInlineDto.AssetInventoryNo));
            yield return new GridDataColumn(nameof(PhysicalInventorySheetItemGridInlineDto.AssetType));
            yield return new GridDataColumn(nameof(PhysicalInventorySheetItemGridInlineDto.AssetLocation));
            yield return new GridDataColumn(nameof(PhysicalInventorySheetItemGridInlineDto.SheetLocation));
        }
    }

    /// <summary>
    /// Carries InventoryId along with InventoryHeaderId, so a view showing one sheet's items can
    /// still refer to its parent inventory.
    /// </summary>
    public class PhysicalInventorySheetItemListVM
    {
        public Guid? InventoryId { get; set; }
        public Guid? InventoryHeaderId { get; set; }
        public string? SheetNumber { get; set; }

        public PhysicalInventorySheetItemGridVM Grid { get; set; }
    }
}
