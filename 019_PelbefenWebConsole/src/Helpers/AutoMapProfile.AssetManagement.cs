/*
 * Registers AutoMapper maps for the asset-management and CMDB areas in this part of the
 * AutoMapProfile profile. Data flows two ways: DTOs read from the service become view models for
 * display, and view models become create or update commands for writes. MapCMDBObjects gathers the
 * CMDB maps by calling helper methods such as MapCMDBCIType, MapCMDBCIState and
 * MapCMDBMConfigurationItem, plus a few direct maps. CreateMap only records a map on the profile,
 * so these methods take effect only if they run before AutoMapper builds its configuration from
 * the profile.
 */
using AutoMapper;
using Pelbefen.Utilities.Extensions;
using Pelbefen.Web.Console.Models.AssetManagement.PhysicalInventory;
using Pelbefen.Web.Console.Models.AssetManagement.Licenses;
using Pelbefen.Web.Console.Models.CMDB.Asset;
using Pelbefen.Web.Console.Models.CMDB.AssetCIType;
using Pelbefen.Web.Console.Models.CMDB.AssetState;
using Pelbefen.Web.Console.Models.CMDB.AttributeDefinition;
using Pelbefen.Web.Console.Models.CMDB.CIRelationType;
using Pelbefen.Web.Console.Models.CMDB.ConfigurationItem;
using Pelbefen.Web.Console.Models.CMDB.DirectoryService;
using Pelbefen.Web.DTO.CMDB.AssetVendor;
using Pelbefen.Web.DTO.CMDB.AssetVendor.Commands;
using Pelbefen.Web.DTO.CMDB.PhysicalInventory;
using Pelbefen.Web.DTO.CMDB.PhysicalInventoryAssetState;
using Pelbefen.Web.DTO.CMDB.PhysicalInventoryAssetState.Commands;
using Pelbefen.Web.DTO.CMDB.Licenses.SoftwareProduct.Commands;
using Pelbefen.Web.DTO.CMDB.Licenses.License;
using Pelbefen.Web.DTO.CMDB.Licenses.LicenseInventory;
using Pelbefen.Web.DTO.CMDB.Asset;
using Pelbefen.Web.DTO.CMDB.Asset.Commands;
using Pelbefen.Web.DTO.CMDB.AssetCIType;
using Pelbefen.Web.DTO.CMDB.AssetCIType.Commands;
using Pelbefen.Web.DTO.CMDB.AssetState;
using Pelbefen.Web.DTO.CMDB.AssetState.Commands;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.CMDB.CIRelationType;
using Pelbefen.Web.DTO.CMDB.ConfigurationItem;
using Pelbefen.Web.DTO.CMDB.ConfigurationItem.Commands;
using Pelbefen.Web.DTO.CMDB.DirectoryService;

namespace Pelbefen.Web.Console.Helpers
{
    public partial class AutoMapProfile : Profile
    {
        /// <summary>
        /// Registers the asset-management maps. Most are one-way: DTO to view model for display,
        /// and view model to command for writes. AssetVendorModel is the exception, with both
        /// directions declared explicitly.
        /// </summary>
        public void MapAMObjects()
        {
            CreateMap<AssetVendorDto, AssetVendorVM>();
            CreateMap<AssetVendorVM, CreateAssetVendorCommand>();
            CreateMap<AssetVendorVM, UpdateAssetVendorCommand>();
            CreateMap<AssetVendorModelDto, AssetVendorModelVM>();
            CreateMap<AssetVendorModelVM, AssetVendorModelDto>();
            CreateMap<PhysicalInventoryDto, PhysicalInventoryVM>();
            CreateMap<SoftwareProductVM, CreateSoftwareProductCommand>();
            CreateMap<SoftwareProductVM, UpdateSoftwareProductCommand>();
            // The DTO's Name lands in LicenseName because the member names differ. Every other
            // member is matched by name.
            CreateMap<LicenseDto, LicenseVM>()
                        .ForMember(x => x.LicenseName, y => y.MapFrom(x => x.Name));
            CreateMap<LicenseInventoryDto, LicenseInventoryVM>();
        }
        /// <summary>
        /// Groups the CMDB maps, calling a helper for each area that needs custom rules and mapping
        /// the simpler pairs directly.
        /// </summary>
        public void MapCMDBObjects()
        {
            MapCMDBCIType();
            MapCMDBCIState();
            CreateMap<CIRelationTypeDto, CIRelationTypeVM>();
            MapCMDBMConfigurationItem();
            MapCMDBConfigurationItemAttribute();
            MapCMDBConfigurationItemTypeAttribute();
            MapCMDBCIRelation();
            MapCMDBCIRelationPermit();
            MapCMDBCIAttributeValue();
            MapCMDBCIRelationAttributeValue();
            CreateMap<DirectoryServiceWorkstationDto, DirectoryServiceWorkstationVM>();
            MapCMDBDataSources();
            CreateMap<DataSourceDto, DataSourceVM>();
        }

        public void MapCMDBCIState()
        {
            // ReverseMap also registers the opposite direction, so a command or DTO can be mapped
            // back into a view model.
            CreateMap<AssetStateDto, AssetStateVM>().ReverseMap();
            CreateMap<AssetStateVM, CreateAssetStateCommand>().ReverseMap();
            CreateMap<AssetStateVM, UpdateAssetStateCommand>().ReverseMap();

            CreateMap<PhysicalInventoryAssetStateDto, PhysicalInventoryAssetStateVM>().ReverseMap();
            CreateMap<PhysicalInventoryAssetStateVM, CreatePhysicalInventoryAssetStateCommand>().ReverseMap();
            CreateMap<PhysicalInventoryAssetStateVM, UpdatePhysicalInventoryAssetStateCommand>().ReverseMap();
        }

        public void MapCMDBCIType()
        {
            // IconFileResourceId is renamed to IconId. The nullable SystemTypeCode becomes its
            // string form when it has a value and null otherwise, so a missing code stays null
            // rather than becoming an empty string.
            CreateMap<AssetCITypeDto, AssetCITypeVM>()
                        .ForMember(x => x.IconId, y => y.MapFrom(x => x.IconFileResourceId))
                        .ForMember(x => x.SystemTypeCode, y => y.MapFrom(x => x.SystemTypeCode.HasValue ? x.SystemTypeCode.ToString() : null));
            // This reverses the type map's renames for writes. IconId goes back into
            // IconFileResourceId, and the string SystemTypeCode is converted with ToGuidOrNull.
            CreateMap<AssetCITypeVM, CreateAssetCITypeCommand>()
                        .ForMember(x => x.IconFileResourceId, y => y.MapFrom(x => x.IconId))
                        .ForMember(x => x.SystemTypeCode, y => y.MapFrom(x => x.SystemTypeCode.ToGuidOrNull()));
            CreateMap<AssetCITypeVM, UpdateAssetCITypeCommand>()
                        .ForMember(x => x.IconFileResourceId, y => y.MapFrom(x => x.IconId))
                        .ForMember(x => x.SystemTypeCode, y => y.MapFrom(x => x.SystemTypeCode.ToGuidOrNull()));
        }

        public void MapCMDBMConfigurationItem()
        {
            // Ignore keeps AutoMapper from filling AttributeValueList, so code that builds the
            // command must set the attribute values itself after mapping.
            CreateMap<AssetVM, CreateAssetCommand>()
                        .ForMember(x => x.AttributeValueList, y => y.Ignore());
            CreateMap<AssetVM, UpdateAssetCommand>()
                        .ForMember(x => x.AttributeValueList, y => y.Ignore());
            CreateMap<AssetDto, AssetVM>();

            CreateMap<ConfigurationItemVM, CreateConfigurationItemCommand>()
                        .ForMember(x => x.AttributeValueList, y => y.Ignore());
            CreateMap<ConfigurationItemVM, UpdateConfigurationItemCommand>()
                        .ForMember(x => x.AttributeValueList, y => y.Ignore());
            CreateMap<ConfigurationItemDto, ConfigurationItemVM>();
            // Both the list DTO and the edit DTO fill the same view model, matched by member name,
            // so the edit form and the display use one model.
            CreateMap<ConfigurationItemToEditDto, ConfigurationItemVM>();
        }
    }

}
