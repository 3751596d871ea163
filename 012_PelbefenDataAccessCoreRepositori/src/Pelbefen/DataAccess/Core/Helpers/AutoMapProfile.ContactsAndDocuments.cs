/*
 * Registers AutoMapper maps between the EF persistence models and the domain entities for
 * contacts, documents, cost centers, persons and projects. Most pairs use ReverseMap, so both
 * directions copy same-named members by convention. Documents need one map per direction: loading
 * a document turns its relation rows into typed collections, and saving it leaves some navigation
 * objects untouched. The attribute-value maps rename EF Definition/DefinitionId to domain
 * Attribute/AttributeId, and when saving they write only the key columns.
 */
using System.Linq;
using AutoMapper;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Domain.Entities.Core.Documents;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.Users;

namespace Pelbefen.DataAccess.Core.Helpers {
    public partial class AutoMapProfile : Profile {

        private void MapCoreContactObjects() {
            // ReverseMap adds the map in the opposite direction, so contacts map both ways by
            // member name alone.
            CreateMap<ContactEF, Contact>().ReverseMap();
            CreateMap<ContactRelation, ContactRelationEF>().ReverseMap();

            // Each collection filters the relation rows and then selects the related object. For
            // example, three DocumentRelationDocument rows, two with a CostCenterId and one with a
            // PersonId, give two CostCenters and one Person. A null relation collection makes the
            // member null rather than empty, through the ?. operator. Cost centers, SLA
            // definitions, parents and persons are filtered on their foreign key, not the
            // navigation, so a row whose navigation isn't loaded adds a null entry. AfterMap
            // clears Changes, so a freshly mapped document starts with no recorded changes.
            CreateMap<DocumentEF, Document>()
                // Issue relations
                .ForMember(x => x.Issues, x => x.MapFrom((y, d) => y.IssueRelation?
                    .Where(b => b.Issue != null)
                    .Select(z => z.Issue)
                    .ToList()))
                // Cost Center relations
                .ForMember(x => x.CostCenters, x => x.MapFrom((y, d) => y.DocumentRelationDocument?
                    .Where(b => b.CostCenterId.HasValue)
                    .Select(z => z.CostCenter)
                    .ToList()))
                // SLA relations
                .ForMember(x => x.SLADefinitions, x => x.MapFrom((y, d) => y.DocumentRelationDocument?
                    .Where(b => b.SLADefinitionId.HasValue)
                    .Select(z => z.SLADefinition)
                    .ToList()))
                // Parent relations
                .ForMember(x => x.ParentDocuments, x => x.MapFrom((y, d) => y.DocumentRelationDocument?
                    .Where(b => b.ParentDocumentId.HasValue)
                    .Select(z => z.ParentDocument)
                    .ToList()))
                // Person relations
                .ForMember(x => x.Persons, x => x.MapFrom((y, d) => y.DocumentRelationDocument?
                    .Where(b => b.PersonId.HasValue)
                    .Select(z => z.Person)
                    .ToList()))
                // Asset relations
                .ForMember(x => x.Assets, x => x.MapFrom((y, d) => y.AssetRelation?
                    .Where(b => b.Asset != null)
                    .Select(z => z.Asset)
                    .ToList()))
                .AfterMap((from, to) => { to.Changes.Clear(); });

            // The save direction is declared on its own. This lets Sender, Recipient and
            // LocationStructure be skipped, so those related objects on the EF document are not
            // overwritten.
            CreateMap<Document, DocumentEF>()
                .ForPath(x => x.Sender, y => y.Ignore())
                .ForPath(x => x.Recipient, y => y.Ignore())
                .ForPath(x => x.LocationStructure, y => y.Ignore());

            CreateMap<DocumentStatusEF, DocumentStatus>();
            CreateMap<DocumentHistory, DocumentHistoryEF>().ReverseMap();
            CreateMap<DocumentType, DocumentTypeEF>().ReverseMap();
            CreateMap<DocumentStatus, DocumentStatusEF>().ReverseMap();
            CreateMap<DocumentRelation, DocumentRelationEF>().ReverseMap();
            // Unlike the pairs above, this one is written EF-first, but ReverseMap still covers
            // both directions.
            CreateMap<DocumentRelationContextEF, DocumentRelationContext>().ReverseMap();

            // Document Attribute Value Mappings
            CreateMap<AttributeValueEF<DocumentEF>, DocumentAttributeValue>()
                .ForMember(x => x.Attribute, y => y.MapFrom(x => x.Definition))
                .ForMember(x => x.AttributeId, y => y.MapFrom(x => x.DefinitionId));

            // Parent and Definition navigations are ignored, and only ParentId and DefinitionId
            // are written. This stops the mapping from attaching copies of the parent document or
            // the attribute definition.
            CreateMap<DocumentAttributeValue, AttributeValueEF<DocumentEF>>()
                .ForMember(x => x.Parent, y => y.Ignore())
                .ForMember(x => x.ParentId, y => y.MapFrom(x => x.Parent.Id))
                .ForMember(x => x.Definition, y => y.Ignore())
                .ForMember(x => x.DefinitionId, y => y.MapFrom(x => x.AttributeId));

            CreateMap<CostCenter, CostCenterEF>().ReverseMap();
            CreateMap<CostCenterRelation, CostCenterRelationEF>().ReverseMap();

            // CostCenter Attribute Value Mappings
            CreateMap<AttributeValueEF<CostCenterEF>, CostCenterAttributeValue>()
                .ForMember(x => x.Attribute, y => y.MapFrom(x => x.Definition))
                .ForMember(x => x.AttributeId, y => y.MapFrom(x => x.DefinitionId));

            // Same key-only save pattern as for documents, here for cost-center attribute values.
            CreateMap<CostCenterAttributeValue, AttributeValueEF<CostCenterEF>>()
                .ForMember(x => x.Parent, y => y.Ignore())
                .ForMember(x => x.ParentId, y => y.MapFrom(x => x.Parent.Id))
                .ForMember(x => x.Definition, y => y.Ignore())
                .ForMember(x => x.DefinitionId, y => y.MapFrom(x => x.AttributeId));

            // Contact Attribute Value Mappings
            CreateMap<AttributeValueEF<ContactEF>, ContactAttributeValue>()
                .ForMember(x => x.Attribute, y => y.MapFrom(x => x.Definition))
                .ForMember(x => x.AttributeId, y => y.MapFrom(x => x.DefinitionId));

            // Contact attribute values are saved the same way, with only the parent and definition
            // keys written.
            CreateMap<ContactAttributeValue, AttributeValueEF<ContactEF>>()
                .ForMember(x => x.Parent, y => y.Ignore())
                .ForMember(x => x.ParentId, y => y.MapFrom(x => x.Parent.Id))
                .ForMember(x => x.Definition, y => y.Ignore())
                .ForMember(x => x.DefinitionId, y => y.MapFrom(x => x.AttributeId));

            // Person Attribute Value Mappings
            CreateMap<AttributeValueEF<PersonEF>, PersonAttributeValue>()
                .ForMember(x => x.Attribute, y => y.MapFrom(x => x.Definition))
                .ForMember(x => x.AttributeId, y => y.MapFrom(x => x.DefinitionId));

            // Person attribute values follow the same pattern, so changes to any one
            // attribute-value map likely need matching changes in the other three.
            CreateMap<PersonAttributeValue, AttributeValueEF<PersonEF>>()
                .ForMember(x => x.Parent, y => y.Ignore())
                .ForMember(x => x.ParentId, y => y.MapFrom(x => x.Parent.Id))
                .ForMember(x => x.Definition, y => y.Ignore())
                .ForMember(x => x.DefinitionId, y => y.MapFrom(x => x.AttributeId));

            // Projects map both ways by convention, with no member overrides.
            CreateMap<ProjectEF, Project>().ReverseMap();
        }
    }
}
