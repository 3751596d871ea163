/*
 * Defines AutoMapper maps in both directions between the domain CI relation and its EF entity,
 * pairing id properties whose names differ, such as ParentCIId with ParentConfigurationItemId.
 * Mapping toward the entity sets only the foreign key ids and the attribute values. Mapping back
 * also fills the parent, child and relation type objects.
 */
using AutoMapper;
using Pelbefen.DataAccess.Entities.Models;

namespace Pelbefen.DataAccess.Core.Helpers;

/// <summary>
/// Auto mapper for mapping domain object models with EF models.
/// </summary>
public partial class AutoMapProfile : Profile
{
    /// <summary>
    /// Ignoring the three navigation properties in the entity direction means a mapped relation
    /// refers to its items and type by id alone. The reverse map copies those navigations across,
    /// so they only carry data when the entity was loaded with them.
    /// </summary>
    private void MapCMDBConfigurationItemRelation()
    {
        // Domain model to entity/database model
        _ = CreateMap<Domain.Entities.CMDB.Relations.CIRelation, ConfigurationItemRelationEF>()
            .ForMember(x => x.ParentConfigurationItem, y => y.Ignore())
            .ForMember(x => x.ChildConfigurationItem, y => y.Ignore())
            .ForMember(x => x.ConfigurationItemRelationType, y => y.Ignore())
            .ForMember(x => x.ParentConfigurationItemId, y => y.MapFrom(x => x.ParentCIId))
            .ForMember(x => x.ChildConfigurationItemId, y => y.MapFrom(x => x.ChildCIId))
            .ForMember(x => x.ConfigurationItemRelationTypeId, y => y.MapFrom(x => x.RelationTypeId))
            .ForMember(x => x.AttributeValues, y => y.MapFrom(x => x.AttributeValues));

        // Entity/database model to domain model
        _ = CreateMap<ConfigurationItemRelationEF, Domain.Entities.CMDB.Relations.CIRelation>()
            .ForMember(x => x.ParentCIId, y => y.MapFrom(x => x.ParentConfigurationItemId))
            .ForMember(x => x.ChildCIId, y => y.MapFrom(x => x.ChildConfigurationItemId))
            .ForMember(x => x.RelationTypeId, y => y.MapFrom(x => x.ConfigurationItemRelationTypeId))
            .ForMember(x => x.ParentCI, y => y.MapFrom(x => x.ParentConfigurationItem))
            .ForMember(x => x.ChildCI, y => y.MapFrom(x => x.ChildConfigurationItem))
            .ForMember(x => x.RelationType, y => y.MapFrom(x => x.ConfigurationItemRelationType))
            .ForMember(x => x.AttributeValues, y => y.MapFrom(x => x.AttributeValues));
    }
}
