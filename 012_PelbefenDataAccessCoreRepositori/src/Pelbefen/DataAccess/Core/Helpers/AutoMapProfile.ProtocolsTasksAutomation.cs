/*
 * Registers AutoMapper maps between EF entity classes and domain classes for protocols, checklist
 * tasks and automation task template definitions, as one part of a partial profile; each private
 * method only adds its maps once it is called while the profile is being configured.
 */
using AutoMapper;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AssetManagement.Protocols;
using Pelbefen.Domain.Entities;
using Pelbefen.Domain.Entities.IssueChecklistItems;
using Pelbefen.Domain.Entities.Automation;

namespace Pelbefen.DataAccess.Core.Helpers
{
    public partial class AutoMapProfile : Profile
    {
        private void MapProtocolObjects()
        {
            // EF -> Domain
            CreateMap<ProtocolDefinitionEF, ProtocolDefinition>()
                .ReverseMap();

            CreateMap<ProtocolRelationEF, ProtocolRelation>();

            // Domain -> EF (explicit dest refs)
            CreateMap<ProtocolRelation, ProtocolRelationEF>()
                .ForMember(x => x.Asset, y => y.Ignore())
                .ForMember(x => x.Person, y => y.Ignore())
                .ForMember(x => x.Issue, y => y.Ignore())
                .ForMember(x => x.ProtocolDefinition, y => y.Ignore());

            CreateMap<ProtocolTranslationEF, ProtocolTranslation>();

            // Domain -> EF
            CreateMap<ProtocolTranslation, ProtocolTranslationEF>()
                .ForMember(x => x.FileResource, y => y.Ignore());
        }
        private void MapTaskObjects()
        {
            // PreserveReferences reuses one destination for a source object seen twice in a
            // mapping call, so cycles don't recurse forever; MaxDepth(1) limits how deeply this
            // map nests within itself.
            CreateMap<TaskEF, IssueChecklistItem>()
                .PreserveReferences()
                .MaxDepth(1);

            CreateMap<IssueChecklistItem, TaskEF>()
                .ForMember(x => x.Author, y => y.Ignore())
                .ForMember(x => x.CompletedBy, y => y.Ignore());

            CreateMap<TaskTemplateEF, IssueChecklistItemTemplate>()
                .PreserveReferences()
                .MaxDepth(1);

            CreateMap<IssueChecklistItemTemplate, TaskTemplateEF>()
                .ForMember(x => x.CreatedBy, y => y.Ignore());
        }
        private void MapAutomationObjects()
        {
            // ReverseMap adds the domain-to-EF map too, matching members by name both ways.
            CreateMap<TaskTemplateDefinitionEF, TaskTemplateDefinitionDO>()
                .ReverseMap();
        }
    }
}
