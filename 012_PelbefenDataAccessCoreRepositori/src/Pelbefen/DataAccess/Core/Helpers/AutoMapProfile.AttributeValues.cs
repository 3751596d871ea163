using AutoMapper;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.AgentsInventory;
using Pelbefen.Domain.Entities.CMDB.Agents;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.AgentsInventory;

namespace Pelbefen.DataAccess.Core.Helpers
{
    public partial class AutoMapProfile : Profile
    {
        /// <summary>
        /// Asset attribute values map both ways: loading resolves Definition into the full
        /// Attribute and drops Parent, while saving writes only ParentId and DefinitionId and
        /// leaves both navigations null.
        /// </summary>
        private void MapCMDBConfigurationItemAttributeValue()
        {


            // Parent stays null after loading, so domain code must use other data for the owner;
            // AttributeId comes from DefinitionId even if Definition was not loaded.
            CreateMap<AttributeValueEF<AssetEF>, AssetAttributeValue>()
                // Map Definition
                .ForMember(x => x.Attribute, y => y.MapFrom(x => x.Definition))
                // Map Definition Id
                .ForMember(x => x.AttributeId, y => y.MapFrom(x => x.DefinitionId))

                // PARENT MAPPING
                // We ignore the actual Parent entity object to prevent circular/recursive lookups.
                .ForMember(x => x.Parent, y => y.Ignore());

            // --- DOMAIN -> ENTITY ---
            CreateMap<AssetAttributeValue, AttributeValueEF<AssetEF>>()
                // 1. PARENT MAPPING
                // We don't want to traverse X.Parent. 
                // Instead, we look for X.Parent.Id and put it into EF.ParentId.
                // We Ignore the navigation property 'Parent' entirely.
                .ForMember(x => x.Parent, y => y.Ignore())
                .ForMember(x => x.ParentId, y => y.MapFrom(x => x.Parent.Id))

                // 2. DEFINITION MAPPING
                .ForMember(x => x.Definition, y => y.Ignore())
                .ForMember(x => x.DefinitionId, y => y.MapFrom(x => x.AttributeId));
        }

        /// <summary>
        /// Agent attribute values follow the same rules as asset ones, so a change to either map
        /// should be mirrored in the other.
        /// </summary>
        private void MapAgentAttributeValue()
        {


            // Leaving Definition unset on saving stops EF Core from tracking or inserting a second
            // copy of the definition; the row links to it by DefinitionId alone.
            CreateMap<AttributeValueEF<AgentEF>, AgentAttributeValue>()
                // Map Definition
                .ForMember(x => x.Attribute, y => y.MapFrom(x => x.Definition))
                // Map Definition Id
                .ForMember(x => x.AttributeId, y => y.MapFrom(x => x.DefinitionId))
                // Ignore Parent
                .ForMember(x => x.Parent, y => y.Ignore());

            // --- DOMAIN -> ENTITY ---
            CreateMap<AgentAttributeValue, AttributeValueEF<AgentEF>>()
                // 1. PARENT MAPPING
                // We don't want to traverse X.Parent. 
                // Instead, we look for X.Parent.Id and put it into EF.ParentId.
                // We Ignore the navigation property 'Parent' entirely.
                .ForMember(x => x.Parent, y => y.Ignore())
                .ForMember(x => x.ParentId, y => y.MapFrom(x => x.Parent.Id))

                // 2. DEFINITION MAPPING
                .ForMember(x => x.Definition, y => y.Ignore())
                .ForMember(x => x.DefinitionId, y => y.MapFrom(x => x.AttributeId));
        }


    }
}
