/*
 * Defines AutoMapper maps in both directions between the EF entity models and the domain objects
 * for physical inventories, relations, sheet headers and items, teams, team workers and asset
 * states. The EF-to-domain maps keep references so shared or cyclic object graphs map to one
 * instance each. For headers, items, team definitions and team workers, the domain-to-EF map is
 * declared separately so that navigation members can be ignored.
 */
using AutoMapper;
using Pelbefen.DataAccess.Entities.Models;
using EFM = Pelbefen.DataAccess.Entities.Models;
using OD = Pelbefen.Domain.Entities;

namespace Pelbefen.DataAccess.Core.Helpers
{
    public partial class AutoMapProfile : Profile
    {
        /// <summary>
        /// Called while the partial profile is being configured; maps registered here exist only if
        /// this runs before the mapper configuration is built.
        /// </summary>
        private void MapPhysicalInventoryObjects()
        {
            // PreserveReferences makes AutoMapper reuse an already-mapped destination when the
            // same source object appears again, which stops endless recursion on back-references.
            CreateMap<EFM.PhysicalInventory.PhysicalInventoryEF, OD.PhysicalInventory.PhysicalInventory>()
                .PreserveReferences()
                .ReverseMap();

            CreateMap<EFM.PhysicalInventory.PhysicalInventoryRelationEF, OD.PhysicalInventory.PhysicalInventoryRelation>()
                .PreserveReferences()
                .ReverseMap();

            CreateMap<EFM.PhysicalInventory.PhysicalInventorySheetHeaderEF, OD.PhysicalInventory.PhysicalInventorySheetHeader>()
                .PreserveReferences();
            
            // Ignored navigation members are not written, so a new entity built from a domain
            // header leaves them at their defaults and carries no related graph.
            CreateMap<OD.PhysicalInventory.PhysicalInventorySheetHeader, EFM.PhysicalInventory.PhysicalInventorySheetHeaderEF>()
                .ForMember(x => x.LocationStructure, y => { y.Ignore(); })
                .ForMember(x => x.PhysicalInventory, y => { y.Ignore(); })
                .ForMember(x => x.PhysicalInventoryTeamDefinition, y => { y.Ignore(); })
                .ForMember(x => x.Worker, y => { y.Ignore(); });

            CreateMap<EFM.PhysicalInventory.PhysicalInventorySheetItemEF, OD.PhysicalInventory.PhysicalInventorySheetItem>()
                .PreserveReferences();
            CreateMap<OD.PhysicalInventory.PhysicalInventorySheetItem, EFM.PhysicalInventory.PhysicalInventorySheetItemEF>()
                .ForMember(x => x.Asset, y => { y.Ignore(); })
                .ForMember(x => x.AssetType, y => { y.Ignore(); })
                .ForMember(x => x.AssetLocationStructure, y => { y.Ignore(); })
                .ForMember(x => x.PhysicalInventorySheetHeader, y => { y.Ignore(); });

            CreateMap<EFM.PhysicalInventory.PhysicalInventoryTeamDefinitionEF, OD.PhysicalInventory.PhysicalInventoryTeamDefinition>()
                .PreserveReferences();
            // Unlike the other explicit reverse maps, this one also preserves references; the
            // Workers collection is never filled from the domain side.
            CreateMap<OD.PhysicalInventory.PhysicalInventoryTeamDefinition, EFM.PhysicalInventory.PhysicalInventoryTeamDefinitionEF>()
                .PreserveReferences()
                .ForMember(x => x.Workers, y => { y.Ignore(); });

            CreateMap<EFM.PhysicalInventory.PhysicalInventoryTeamWorkerEF, OD.PhysicalInventory.PhysicalInventoryTeamWorker>()
                .PreserveReferences();
            CreateMap<OD.PhysicalInventory.PhysicalInventoryTeamWorker, EFM.PhysicalInventory.PhysicalInventoryTeamWorkerEF>()
                .ForMember(x => x.PhysicalInventoryTeamDefinition, y => { y.Ignore(); })
                .ForMember(x => x.Worker, y => { y.Ignore(); });

            // No PreserveReferences here, so repeated source instances are mapped as separate
            // copies.
            CreateMap<EFM.PhysicalInventory.PhysicalInventoryAssetStateEF, OD.PhysicalInventory.PhysicalInventoryAssetState>()
                .ReverseMap();
        }
    }
}
