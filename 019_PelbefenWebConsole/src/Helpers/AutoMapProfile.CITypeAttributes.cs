/*
 * Registers AutoMapper maps that turn CMDB DTOs into console view models and view models back into
 * create and update commands, for configuration item type form attributes, CI relations, relation
 * types and relation permits. Each method adds its maps only when it is called on this profile.
 * Members not named in a ForMember are matched by name, as AutoMapper does by default.
 */
using AutoMapper;
using Pelbefen.Web.Console.Models.CMDB.AttributeDefinition;
using Pelbefen.Web.Console.Models.CMDB.CIRelation;
using Pelbefen.Web.Console.Models.CMDB.CIRelationPermit;
using Pelbefen.Web.Console.Models.CMDB.CIRelationType;
using Pelbefen.Web.DTO.CMDB.AssetCITypeFormAttribute;
using Pelbefen.Web.DTO.CMDB.CIRelation;
using Pelbefen.Web.DTO.CMDB.CIRelation.Commands;
using Pelbefen.Web.DTO.CMDB.CIRelationPermit;
using Pelbefen.Web.DTO.CMDB.CIRelationPermit.Commands;
using Pelbefen.Web.DTO.CMDB.CIRelationType.Commands;


namespace Pelbefen.Web.Console.Helpers
{
    public partial class AutoMapProfile : Profile
    {
        public void MapCMDBConfigurationItemTypeAttribute()
        {
            // The DTO's AttributeRequired feeds the view model's Required flag. Other members are
            // copied by name.
            CreateMap<AssetCITypeFormAttributeDto, FormAttributeVM>()
                .ForMember(x => x.Required, y => y.MapFrom(x => x.AttributeRequired));
            // DataType is lifted from the nested Attribute object, so the value view model holds
            // the attribute's data type directly.
            CreateMap<AssetCITypeFormAttributeDto, FormAttributeValueVM>()
                .ForMember(x => x.Required, y => y.MapFrom(x => x.AttributeRequired))
                .ForMember(x => x.DataType, y => y.MapFrom(x => x.Attribute.DataType));
            // This is the reverse direction: the nested Attribute is reduced to its Id, and
            // Required goes back to AttributeRequired. The update map below does the same.
            CreateMap<FormAttributeVM, AssetCITypeFormAttributeForCreationDto>()
                .ForMember(x => x.AttributeId, y => y.MapFrom(x => x.Attribute.Id))
                .ForMember(x => x.AttributeRequired, y => y.MapFrom(x => x.Required));
            CreateMap<FormAttributeVM, AssetCITypeFormAttributeForUpdateDto>()
                .ForMember(x => x.AttributeId, y => y.MapFrom(x => x.Attribute.Id))
                .ForMember(x => x.AttributeRequired, y => y.MapFrom(x => x.Required));
        }

        public void MapCMDBCIRelation()
        {
            // The view model's CIRelationTypeId becomes the command's RelationTypeId in both the
            // create and the update map.
            CreateMap<CIRelationVM, CreateCIRelationCommand>()
            .ForMember(x => x.RelationTypeId, y => y.MapFrom(x => x.CIRelationTypeId));
            CreateMap<CIRelationVM, UpdateCIRelationCommand>()
            .ForMember(x => x.RelationTypeId, y => y.MapFrom(x => x.CIRelationTypeId));
            // Parent, child and relation type objects are flattened into ids, and the relation
            // type's name and inverse name are taken along.
            CreateMap<CIRelationDto, CIRelationVM>()

            .ForMember(x => x.ParentCIId, y => y.MapFrom(x => x.ParentCI.Id))
            .ForMember(x => x.ChildCIId, y => y.MapFrom(x => x.ChildCI.Id))
            .ForMember(x => x.CIRelationTypeId, y => y.MapFrom(x => x.RelationType.Id))
            .ForMember(x => x.CIRelationName, y => y.MapFrom(x => x.RelationType.Name))
            .ForMember(x => x.CIRelationInverseName, y => y.MapFrom(x => x.RelationType.InverseName));

            // These two maps have no ForMember, so they rely only on matching member names.
            CreateMap<CIRelationTypeVM, CreateCIRelationTypeCommand>();
            CreateMap<CIRelationTypeVM, UpdateCIRelationTypeCommand>();
        }
        public void MapCMDBCIRelationPermit()
        {
            CreateMap<CIRelationPermitVM, CreateCIRelationPermitCommand>()
                .ForMember(x => x.RelationTypeId, y => y.MapFrom(x => x.CIRelationTypeId));

            // When IsInverse is true, parent and child are swapped, and so are the relation name
            // and its inverse name. For example, with IsInverse true, ParentCITypeId gets
            // ChildCIType.Id and CIRelationTypeName gets InverseNameTranslated. CIRelationTypeId
            // is never swapped.
            CreateMap<CIRelationPermitDto, CIRelationPermitVM>()
            .ForMember(x => x.ParentCITypeId, y => y.MapFrom(x => x.IsInverse ? x.ChildCIType.Id : x.ParentCIType.Id))
            .ForMember(x => x.ParentCITypeName, y => y.MapFrom(x => x.IsInverse ? x.ChildCIType.NameTranslated : x.ParentCIType.NameTranslated))
            .ForMember(x => x.ChildCITypeId, y => y.MapFrom(x => x.IsInverse ? x.ParentCIType.Id : x.ChildCIType.Id))
            .ForMember(x => x.ChildCITypeName, y => y.MapFrom(x => x.IsInverse ? x.ParentCIType.NameTranslated : x.ChildCIType.NameTranslated))

            .ForMember(x => x.CIRelationTypeId, y => y.MapFrom(x => x.RelationType.Id))
            .ForMember(x => x.CIRelationTypeName, y => y.MapFrom(x => x.IsInverse ? x.RelationType.InverseNameTranslated : x.RelationType.NameTranslated))
            .ForMember(x => x.CIInverseRelationTypeName, y => y.MapFrom(x => x.IsInverse ? x.RelationType.NameTranslated : x.RelationType.InverseNameTranslated));
        }
    }
}
