/*
 * Registers AutoMapper maps between EF persistence models and domain configuration-item models, in
 * both directions, covering items, their attribute values, organizational-structure links, notes,
 * note attachments and diagrams. Maps from entities to the domain copy related data out. Maps from
 * the domain to entities ignore navigation properties, so only scalar and key values are written.
 * MapConfigurationItem is private, so it has to be called from inside the profile for these maps
 * to exist.
 */
using AutoMapper;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.CMDB.ConfigurationItems;

namespace Pelbefen.DataAccess.Core.Helpers
{
    public partial class AutoMapProfile : Profile
    {
        private void MapConfigurationItem()
        {
            // PreserveReferences reuses objects already mapped in the same pass, so cycles in the
            // graph don't recurse. Person is ignored as a whole, and then only these four fields
            // are copied onto it.
            CreateMap<ConfigurationItemEF, ConfigurationItem>()
                .PreserveReferences()
                .ForPath(x => x.Person, y => y.Ignore())
                .ForPath(x => x.Person.Id, y => y.MapFrom(x => x.Person.Id))
                .ForPath(x => x.Person.DisplayName, y => y.MapFrom(x => x.Person.DisplayName))
                .ForPath(x => x.Person.FirstName, y => y.MapFrom(x => x.Person.FirstName))
                .ForPath(x => x.Person.LastName, y => y.MapFrom(x => x.Person.LastName));

            // Name is trimmed when stored, so " Server01 " is saved as "Server01".
            CreateMap<ConfigurationItem, ConfigurationItemEF>()
                .ForPath(x => x.CIType, y => y.Ignore())
                .ForPath(x => x.Person, y => y.Ignore())
                .ForPath(x => x.Document, y => y.Ignore())
                .ForPath(x => x.Organization, y => y.Ignore())
                .ForMember(x => x.OrganizationalStructure, y => y.Ignore())
                .ForPath(x => x.Asset, y => y.Ignore())
                .ForPath(x => x.UserGroup, y => y.Ignore())
                .ForPath(x => x.DomainController, y => y.Ignore())
                .ForMember(x => x.Name, y => y.MapFrom(x => x.Name.Trim()));

            // The entity's Definition becomes the domain Attribute, and DefinitionId becomes
            // AttributeId.
            CreateMap<AttributeValueEF<ConfigurationItemEF>, ConfigurationItemAttributeValue>()
                .ForMember(x => x.Attribute, y => y.MapFrom(x => x.Definition))
                .ForMember(x => x.AttributeId, y => y.MapFrom(x => x.DefinitionId));

            // The Parent navigation is skipped, but its key is kept by reading Parent.Id into
            // ParentId.
            CreateMap<ConfigurationItemAttributeValue, AttributeValueEF<ConfigurationItemEF>>()
                .ForMember(x => x.Parent, y => y.Ignore())
                .ForMember(x => x.ParentId, y => y.MapFrom(x => x.Parent.Id))
                .ForMember(x => x.Definition, y => y.Ignore())
                .ForMember(x => x.DefinitionId, y => y.MapFrom(x => x.AttributeId));

            CreateMap<ConfigurationItemOrganizationalStructureEF, ConfigurationItemOrganizationalStructure>();

            // Link rows keep only their key values; both navigations are left unset.
            CreateMap<ConfigurationItemOrganizationalStructure, ConfigurationItemOrganizationalStructureEF>()
                .ForPath(x => x.ConfigurationItem, y => y.Ignore())
                .ForPath(x => x.OrganizationalStructure, y => y.Ignore());

            CreateMap<ConfigurationItemNote, ConfigurationItemNoteEF>()
                .ForPath(x => x.ConfigurationItem, y => y.Ignore())
                .ForPath(x => x.UpdatedByUser, y => y.Ignore())
                .ForPath(x => x.CreatedByUser, y => y.Ignore());

            CreateMap<ConfigurationItemNoteEF, ConfigurationItemNote>();
            // ReverseMap also adds the opposite direction, matched by property names.
            CreateMap<ConfigurationItemNoteAttachment, ConfigurationItemNoteAttachmentEF>().ReverseMap();
            CreateMap<ConfigurationItemDiagramEF, ConfigurationItemDiagram>().ReverseMap();
        }
    }
}
