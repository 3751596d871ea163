/*
 * Registers AutoMapper maps, grouped in private methods of the partial AutoMapProfile. They cover
 * warehouses and their documents, WMI hardware scans, assets and their queries, CI-type form
 * attributes and asset attribute values. Most maps match members by name alone. Explicit rules
 * flatten WMI array members into comma-joined strings, skip navigation members of document items,
 * and write referenced ids into nested objects with ForPath.
 */
using Pelbefen.DevicesDiscovery.WMI;
using AutoMapper;
using Pelbefen.DevicesDiscovery.WMI.Infrastructure;
using Pelbefen.Domain.Entities.AgentsInventory.HardwareScans;
using Pelbefen.Domain.Entities.AssetManagement.AssetCITypes;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using Pelbefen.Domain.Entities.Warehouses;
using Pelbefen.Web.DTO.CMDB.Asset;
using Pelbefen.Web.DTO.CMDB.Asset.Commands;
using Pelbefen.Web.DTO.CMDB.Asset.Queries;
using Pelbefen.Web.DTO.CMDB.AssetAttributeValue;
using Pelbefen.Web.DTO.CMDB.AssetAttributeValue.Commands;
using Pelbefen.Web.DTO.CMDB.AssetCITypeFormAttribute;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
namespace Pelbefen.BusinessLogic.Helpers;

public partial class AutoMapProfile : Profile
{
    /// <summary>
    /// Registers command-to-entity maps for writes and entity-to-DTO maps for reads; the maps only
    /// copy values and persist nothing.
    /// </summary>
    private void MapWarehouseObjects()
    {
        // Create and update commands map onto the same Warehouse entity, each matching members by
        // name.
        CreateMap<Pelbefen.Web.DTO.Warehouse.Commands.CreateWarehouseCommand, Pelbefen.Domain.Entities.Warehouses.Warehouse>();
        CreateMap<Pelbefen.Web.DTO.Warehouse.Commands.UpdateWarehouseCommand, Pelbefen.Domain.Entities.Warehouses.Warehouse>();
        // Delete commands are mapped onto the full entity as well, so only the members the command
        // shares by name are set and the others stay at their defaults.
        CreateMap<Pelbefen.Web.DTO.Warehouse.Commands.DeleteWarehouseCommand, Pelbefen.Domain.Entities.Warehouses.Warehouse>();

        CreateMap<Pelbefen.Domain.Entities.Warehouses.Warehouse, Pelbefen.Web.DTO.Warehouse.WarehouseDto>();
        // Inventories have only a map to the list DTO; nothing here maps back from it.
        CreateMap<WarehouseInventory, Pelbefen.Web.DTO.Warehouse.WarehouseInventoryListDto>();

        // Inventory location commands follow the same create, update and delete pattern as
        // warehouses.
        CreateMap<Pelbefen.Web.DTO.Warehouse.Commands.CreateWarehouseInventoryLocationCommand, WarehouseInventoryLocation>();
        CreateMap<Pelbefen.Web.DTO.Warehouse.Commands.UpdateWarehouseInventoryLocationCommand, WarehouseInventoryLocation>();
        CreateMap<Pelbefen.Web.DTO.Warehouse.Commands.DeleteWarehouseInventoryLocationCommand, WarehouseInventoryLocation>();

        CreateMap<Pelbefen.Web.DTO.Warehouse.Commands.CreateWarehouseDocumentCommand, WarehouseDocument>();
        CreateMap<Pelbefen.Web.DTO.Warehouse.Commands.UpdateWarehouseDocumentCommand, WarehouseDocument>();
        CreateMap<Pelbefen.Web.DTO.Warehouse.Commands.DeleteWarehouseDocumentCommand, WarehouseDocument>();

        // WarehouseDocument and Product are ignored, so mapping an item DTO never builds or
        // overwrites those navigation objects, even if the DTO has members with those names.
        CreateMap<Pelbefen.Web.DTO.Warehouse.WarehouseDocumentItemDto, Pelbefen.Domain.Entities.Warehouses.WarehouseDocumentItem>()
            .ForMember(x => x.WarehouseDocument, y => y.Ignore())
            .ForMember(x => x.Product, y => y.Ignore());
        CreateMap<Pelbefen.Domain.Entities.Warehouses.WarehouseDocument, Pelbefen.Web.DTO.Warehouse.WarehouseDocumentDto>();
        CreateMap<Pelbefen.Domain.Entities.Warehouses.WarehouseDocument, Pelbefen.Web.DTO.Warehouse.WarehouseDocumentListDto>();
        // Entity items map to the DTO with no ignore rules, so this direction copies every
        // matching member.
        CreateMap<Pelbefen.Domain.Entities.Warehouses.WarehouseDocumentItem, Pelbefen.Web.DTO.Warehouse.WarehouseDocumentItemDto>();
    }
    /// <summary>
    /// Maps WMI classes to scan entities; every array member listed here is stored as one
    /// comma-separated string, and a null array becomes an empty string rather than null.
    /// </summary>
    private void MapWindowsScans()
    {
        // Example: MUILanguages of en-US and pl-PL becomes "en-US,pl-PL", and an empty array also
        // gives an empty string.
        CreateMap<WmiOperatingSystem, ScanWindowsOperatingSystem>()
            .ForMember(dest => dest.MUILanguages, opt => opt.MapFrom(static (src, dest) => src.MUILanguages is null ? "" : string.Join(",", src.MUILanguages)))
            ;

        // No custom members are configured here, so every member is matched by name alone.
        CreateMap<WmiPhysicalMemory, ScanWindowsPhysicalMemory>()
            ;

        // string.Join writes elements that are not strings through their ToString.
        CreateMap<WmiCpu, ScanWindowsProcessor>()
            .ForMember(dest => dest.PowerManagementCapabilities, opt => opt.MapFrom(static (src, dest) => src.PowerManagementCapabilities is null ? "" : string.Join(",", src.PowerManagementCapabilities)))
            ;

        // Three array members are flattened the same way; every other BIOS member is matched by
        // name.
        CreateMap<WmiBios, ScanWindowsBios>()
            .ForMember(dest => dest.BiosCharacteristics, opt => opt.MapFrom(static (src, dest) => src.BiosCharacteristics is null ? "" : string.Join(",", src.BiosCharacteristics)))
            .ForMember(dest => dest.BIOSVersion, opt => opt.MapFrom(static (src, dest) => src.BIOSVersion is null ? "" : string.Join(",", src.BIOSVersion)))
            .ForMember(dest => dest.ListOfLanguages, opt => opt.MapFrom(static (src, dest) => src.ListOfLanguages is null ? "" : string.Join(",", src.ListOfLanguages)))
            ;

        // Capabilities, their descriptions and power management capabilities are each joined
        // separately into their own string.
        CreateMap<WmiPhysicalDrive, ScanWindowsDiskDrive>()
            .ForMember(dest => dest.Capabilities, opt => opt.MapFrom(static (src, dest) => src.Capabilities is null ? "" : string.Join(",", src.Capabilities)))
            .ForMember(dest => dest.CapabilityDescriptions, opt => opt.MapFrom(static (src, dest) => src.CapabilityDescriptions is null ? "" : string.Join(",", src.CapabilityDescriptions)))
            .ForMember(dest => dest.PowerManagementCapabilities, opt => opt.MapFrom(static (src, dest) => src.PowerManagementCapabilities is null ? "" : string.Join(",", src.PowerManagementCapabilities)))
            ;

        CreateMap<WmiMotherboard, ScanWindowsMotherboard>()
            .ForMember(dest => dest.ConfigOptions, opt => opt.MapFrom(static (src, dest) => src.ConfigOptions is null ? "" : string.Join(",", src.ConfigOptions)))
            ;

        // All network addresses of one adapter end up in one comma-joined string.
        CreateMap<WmiNetworkAdapter, ScanWindowsNetworkAdapter>()
            .ForMember(dest => dest.NetworkAddresses, opt => opt.MapFrom(static (src, dest) => src.NetworkAddresses is null ? "" : string.Join(",", src.NetworkAddresses)))
            .ForMember(dest => dest.PowerManagementCapabilities, opt => opt.MapFrom(static (src, dest) => src.PowerManagementCapabilities is null ? "" : string.Join(",", src.PowerManagementCapabilities)))
            ;

        // Three members are flattened; the rest match by name.
        CreateMap<WmiVideoController, ScanWindowsVideoController>()
            .ForMember(dest => dest.AcceleratorCapabilities, opt => opt.MapFrom(static (src, dest) => src.AcceleratorCapabilities is null ? "" : string.Join(",", src.AcceleratorCapabilities)))
            .ForMember(dest => dest.CapabilityDescriptions, opt => opt.MapFrom(static (src, dest) => src.CapabilityDescriptions is null ? "" : string.Join(",", src.CapabilityDescriptions)))
            .ForMember(dest => dest.PowerManagementCapabilities, opt => opt.MapFrom(static (src, dest) => src.PowerManagementCapabilities is null ? "" : string.Join(",", src.PowerManagementCapabilities)))
            ;


        // Only PowerManagementCapabilities needs flattening for monitors.
        CreateMap<WmiMonitor, ScanWindowsMonitor>()
            .ForMember(dest => dest.PowerManagementCapabilities, opt => opt.MapFrom(static (src, dest) => src.PowerManagementCapabilities is null ? "" : string.Join(",", src.PowerManagementCapabilities)));

    }
    private void MapCMDBConfigurationItem()
    {
        // Same-type maps give a member-by-member copy of a command into a new instance instead of
        // sharing the reference.
        CreateMap<CreateAssetCommand, CreateAssetCommand>();
        CreateMap<UpdateAssetCommand, UpdateAssetCommand>();

        // Assets map only toward AssetDto; no reverse map is registered here.
        CreateMap<Pelbefen.Domain.Entities.AssetManagement.Assets.Asset, AssetDto>();
        // Only members with matching names carry over from the single-item query to the list
        // query; the rest keep their defaults.
        CreateMap<GetAssetQuery, GetAssetListQuery>();
        // Base query values carry into GetAssetQuery by name, and that query can then map on into
        // GetAssetListQuery with the map above.
        CreateMap<Pelbefen.Web.DTO.Common.BaseQueryDto, GetAssetQuery>();

    }

    private void MapCMDBCITypeAttribute()
    {
        // ReverseMap registers both the DTO-to-entity and entity-to-DTO directions from one
        // definition.
        CreateMap<AssetCITypeFormAttributeDto, AssetCITypeFormAttribute>()
            .ReverseMap()
            ;
        // ForPath writes CITypeId into AssetCIType.Id and AttributeId into Attribute.Id, creating
        // those nested objects when they are null, so the entity carries the referenced ids;
        // unlike the map above, this one has no reverse.
        CreateMap<AssetCITypeFormAttributeForCreationDto, AssetCITypeFormAttribute>()
            .ForPath(dest => dest.AssetCIType.Id, options => options.MapFrom(src => src.CITypeId))
            .ForPath(dest => dest.Attribute.Id, options => options.MapFrom(src => src.AttributeId));
        // Update DTOs get the same two nested id rules.
        CreateMap<AssetCITypeFormAttributeForUpdateDto, AssetCITypeFormAttribute>()
            .ForPath(dest => dest.AssetCIType.Id, options => options.MapFrom(src => src.CITypeId))
            .ForPath(dest => dest.Attribute.Id, options => options.MapFrom(src => src.AttributeId));
    }

    private void MapCMDBCIAttributeValue()
    {
        CreateMap<AssetAttributeValue, AttributeValueDto>();
        // The configuration item id becomes Parent.Id and the attribute id becomes Attribute.Id,
        // both through ForPath.
        CreateMap<CreateAssetAttributeValueCommand, AssetAttributeValue>()
           .ForPath(dest => dest.Parent.Id, opt => opt.MapFrom(src => src.ConfigurationItemId))
           .ForPath(dest => dest.Attribute.Id, opt => opt.MapFrom(src => src.AttributeId));

        CreateMap<UpdateAssetAttributeValueCommand, AssetAttributeValue>()
            .ForPath(dest => dest.Parent.Id, opt => opt.MapFrom(src => src.ConfigurationItemId))
            .ForPath(dest => dest.Attribute.Id, opt => opt.MapFrom(src => src.AttributeId));

        // Here the parent id comes from AssetId instead of ConfigurationItemId.
        CreateMap<AssetAttributeValueForManipulationDto, AssetAttributeValue>()
            .ForPath(dest => dest.Parent.Id, opt => opt.MapFrom(src => src.AssetId))
           .ForPath(dest => dest.Attribute.Id, opt => opt.MapFrom(src => src.AttributeId));
    }
}
