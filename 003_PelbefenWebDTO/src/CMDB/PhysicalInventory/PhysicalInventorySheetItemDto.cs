/*
 * Read model of one row on an inventory sheet: the asset's name and inventory number as text,
 * optional links to the asset, its type and its location, an optional asset state Guid, free
 * notes, and the required link to the owning sheet header.
 */
using Pelbefen.Web.DTO.CMDB.Asset;
using Pelbefen.Web.DTO.CMDB.AssetCIType;
using Pelbefen.Web.DTO.CMDB.PhysicalInventoryAssetState;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.LocationStructure;
using Pelbefen.Web.DTO.Core.Person;
using Pelbefen.Web.DTO.Settings.Translation;

namespace Pelbefen.Web.DTO.CMDB.PhysicalInventory
{
    public class PhysicalInventorySheetItemDto : BaseDto
    {
        public Guid Id { get; set; }
        public string AssetName { get; set; } = default!;
        public string AssetInventoryNo { get; set; } = default!;

        public Guid? AssetId { get; set; }
        public AssetDto? Asset { get; set; }

        public Guid? AssetTypeId { get; set; }
        public AssetCITypeDto? AssetType { get; set; }


        public Guid? AssetLocationStructureId { get; set; }
        public LocationStructureDto? AssetLocationStructure { get; set; }

        /// <summary>
        /// Only the Guid is held here, with no paired state DTO as the other links have.
        /// </summary>
        public Guid? PhysicalInventoryAssetStateId { get; set; }

        public Guid PhysicalInventorySheetHeaderId { get; set; }
        public PhysicalInventorySheetHeaderDto PhysicalInventorySheetHeader { get; set; } = default!;

        public string? Notes { get; set; }
    }
}
