/*
 * Builds the modal content for viewing a CI type. It maps a DTO to AssetCITypeVM and then splits
 * the DTO's single availability number into two flags.
 */
using AutoMapper;
using Pelbefen.Web.DTO.CMDB.AssetCIType;
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.CMDB.AssetCIType
{
    public class AssetCITypePageVM : ModalContentVM
    {
        public AssetCITypeVM CIType { get; set; }
        public ImageUploadVM ImageUpload { get; set; }

        public AssetCITypePageVM() : base("AssetCITypes/AssetCITypeView") { }

        public AssetCITypePageVM(AssetCITypeDto ciType, IMapper mapper) : base("AssetCITypes/AssetCITypeView")
        {

            CIType = mapper.Map<AssetCITypeVM>(ciType);
            // Both flags are true when the number equals AssetAndConfigurationItem. A value
            // matching none of the three members leaves both flags false.
            CIType.AwailableForAsset = ciType.AwailableForAssetCI == (int)Pelbefen.Shared.AssetCIType.Asset || ciType.AwailableForAssetCI == (int)Pelbefen.Shared.AssetCIType.AssetAndConfigurationItem;
            CIType.AwailableForCI = ciType.AwailableForAssetCI == (int)Pelbefen.Shared.AssetCIType.ConfigurationItem || ciType.AwailableForAssetCI == (int)Pelbefen.Shared.AssetCIType.AssetAndConfigurationItem;
        }
    }
}
