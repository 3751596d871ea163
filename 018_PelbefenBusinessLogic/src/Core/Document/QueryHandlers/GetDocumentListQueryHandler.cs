/*
 * Builds the document list response for a GetDocumentListQuery. Handle first reads the requested
 * includes from request.With and strips the ones it loads itself, so the repository query does not
 * see them. It then either returns the documents tied to one parent document, issue, asset,
 * organization or person, or lists documents by type and the user's data access levels. Only that
 * last path enriches the documents with separately loaded relations, dictionary attribute text,
 * attachment names and item styles, then converts them to DocumentDto objects. Each enrichment
 * step changes the same domain list held in the CommandResult before its Data is replaced.
 */
using AutoMapper;
using MediatR;
using Microsoft.Extensions.Logging;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Domain.Entities.Core.Documents;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.Document;
using Pelbefen.Web.DTO.Core.Document.Queries;
using Pelbefen.Domain.Entities.Dictionaries;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.DataAccess.Core.Repositories;

namespace Pelbefen.BusinessLogic.Core.Document.QueryHandlers
{
    public class GetDocumentListQueryHandler : GetListQueryHandler<GetDocumentListQuery, Domain.Entities.Core.Documents.Document>
    {
        /// <summary>
        /// Supplies the user's document data access levels, which are passed to the repository for
        /// the plain listing.
        /// </summary>
        private readonly UserConditionalGroupService conditionalService;
        public GetDocumentListQueryHandler(DAOContext context, IMapper mapper,UserConditionalGroupService conditionalService)
            : base(context, mapper)
        {
            this.conditionalService = conditionalService;
        }


        /// <summary>
        /// Gives the base list handler the document repository to read from.
        /// </summary>
        protected override DataAccess.Core.Repositories.Common.IReadDAORepository<Domain.Entities.Core.Documents.Document> GetReadDAORepository()
        {
            return this._context.DocumentRepository;
        }

        public override async Task<ICommandResult> Handle(GetDocumentListQuery request, CancellationToken cancellationToken)
        {
            // Uses Contains rather than Remove, so the AttributeValues.Attribute include stays in
            // the query and the attributes arrive loaded for the dictionary loops below.
            bool WithAttributes = request.With?.Contains(nameof(Domain.Entities.Core.Documents.Document.AttributeValues) + "." + nameof(DocumentAttributeValue.Attribute)) == true;
            // Remove returns true only when the key was present, so each flag is set and its key
            // is taken out of With in one step; those relations are filled per document after the
            // main query.
            bool WithIssue = request.With?.Remove(nameof(Domain.Entities.Core.Documents.Document.Issues)) == true;
            bool WithOtherDocuments = request.With?.Remove("Documents") == true;
            bool WithCostCenters = request.With?.Remove(nameof(Domain.Entities.Core.Documents.Document.CostCenters)) == true;
            bool WithAssets = request.With?.Remove(nameof(Domain.Entities.Core.Documents.Document.Assets)) == true;
            // Checked with Contains because the key is swapped for a deeper include just below,
            // not simply dropped.
            bool WithSLA = request.With?.Contains("SLADefinition") == true;
            bool WithPersons = request.With?.Remove(nameof(Domain.Entities.Core.Documents.Document.Persons)) == true;
            bool WithContractor = request.With?.Remove(nameof(Domain.Entities.Core.Documents.Document.ContractorOrganization)) == true;
            bool WithContracting = request.With?.Remove("ContractingOrganization") == true;
            bool WithContractorContact = request.With?.Remove(nameof(Domain.Entities.Core.Documents.Document.ContractorOrganizationContact)) == true;
            bool WithContractingContact = request.With?.Remove(nameof(Domain.Entities.Core.Documents.Document.ContractingOrganizationContact)) == true;
            bool WithProcessingActivities = request.With?.Remove(nameof(Domain.Entities.Core.Documents.Document.ProcessingActivities)) == true;

            if (WithSLA)
            {
                request.With?.Remove("SLADefinition");
                // Loads the relation rows with their SLA definition and its name entries, which
                // the SLA step reads from DocumentRelationDocument instead of querying again.
                request.With?.Add("DocumentRelationDocument.SLADefinition.Name.Entries");
            }

            var levels = await this.conditionalService.GetDocumentDataAccessLevel();
            // The association filters are tried in this order, so when ParentDocumentId and
            // AssignedToIssueId are both set, only the parent filter applies. Each branch returns
            // the repository result directly, so none of the enrichment, attribute, attachment,
            // style or DTO steps below run for it.
            if (request.ParentDocumentId != null)
            {
                var res = await this._context.DocumentRepository.GetAllAssociatedWithDocumentAsync(
                    (Guid)request.ParentDocumentId,
                    request
                );
                return new CommandResult(res);
            }
            else if (request.AssignedToIssueId != null)
            {
                var res = await this._context.DocumentRepository.GetAllAssociatedWithIssueAsync(
                    (Guid)request.AssignedToIssueId,
                    request
                );
                return new CommandResult(res);
            }
            else if (request.AssignedToAssetId != null)
            {
                var res = await this._context.DocumentRepository.GetAllAssociatedWithAssetAsync(
                    (Guid)request.AssignedToAssetId,
                    request
                );
                return new CommandResult(res);
            }
            else if (request.AssignedToOrganizationId != null)
            {
                var res = await this._context.DocumentRepository.GetAllAssociatedWithOrganizationAsync(
                    (Guid)request.AssignedToOrganizationId,
                    request
                );
                return new CommandResult(res);
            }
            else if (request.AssignedToPersonId != null)
            {
                var res = await this._context.DocumentRepository.GetAllAssociatedWithPersonAsync(
                    (Guid)request.AssignedToPersonId,
                    request
                );
                return new CommandResult(res);
            }

            // The plain listing is the only call that receives the document type and the access
            // levels read above.
            var result = await this._context.DocumentRepository.GetAllAsync(
                request,
                request.DocumentTypeId,
                levels
            );


            var cmd = new CommandResult(result);
            // The enrichment loops below read and change this list, which is the same object held
            // in cmd.Data.
            var documents = cmd.Data as List<Domain.Entities.Core.Documents.Document>;

            if (WithIssue)
            {
                // One repository call per document with a default DataQuery, so 20 documents with
                // Issues requested cost 20 extra queries; the other flags below work the same way.
                foreach (var doc in documents)
                {
                    doc.Issues = (await this._context.IssueRepository.GetAllAssociatedWithDocumentAsync(doc.Id, new DataQuery())).Data;
                }
            }

            if (WithCostCenters)
            {
                foreach (var doc in documents)
                {
                    doc.CostCenters = (await this._context.CostCenterRepository.GetAllAssociatedWithDocumentAsync(doc.Id, new DataQuery())).Data;
                }
            }

            if (WithOtherDocuments)
            {
                foreach (var doc in documents)
                {
                    doc.ChildDocuments = (await this._context.DocumentRepository.GetAllAssociatedWithDocumentAsync(doc.Id, new DataQuery())).Data;
                }
            }

            if (WithAssets)
            {
                foreach (var doc in documents)
                {
                    doc.Assets = (await this._context.AssetRepository.GetAllRelatedWithDocument(doc.Id)).Data;
                }
            }

            if (WithPersons)
            {
                foreach (var document in documents)
                {
                    document.Persons = await this._context.PersonDAORepository.GetAllAssociatedWithDocumentForListAsync(document.Id);
                }
            }
            if (WithSLA)
            {
                foreach (var document in documents)
                {
                    // Keeps only the relation rows that carry an SLA definition id, in relation
                    // order; rows repeating the same definition give repeated entries.
                    var sla = document.DocumentRelationDocument.Where(x => x.SLADefinitionId.HasValue).Select(x => x.SLADefinition).ToList();
                    document.SLADefinitions = sla;
                }
            }

            if (WithContractor)
            {
                foreach (var document in documents)
                {
                    document.ContractorOrganization = (await this._context.OrganizationsRepository.GetAllAssociatedWithDocument(document.Id, DocumentOrganizationRelationContextCode.ContractorOrganization, new DataQuery())).Data;
                }
            }

            if (WithContracting)
            {
                foreach (var document in documents)
                {
                    document.ContractingOrganizations = (await this._context.OrganizationsRepository.GetAllAssociatedWithDocument(document.Id, DocumentOrganizationRelationContextCode.ContractingOrganization, new DataQuery())).Data;
                }
            }

            if (WithContractorContact)
            {
                foreach (var document in documents)
                {
                    document.ContractorOrganizationContact = (await this._context.ContactRepository.GetAllAssociatedWithDocument(document.Id, DocumentContactRelationContextCode.ContractorOrganizationContact, new DataQuery())).Data;
                }
            }

            if (WithContractingContact)
            {
                foreach (var document in documents)
                {
                    document.ContractingOrganizationContact = (await this._context.ContactRepository.GetAllAssociatedWithDocument(document.Id, DocumentContactRelationContextCode.ContractingOrganizationContact, new DataQuery())).Data;
                }
            }

            if (WithProcessingActivities)
            {
                foreach (var document in documents)
                {
                    document.ProcessingActivities = (await this._context.ProcessingActivitiesRecord.GetAllAssociatedWithDocument(document.Id)).Data;
                }
            }

            DataQuery dataOptions = new DataQuery();
            dataOptions.AddWith("Values");
            var dictionaryRepository = (this._context.DictionaryDefinitionRepository as DataAccess.Core.Repositories.Common.ReadDAORepository<Domain.Entities.Dictionaries.DictionaryDefinition, DataAccess.Entities.Models.Dictionaries.DictionaryDefinitionEF>);
            // Dictionary definitions are loaded with their Values whether or not attributes were
            // requested, and the call blocks on Result rather than awaiting.
            var definitions = dictionaryRepository.GetAllAsync(dataOptions).Result.Data;
            if (WithAttributes)
            {
                foreach (var doc in documents)
                {
                    doc.MapDictionaryAttributes();
                    // Resolves a single chosen dictionary value id to its text by finding the
                    // attribute's definition and then the value with that id.
                    foreach (var attribute in doc.AttributeValues.Where(x => x.Attribute.DataType == AttributeDataType.DictionaryValue && x.DictionaryValueId.HasValue))
                    {
                        // If the definition or the chosen value is missing, StringValue is set
                        // to null.
                        attribute.StringValue = definitions.FirstOrDefault(x =>
                                    x.Id == attribute.Attribute.DictionaryDefinitionId
                            )?.Values?.FirstOrDefault(y => y.Id == attribute.DictionaryValueId)?.Value;
                    }
                    // For select controls this runs after the single-value lookup, so its result
                    // replaces that text. Join keeps the order of DictionaryValueIds and drops ids
                    // with no matching value: ids [b, a] with a = "Low" and b = "High" give
                    // "High,Low".
                    foreach (var attribute in doc.AttributeValues.Where(x => x.Attribute.DataType == AttributeDataType.DictionaryValue && (x.Attribute.ControlType == AttributeControlType.MultiSelect || x.Attribute.ControlType == AttributeControlType.SingleSelect)))
                    {
                        // Attributes without a definition id keep whatever StringValue they
                        // already had.
                        if (attribute?.Attribute?.DictionaryDefinitionId != null)
                        {
                            var matchingValues = definitions.FirstOrDefault(x =>
                                        x.Id == attribute.Attribute.DictionaryDefinitionId
                                )?.Values;
                            // A definition that cannot be found gives an empty string, as does a
                            // null id list.
                            attribute.StringValue = matchingValues == null ? string.Empty : string.Join(",", (attribute.DictionaryValueIds ?? new List<Guid>()).Join(matchingValues, id => id, val => val.Id, (id, val) => val.Value));
                        }
                    }
                    foreach (var attribute in doc.AttributeValues.Where(x => x.Attribute.DataType == AttributeDataType.String && (x.Attribute.ControlType == AttributeControlType.MultiSelect || x.Attribute.ControlType == AttributeControlType.SingleSelect)))
                    {
                        // Free-text select attributes store their choices in StringValueList; they
                        // are joined with commas, and a null list gives an empty string.
                        attribute.StringValue = string.Join(",", attribute.StringValueList ?? new List<string>());
                    }
                }
            }

            // Attachment names for all listed documents come from a single query, then are split
            // per document below.
            var attachments = this._context.FileResourceRepository.GetOnlyNamesForAllAssociatedWithDocuments(documents.Select(x => x.Id).ToList()).Data;

            foreach (var doc in documents)
            {
                // A document gets each attachment whose id matches the FileAttachmentId of one of
                // its relation rows, so this depends on DocumentRelationDocument being loaded.
                doc.FileAttachments = attachments.Where(x => doc.DocumentRelationDocument.Any(y => y.FileAttachmentId == x.Id)).ToList();
            }

            // Takes every UI item template for the Document business object, passing null as the
            // second argument, for computing per-document styles.
            var itemDetails = await _context.UIItemTemplates
                .GetAllByBusinessObject(
                    BusinessObjectType.Document,
                    null,
                    new DataQuery()
                );
            var itemTemplates = itemDetails.Data;


            // The repository is cast to DocumentDAORepository to reach GetItemStyles; the styles
            // travel on the result beside the data rather than inside each DTO.
            var styles = await ((DocumentDAORepository)_context.DocumentRepository).GetItemStyles(itemTemplates, documents.Select(x => x.Id));
            cmd.Styles = styles;

            // Replaces the domain list with DocumentDto objects, mapping each into a new instance
            // and filling NameTranslated on its SLA definitions in the user's language.
            cmd.Data = (cmd.Data as List<Domain.Entities.Core.Documents.Document>).ConvertAll(x =>
            {
                var mapped = new DocumentDto();
                this.mapper.Map(x, mapped);
                if (mapped.SLADefinitions != null)
                {
                    foreach (var item in mapped.SLADefinitions)
                    {
                        item.NameTranslated = item.Name?.GetText(this._context.UserLanguage);
                    }
                }
                return mapped;
            });
            return cmd;
        }

        /// <summary>
        /// Maps one domain document to a new DocumentDto and fills its translated SLA names, with
        /// the same steps as the conversion at the end of Handle.
        /// </summary>
        private DocumentDto DocumentTranslate(Domain.Entities.Core.Documents.Document x)
        {
            var res = new DocumentDto();
            this.mapper.Map(x, res);
            if (res.SLADefinitions != null)
            {
                foreach (var item in res.SLADefinitions)
                {
                    // A definition with no Name leaves NameTranslated null.
                    item.NameTranslated = item.Name?.GetText(this._context.UserLanguage);
                }
            }
            return res;
        }
    }
}
