/*
 * Holds one inventory sheet item with its asset, asset type, asset location and sheet header. It
 * is built from a PhysicalInventorySheetItemDto. The asset type conversion needs an AutoMapper
 * instance and the list of available languages, and both are passed on to AssetCITypeVM.
 */
using AutoMapper;
using Pelbefen.Shared;
using Pelbefen.Web.Console.Models.CMDB.Asset;
using Pelbefen.Web.Console.Models.CMDB.AssetCIType;
using Pelbefen.Web.Console.Models.Core.LocationStructure;
using Pelbefen.Web.DTO.CMDB.PhysicalInventory;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.AssetManagement.PhysicalInventory
{
    public class PhysicalInventorySheetItemVM
    {
        public Guid Id { get; set; }

        [Display(Name = "Name")]
        public string? AssetName { get; set; }

        [Display(Name = "Inventory no")]
        public string? AssetInventoryNo { get; set; }

        public AssetVM? Asset { get; set; }

        public AssetCITypeVM? AssetType { get; set; }

        public LocationStructureVM? AssetLocationStructure { get; set; }

        public PhysicalInventorySheetHeaderVM? PhysicalInventorySheetHeader { get; set; }

        public PhysicalInventorySheetItemVM()
        {
        }

        /// <summary>
        /// The mapper and avalaibleLanguages parameters are used only for the asset type. Every
        /// other field is copied directly or wrapped.
        /// </summary>
        public PhysicalInventorySheetItemVM(PhysicalInventorySheetItemDto dto, IMapper mapper, List<LanguageCode> avalaibleLanguages)
        {
            Id = dto.Id;
            AssetName = dto.AssetName;
            AssetInventoryNo = dto.AssetInventoryNo;
            // The asset, location and header wrappers are always created. When the DTO reference
            // is null, they hold null values.
            Asset = new AssetVM()
            {
                Id = dto.Asset?.Id,
                Name = dto.Asset?.Name
            };
            // The DTO's asset type is passed to the AssetCITypeVM constructor without a null
            // check, so that constructor handles the null case.
            AssetType = new AssetCITypeVM(dto.AssetType, mapper, avalaibleLanguages);
            AssetLocationStructure = new LocationStructureVM()
            {
                Id = dto.AssetLocationStructure?.Id,
                Name = dto.AssetLocationStructure?.Name
            };
            // Only Id and SheetNumber are filled. The header's other fields keep their defaults;
            // for example, InventoryStart stays at DateTime.MinValue.
            PhysicalInventorySheetHeader = new PhysicalInventorySheetHeaderVM
            {
                Id = dto.PhysicalInventorySheetHeader?.Id,
                SheetNumber = dto.PhysicalInventorySheetHeader?.SheetNumber
            };
        }
    }
}
