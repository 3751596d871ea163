/*
 * Registers AutoMapper conversions between the CMDB data-source DTOs, the console's view models
 * and the create/update commands. One view model feeds both commands, most DTO/view-model pairs
 * map both ways by matching names, and the attribute-pair and relation-CI pairs flatten nested
 * reference objects into separate Id and label properties on the view model, then rebuild them on
 * the way back. The maps exist only once MapCMDBDataSources has run on the profile.
 */
using System.Linq;
using AutoMapper;
using Pelbefen.Web.Console.Models.CMDB.DataSource.SynchronizationConfig;
using Pelbefen.Web.DTO.CMDB.DataSource;
using Pelbefen.Web.DTO.CMDB.DataSource.Commands;

namespace Pelbefen.Web.Console.Helpers
{
    public partial class AutoMapProfile : Profile
    {
        /// <summary>
        /// Each CreateMap call registers with this profile, so a pair missing here has no map at
        /// runtime.
        /// </summary>
        public void MapCMDBDataSources()
        {
            // The view model maps to both command types by property-name convention only, with no
            // reverse maps, so a command can never be mapped back to the view model.
            CreateMap<DataSourceSynchronizationConfigVM, CreateDataSourceSynchronizationConfigCommand>();
            CreateMap<DataSourceSynchronizationConfigVM, UpdateDataSourceSynchronizationConfigCommand>();
            CreateMap<DataSourceSynchronizationConfigDto, DataSourceSynchronizationConfigVM>().ReverseMap();
            // Gives null rather than an empty list when SourceList is null or empty. For example,
            // sources with Ids 3 and 7 give [3, 7], and an empty SourceList gives null.
            CreateMap<DataSourcesDto, DataSourcesVM>()
                .ForMember(x => x.SourceListIds, y => y.MapFrom(x => x.SourceList != null && x.SourceList.Any() ? x.SourceList.Select(z => z.Id).ToList() : null));
            // SourceList is ignored because the view model carries only the Ids. On the way back,
            // the DTO's source list is left untouched rather than rebuilt from SourceListIds.
            CreateMap<DataSourcesVM, DataSourcesDto>()
                 .ForMember(x => x.SourceList, y => y.Ignore());
            CreateMap<DataSourceObjectsIdentificationDto, DataSourceObjectsIdentificationVM>().ReverseMap();
            // Each nested reference object becomes an Id and a Name-based label.
            // AdditionalAttribute lands in the TypeOfRewriting properties, so the names do not
            // match by convention.
            CreateMap<DataSourceAttributePairDto, DataSourceAttributePairVM>()
                .ForMember(x => x.SourceAttributeId, y => y.MapFrom(x => x.SourceAttribute.Id))
                .ForMember(x => x.DestinationAttributeId, y => y.MapFrom(x => x.DestinationAttribute.Id))
                .ForMember(x => x.TypeOfRewritingId, y => y.MapFrom(x => x.AdditionalAttribute.Id))
                .ForMember(x => x.SourceAttributeLabel, y => y.MapFrom(x => x.SourceAttribute.Name))
                .ForMember(x => x.DestinationAttributeLabel, y => y.MapFrom(x => x.DestinationAttribute.Name))
                .ForMember(x => x.TypeOfRewritingLabel, y => y.MapFrom(x => x.AdditionalAttribute.Name));
            // ForPath writes into nested members, so AutoMapper creates SourceAttribute,
            // DestinationAttribute and AdditionalAttribute as needed and fills each from its flat
            // Id and label.
            CreateMap<DataSourceAttributePairVM, DataSourceAttributePairDto>()
                .ForPath(x => x.SourceAttribute.Id, y => y.MapFrom(x => x.SourceAttributeId))
                .ForPath(x => x.DestinationAttribute.Id, y => y.MapFrom(x => x.DestinationAttributeId))
                .ForPath(x => x.AdditionalAttribute.Id, y => y.MapFrom(x => x.TypeOfRewritingId))
                .ForPath(x => x.SourceAttribute.Name, y => y.MapFrom(x => x.SourceAttributeLabel))
                .ForPath(x => x.DestinationAttribute.Name, y => y.MapFrom(x => x.DestinationAttributeLabel))
                .ForPath(x => x.AdditionalAttribute.Name, y => y.MapFrom(x => x.TypeOfRewritingLabel));
            // Same flattening as the attribute pair, but over five references, each split into an
            // Id and a label.
            CreateMap<DataSourceAttributeRelationCIPairDto, DataSourceAttributeRelationCIPairVM>()
                .ForMember(x => x.SourceAttributeId, y => y.MapFrom(x => x.SourceAttribute.Id))
                .ForMember(x => x.TypeOfRelationId, y => y.MapFrom(x => x.TypeOfRelation.Id))
                .ForMember(x => x.TypeOfCIId, y => y.MapFrom(x => x.TypeOfCI.Id))
                .ForMember(x => x.SeparatorCharacterId, y => y.MapFrom(x => x.SeparatorCharacter.Id))
                .ForMember(x => x.TypeOfRewritingId, y => y.MapFrom(x => x.TypeOfRewriting.Id))
                .ForMember(x => x.SourceAttributeLabel, y => y.MapFrom(x => x.SourceAttribute.Name))
                .ForMember(x => x.TypeOfRelationLabel, y => y.MapFrom(x => x.TypeOfRelation.Name))
                .ForMember(x => x.TypeOfCILabel, y => y.MapFrom(x => x.TypeOfCI.Name))
                .ForMember(x => x.SeparatorCharacterLabel, y => y.MapFrom(x => x.SeparatorCharacter.Name))
                .ForMember(x => x.TypeOfRewritingLabel, y => y.MapFrom(x => x.TypeOfRewriting.Name));
            // Rebuilds the five nested references from their flat Id and label properties. Each
            // reference is created by ForPath as needed.
            CreateMap<DataSourceAttributeRelationCIPairVM, DataSourceAttributeRelationCIPairDto>()
                .ForPath(x => x.SourceAttribute.Id, y => y.MapFrom(x => x.SourceAttributeId))
                .ForPath(x => x.TypeOfRelation.Id, y => y.MapFrom(x => x.TypeOfRelationId))
                .ForPath(x => x.TypeOfCI.Id, y => y.MapFrom(x => x.TypeOfCIId))
                .ForPath(x => x.SeparatorCharacter.Id, y => y.MapFrom(x => x.SeparatorCharacterId))
                .ForPath(x => x.TypeOfRewriting.Id, y => y.MapFrom(x => x.TypeOfRewritingId))
                .ForPath(x => x.SourceAttribute.Name, y => y.MapFrom(x => x.SourceAttributeLabel))
                .ForPath(x => x.TypeOfRelation.Name, y => y.MapFrom(x => x.TypeOfRelationLabel))
                .ForPath(x => x.TypeOfCI.Name, y => y.MapFrom(x => x.TypeOfCILabel))
                .ForPath(x => x.SeparatorCharacter.Name, y => y.MapFrom(x => x.SeparatorCharacterLabel))
                .ForPath(x => x.TypeOfRewriting.Name, y => y.MapFrom(x => x.TypeOfRewritingLabel));
            // These pairs have matching names, so a plain two-way map covers them.
            CreateMap<DataSourceFieldMappingDto, DataSourceFieldMappingVM>().ReverseMap();
            CreateMap<DataSourceSyncOptionsDto, DataSourceSyncOptionsVM>().ReverseMap();
            CreateMap<DataSourceAttributeRelationCIMappingDto, DataSourceAttributeRelationCIMappingVM>().ReverseMap();
        }
    }
}
