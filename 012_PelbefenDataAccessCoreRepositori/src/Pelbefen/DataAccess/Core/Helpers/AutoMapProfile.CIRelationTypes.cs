/*
 * Maps relation permits and relation attribute values in both directions between the persistence
 * entities and the domain objects. Reading from an entity fills the domain object's related
 * objects from the entity's related objects, while writing back ignores the entity's navigation
 * properties and keeps only foreign-key ids taken from the domain objects.
 */
using System;
using AutoMapper;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AssetManagement.AssetCITypes;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.CMDB.Relations;
using Pelbefen.Utilities;

namespace Pelbefen.DataAccess.Core.Helpers
{
	public partial class AutoMapProfile : Profile
	{
		private void MapCMDBConfigurationItemRelationPermit()
		{
			// Entity and domain property names differ, so each related object is mapped
			// explicitly.
			CreateMap<ConfigurationItemRelationPermitEF, CIRelationPermit>()
				.ForMember(x => x.ParentCIType,
					y => y.MapFrom(x => x.ParentConfigurationItemType))
				.ForMember(x => x.ChildCIType,
					y => y.MapFrom(x => x.ChildConfigurationItemType))
				.ForMember(x => x.RelationType,
					y => y.MapFrom(x => x.ConfigurationItemRelationType));

			// Only ids are written; for example, a permit whose ParentCIType.Id is 5 gets
			// ParentConfigurationItemTypeId 5.
			CreateMap<CIRelationPermit, ConfigurationItemRelationPermitEF>()
				.ForMember(x => x.ParentConfigurationItemType,
					y => y.Ignore())
				.ForMember(x => x.ChildConfigurationItemType,
					y => y.Ignore())
				.ForMember(x => x.ConfigurationItemRelationType,
					y => y.Ignore())
				.ForMember(x => x.ParentConfigurationItemTypeId,
					y => y.MapFrom(x => x.ParentCIType.Id))
				.ForMember(x => x.ChildConfigurationItemTypeId,
					y => y.MapFrom(x => x.ChildCIType.Id))
				.ForMember(x=>x.ConfigurationItemRelationTypeId,
					y=>y.MapFrom(x=>x.RelationType.Id));
		}

		private void MapCMDBConfigurationItemRelationTypeAttribute()
		{
			// Parent is ignored through ForPath, so the mapped value leaves its owning relation
			// unset.
			CreateMap<AttributeValueEF<ConfigurationItemRelationEF>, CIRelationAttributeValue>()
				.ForMember(x => x.Attribute,
					y => y.MapFrom(x => x.Definition))
				.ForMember(x => x.AttributeId,
					y => y.MapFrom(x => x.DefinitionId))
				.ForPath(x => x.Parent,
					y => y.Ignore());

			// Definition and Parent objects are not built here; DefinitionId comes from
			// AttributeId and ParentId from Parent.Id.
			CreateMap<CIRelationAttributeValue, AttributeValueEF<ConfigurationItemRelationEF>>()
				.ForMember(x => x.Parent,
					y => y.Ignore())
				.ForMember(x => x.ParentId,
					y => y.MapFrom(x => x.Parent.Id))
				.ForMember(x => x.Definition,
					y => y.Ignore())
				.ForMember(x => x.DefinitionId,
					y => y.MapFrom(x => x.AttributeId));
		}
	}
}
