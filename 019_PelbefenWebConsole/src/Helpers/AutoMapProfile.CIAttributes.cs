/*
 * Registers AutoMapper maps that turn attribute-definition DTOs into view models and turn view
 * models back into create, update and attribute-value commands. The maps bridge the DTO's
 * DataType/ControlType members and the view models' DataTypeId/ControlTypeId members.
 */
using AutoMapper;
using Pelbefen.Web.Console.Models.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition.Commands;
using Pelbefen.Web.DTO.CMDB.CIRelationAttributeValue.Commands;

namespace Pelbefen.Web.Console.Helpers
{
    public partial class AutoMapProfile : Profile
    {

        /// <summary>
        /// The maps exist only if this method runs while the profile is being configured, because
        /// AutoMapper reads maps when it builds its configuration.
        /// </summary>
        public void MapCMDBConfigurationItemAttribute()
        {
            // ReverseMap adds the opposite direction, so both view models convert into each other
            // by matching member names.
            CreateMap<AttributeDefinitionVM, AttributeDefinitionNoValidationVM>()
                .ReverseMap()
            ;
            CreateMap<AttributeDefinitionDto, AttributeDefinitionVM>()
                .ForMember(x => x.DataTypeId, y => y.MapFrom(x => x.DataType))
                .ForMember(x => x.ControlTypeId, y => y.MapFrom(x => x.ControlType))
                .ForMember(x => x.DictionaryDefinitionId, y => y.MapFrom(x => x.DictionaryDefinitionId))
            ;

            CreateMap<AttributeDefinitionDto, AttributeDefinitionNoValidationVM>()
                .ForMember(x => x.DataTypeId, y => y.MapFrom(x => x.DataType))
                .ForMember(x => x.ControlTypeId, y => y.MapFrom(x => x.ControlType))
                .ForMember(x => x.DictionaryDefinitionId, y => y.MapFrom(x => x.DictionaryDefinitionId))
            ;

            // The DTO's Id goes to the nested Attribute.Id, not to the value's own Id, which is
            // ignored and keeps its default. ForPath is needed because the targets are nested
            // members of Attribute.
            CreateMap<AttributeDefinitionDto, FormAttributeValueVM>()
                .ForMember(x => x.Id, y=> y.Ignore())
                .ForPath(x => x.Attribute.Id, y => y.MapFrom(x => x.Id))
                .ForPath(x => x.Attribute.Name, y => y.MapFrom(x => x.Name))
                .ForPath(x => x.Attribute.DataTypeId, y => y.MapFrom(x => x.DataType))
                .ForPath(x => x.Attribute.ControlTypeId, y => y.MapFrom(x => x.ControlType))
            ;

            CreateMap<AttributeDefinitionVM, CreateAttributeDefinitionCommand>()
                .ForMember(x => x.DataType, y => y.MapFrom(x => x.DataTypeId))
                .ForMember(x => x.ControlType, y => y.MapFrom(x => x.ControlTypeId))
           ;
            CreateMap<AttributeDefinitionVM, UpdateAttributeDefinitionCommand>()
                .ForMember(x => x.DataType, y => y.MapFrom(x => x.DataTypeId))
                .ForMember(x => x.ControlType, y => y.MapFrom(x => x.ControlTypeId))
            ;

            // The map leaves CIRelationId unset, so it has to be assigned separately before the
            // command is used.
            CreateMap<FormAttributeValueVM, CreateCIRelationAttributeValueCommand>()
                .ForMember(x => x.CIRelationId, y => y.Ignore())
            ;

            CreateMap<FormAttributeValueVM, AttributeValueForManipulationDto>()
                .ReverseMap()
            ;
            CreateMap<ValueWithAttributesVM, IdValueWithAttributesDto>()
                .ReverseMap()
            ;
        }
    }
}
