/*
 * Registers AutoMapper maps in both directions between the EF persistence classes and the domain
 * classes for assets, asset history, relations, relation contexts, vendors and vendor models.
 * Loading maps copy data into domain objects. Saving maps mostly ignore navigation properties and
 * copy only their foreign-key ids, so the EF object carries key values rather than related
 * objects. Since MapAsset is private, these maps are registered only when another part of this
 * partial profile calls it.
 */
using AutoMapper;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AssetManagement.Assets;

namespace Pelbefen.DataAccess.Core.Helpers;

/// <summary>
/// AutoMapper profiles are used to perform object-to-object mapping.
/// </summary>
public partial class AutoMapProfile : Profile
{
    /// <summary>
    /// PreserveReferences makes AutoMapper reuse an object it has already mapped within the same
    /// Map call, so cyclic asset graphs don't recurse forever. On loading, AfterMap clears Changes
    /// once the members are filled, so a freshly loaded asset starts with an empty change record.
    /// On saving, each navigation such as UsedBy or ManagedBy is ignored while its id is mapped, so
    /// only keys reach the entity. History loading leaves CreatedBy, ModifiedBy and RemovedBy
    /// unset. Relation maps skip the navigations in both directions, and on saving they also skip
    /// AssetRelationContext.
    /// </summary>
    private void MapAsset()
    {
        // From entity to domain entity
        CreateMap<AssetEF, Asset>()
            // Bi-directional mapping
            .PreserveReferences()
            // Reset change container; it should be tied to the scope of request
            .AfterMap((from, to) => to.Changes.Clear()) // Reset container

            // Type
            .ForMember(x => x.AssetType, y => y.MapFrom(x => x.AssetType))
            .ForMember(x => x.AssetTypeId, y => y.MapFrom(x => x.AssetTypeId))

            // State
            .ForMember(x => x.AssetState, y => y.MapFrom(x => x.AssetState))
            .ForMember(x => x.AssetStateId, y => y.MapFrom(x => x.AssetStateId))

            // Location
            .ForMember(x => x.LocationStructureId, y => y.MapFrom(x => x.LocationStructureId))
        ;

        // From domain entity to entity
        CreateMap<Asset, AssetEF>()

            // Bi-directional mapping
            .PreserveReferences()

            // Type
            .ForMember(x => x.AssetType, y => y.Ignore())
            .ForMember(x => x.ImageFileResource, y => y.Ignore())

            // State
            .ForMember(x => x.AssetStateId, y => y.MapFrom(x => x.AssetTypeId))
            .ForMember(x => x.AssetState, y => y.Ignore())
            .ForMember(x => x.AssetStateId, y => y.MapFrom(x => x.AssetStateId))

            // Location
            .ForMember(x => x.LocationStructure, y => y.Ignore())
            .ForMember(x => x.LocationStructureId, y => y.MapFrom(x => x.LocationStructureId))

            // Used By
            .ForMember(x => x.UsedBy, y => y.Ignore())
            .ForMember(x => x.UsedById, y => y.MapFrom(x => x.UsedById))
            .ForMember(x => x.OldUsedById, y => y.MapFrom(x => x.OldUsedById))

            // Managed By
            .ForMember(x => x.ManagedBy, y => y.Ignore())
            .ForMember(x => x.ManagedById, y => y.MapFrom(x => x.ManagedById))

            // Agent
            .ForMember(x => x.Agent, y => y.Ignore())

            // Archiving
            .ForMember(x => x.ArchivingBy, y => y.Ignore())
            .ForMember(x => x.ArchivingById, y => y.MapFrom(x => x.ArchivingById))

            // Liquidation
            .ForMember(x => x.LiquidatedBy, y => y.Ignore())
            .ForMember(x => x.LiquidatedById, y => y.MapFrom(x => x.LiquidatedById))

            // Agent
            .ForMember(x => x.Agent, y => y.Ignore())
            .ForMember(x => x.AgentId, y => y.MapFrom(x => x.AgentId))

            // DirectoryServiceWorkstation
            .ForMember(x => x.DirectoryServiceWorkstation, y => y.Ignore())
            .ForMember(x => x.DirectoryServiceWorkstationId, y => y.MapFrom(x => x.DirectoryServiceWorkstationId))

            // Receipt
            .ForMember(x => x.ReceiptConfirmationBy, y => y.Ignore())
            .ForMember(x => x.ReceiptConfirmationById, y => y.MapFrom(x => x.ReceiptConfirmationById))

            // Return
            .ForMember(x => x.ReturnConfirmationBy, y => y.Ignore())
            .ForMember(x => x.ReturnConfirmationById, y => y.MapFrom(x => x.ReturnConfirmationById))
            ;

        // From Entity To Domain Entity
        CreateMap<AssetHistoryEF, AssetHistory>()
            .ForMember(x => x.CreatedBy, y => y.Ignore())
            .ForMember(x => x.ModifiedBy, y => y.Ignore())
            .ForMember(x => x.RemovedBy, y => y.Ignore())
        ;

        // From Domain Entity To Entity
        CreateMap<AssetHistory, AssetHistoryEF>();


        // From entity to domain entity
        CreateMap<AssetRelationEF, AssetRelation>()
            .ForMember(x => x.Asset, y => y.Ignore())
            .ForMember(x => x.Document, y => y.Ignore())
            .ForMember(x => x.Organization, y => y.Ignore())
            .ForMember(x => x.FileAttachment, y => y.Ignore())
            ;
        // From domain entity to entity
        CreateMap<AssetRelation, AssetRelationEF>()
            .ForMember(x => x.Asset, y => y.Ignore())
            .ForMember(x => x.Document, y => y.Ignore())
            .ForMember(x => x.Organization, y => y.Ignore())
            .ForMember(x => x.FileAttachment, y => y.Ignore())
            .ForMember(x => x.AssetRelationContext, y => y.Ignore());

        // ReverseMap builds the opposite map from the same configuration, so both directions copy
        // members by name with none ignored.
        CreateMap<AssetRelationContext, AssetRelationContextEF>().ReverseMap();

        // Vendors are loaded by plain name matching, with no members ignored.
        CreateMap<AssetVendorEF, AssetVendor>();
        // AddCollectionMap is given the Models member on both the source and destination sides, so
        // the vendor's models are not left only to AutoMapper's default handling.
        CreateMap<AssetVendor, AssetVendorEF>().AddCollectionMap(x => x.Models!, x => x.Models!);

        // Vendor models load by name matching, like vendors.
        CreateMap<AssetVendorModelEF, AssetVendorModel>();
        // VendorId is ignored on saving, so this map never sets the entity's VendorId from the
        // domain model and any value it holds is left as it was.
        CreateMap<AssetVendorModel, AssetVendorModelEF>()
            .ForMember(x => x.VendorId, x => x.Ignore())
        ;
    }
}
