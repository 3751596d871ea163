/*
 * Applies an edit to an existing document. It loads the document with its attribute values and
 * stamps who changed it and when. It then validates and maps the submitted attribute values, may
 * regenerate the number, and syncs each related collection through DocumentRelationService.
 * Changes from the document and from every relation update go into one list, which is turned into
 * history entries and saved in a second commit. Rules for the updated-document event fire between
 * the two commits. A missing document returns NotFound and a failed validation returns
 * UnprocessableEntity, both before anything is saved.
 */
using AutoMapper;
using Microsoft.Extensions.DependencyInjection;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Services.Core.Documents;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.Core.Documents;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Utilities;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.Document.Commands;
using Pelbefen.BusinessLogic.Services.CMDB;
using System.Security.Authentication;
using Pelbefen.Domain.Entities.Core;
using System.Collections.Generic;
using System.Linq;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using System;

namespace Pelbefen.BusinessLogic.Core.Document.CommandHandlers;

public class UpdateDocumentCommandHandler : UpdateCommandHandler<UpdateDocumentCommand, Pelbefen.Domain.Entities.Core.Documents.Document>
{
    /// <summary>
    /// Resolved from the service provider in the constructor; its IdentityId supplies the editor
    /// recorded on the document.
    /// </summary>
    private readonly ICallingUserService callingUserService;
    private DocumentHistoryService documentHistoryService;

    /// <summary>
    /// documentHistoryService is injected directly, while callingUserService is pulled from
    /// serviceProvider, which is also handed to the base handler.
    /// </summary>
    public UpdateDocumentCommandHandler(DAOContext context, IMapper mapper, DocumentHistoryService documentHistoryService, IServiceProvider serviceProvider) : base(context, mapper, serviceProvider)
    {
        callingUserService = serviceProvider.GetService<ICallingUserService>();
        this.documentHistoryService = documentHistoryService;
    }

    /// <summary>
    /// Tells the base update handler which repository holds Document entities; Handle below talks
    /// to _context.DocumentRepository directly.
    /// </summary>
    protected override ICRUDDAORepository<Pelbefen.Domain.Entities.Core.Documents.Document> GetCRUDDAORepository()
    {
        return _context.DocumentRepository;
    }

    public override async Task<ICommandResult> Handle(UpdateDocumentCommand request, CancellationToken cancellationToken)
    {
        string validateAttributesResult;
        // Loads the document with AttributeValues included so MapAttributes can work on the
        // existing values; only the first item of the returned data is used.
        var document = (await _context.DocumentRepository.GetAsync(request.Id,
            new DataQuery { With = new List<string> { "AttributeValues" } })).Data.FirstOrDefault();
        if (document == null)
        {
            return new CommandResult(ResultStatus.NotFound, "Document not found");
        }
        // The audit stamp uses the caller's identity. IdentityId must be set, since .Value on a
        // null nullable throws InvalidOperationException. The timestamp is UTC.
        document!.UpdatedBy = await _context.PersonDAORepository.GetPersonFullNameByIdentity(callingUserService.IdentityId!.Value);
        document.UpdatedByUserId = callingUserService.IdentityId;
        document.UpdatedDate = DateTime.UtcNow;

        // Validation sees only the values the client sent. The empty entries for form attributes
        // are appended afterwards, so they are not validated. Any non-empty message aborts before
        // saving.
        validateAttributesResult = await new AttributeService(_context, MHModule.DocumentManagement, BusinessObjectType.Document).Validate(document, request.AttributeValueList);

        if (!string.IsNullOrEmpty(validateAttributesResult))
        { 
            return new CommandResult(ResultStatus.UnprocessableEntity, validateAttributesResult); 
        }

        // Holds every document attribute definition for the module. MapAttributes matches incoming
        // ids against them, and the number mask receives them too.
        var docAttributes = (await _context.AttributeDefinitionDAORepository.GetAllAsync((int)MHModule.DocumentManagement, (int)BusinessObjectType.Document, new DataQuery())).Data;

        if (request.FormId.HasValue)
        {
            // Reference-type attributes are excluded, so the form's reference fields are never
            // padded with empty entries.
            var formAttributes = (await _context.FormAttributeRepository.GetAllAsync(request.FormId.Value, null, 
                new DataQuery().AddWith("Attribute"))).Data
                .Where(x => x.Attribute.DataType != AttributeDataType.Reference);

            // Every non-reference form attribute missing from the request gets an entry with only
            // AttributeId and DataType, so MapAttributes still passes it to UpdateAttributeValue.
            // For example, take a form with text attribute 5, reference attribute 7 and the sender
            // attribute 9, and a request that names none of them: it gains one entry, for 5.
            foreach (var attribute in formAttributes)
            {
                var hasValue = request.AttributeValueList.Any(x => x.AttributeId == attribute.AttributeId);
                // Prevent Document properties without data to be override by empty value
                if (attribute.Attribute.SystemAttributeCode != SystemAttributeCode.DocumentSender
                    && attribute.Attribute.SystemAttributeCode != SystemAttributeCode.DocumentPersons
                    && attribute.Attribute.SystemAttributeCode != SystemAttributeCode.DocumentAttachments)
                {
                    if (!hasValue)
                    {
                        AttributeValueForManipulationDto attributeForSave = new AttributeValueForManipulationDto()
                        {
                            AttributeId = attribute.AttributeId,
                            DataType = (int)attribute.Attribute.DataType
                        };

                        // This changes the incoming command's list in place.
                        request.AttributeValueList.Add(attributeForSave);
                    }
                }
            }
        }

        // Must run before number regeneration and EditAsync so both see the mapped values.
        MapAttributes(document, request.AttributeValueList, docAttributes);
        
        var docType = await _context.DocumentTypeRepository.GetDocumentTypeByIdAsNoTracking(document.DocumentTypeId);
        // autogenerated Number may become invalid because project link or department or service can be changed
        if (docType != null && docType.UpdateAutoGeneratedNumberWhenEditingDocument == true)
        {
            // Reuses the stored AutoNumber and passes the already-mapped document and definitions
            // to the mask.
            document.Number = docType.GenerateNumberUsingMask(document.AutoNumber, docType.Mask, 
                "", document, docAttributes);
        }

        // The document is marked edited before relation syncing; nothing is persisted until
        // CommitAsync below.
        await _context.DocumentRepository.EditAsync(document);
        // Starts from the changes the document reports; each relation update below appends its own
        // changes, so the history covers both.
        var attributeChanges = document.Changes;
        // Each block below runs only when its collection is non-null and sends the full list of
        // ids. An empty non-null collection is still sent, as an empty list.
        var documentRelationService = new DocumentRelationService(_context);

        //update cost centers
        if (document.CostCenters != null)
        {
            var changes = await documentRelationService.UpdateCostCenters(document.Id,
                document.CostCenters.Select(x => x.Id).ToList());
            attributeChanges.AddRange(changes);
        }

        //update file attachments
        if (document.FileAttachments != null)
        {
            var changes = await documentRelationService.UpdateFileAttachments(document.Id,
                document.FileAttachments.Select(x => x.Id).ToList());
            attributeChanges.AddRange(changes);
        }

        //update sla definition
        if (document.SLADefinitions != null)
        {
            var changes = await documentRelationService.UpdateSLADefinition(document.Id,
                document.SLADefinitions.Select(x => x.Id).ToList());
            attributeChanges.AddRange(changes);
        }

        //update parent documents
        if (document.ParentDocuments != null)
        {
            var changes = await documentRelationService.UpdateParentDocuments(document.Id,
                document.ParentDocuments.Select(x => x.Id).ToList());
            attributeChanges.AddRange(changes);
        }
        
        //update joint communication persons
        if (document.Persons != null)
        {
            var changes = await documentRelationService.UpdatePersons(document.Id,
                document.Persons.Select(x => x.Id).ToList());
            attributeChanges.AddRange(changes);
        }
        
        //update contractor organization
        if (document.ContractorOrganization != null)
        {
            var changes = await documentRelationService.UpdateContractorOrganization(document.Id,
                document.ContractorOrganization.Select(x => x.Id).ToList());
            attributeChanges.AddRange(changes);
        }
        
        //update contracting organizations
        if (document.ContractingOrganizations != null)
        {
            var changes = await documentRelationService.UpdateContractingOrganization(document.Id,
                document.ContractingOrganizations.Select(x => x.Id).ToList());
            attributeChanges.AddRange(changes);
        }
        
        //update contractor organization contact
        if (document.ContractorOrganizationContact != null)
        {
            var changes = await documentRelationService.UpdateContractorOrganizationContact(document.Id,
                document.ContractorOrganizationContact.Select(x => x.Id).ToList());
            attributeChanges.AddRange(changes);
        }
        
        //update contracting organization contact
        if (document.ContractingOrganizationContact != null)
        {
            var changes = await documentRelationService.UpdateContractingOrganizationContact(document.Id,
                document.ContractingOrganizationContact.Select(x => x.Id).ToList());
            attributeChanges.AddRange(changes);
        }

        //update processing activities
        if (document.ProcessingActivities != null)
        {
            var changes = await documentRelationService.UpdateProcessingActivities(document.Id,
                document.ProcessingActivities.Select(x => x.Id).ToList());
            attributeChanges.AddRange(changes);
        }

        //update assets
        if (document.Assets != null)
        {
            var changes = await documentRelationService.UpdateAssets(document.Id,
                document.Assets.Select(x => x.Id).ToList());
            attributeChanges.AddRange(changes);
        }

        // The first commit saves the document edit and all relation updates together.
        var commitResult = await _context.CommitAsync();

        // Rules run only when the commit reports a nonzero result, so an edit that saved nothing
        // triggers no rules.
        if (commitResult != 0)
        {
            await (new RulesInvoker(EventType.UpdatedDocument, document, _context, iss)).Invoke();
        }

        // Definitions are read again after the commit to build the history entries.
        var docAttributeDefinition = (await _context.AttributeDefinitionDAORepository.GetAllAsync((int)MHModule.DocumentManagement, (int)BusinessObjectType.Document, new DataQuery())).Data;
        // Turns the gathered change list into history records.
        var docHistories = await documentHistoryService.GetIssueHistory(document, attributeChanges, docAttributeDefinition);

        // The second commit runs only when there is history to save. It is separate from the
        // first, so a failure here leaves the document update already saved.
        if (docHistories.Any())
        {
            foreach (var docHistory in docHistories)
            {
                await _context.DocumentHistoryRepository.AddAsync(docHistory);
            }
            
            await _context.CommitAsync();
        }

        // The success result carries only the document id.
        return new CommandResult(document.Id);
    }
    
    /// <summary>
    /// Applies each submitted value to the document through its attribute definition. Values whose
    /// AttributeId matches no definition are skipped silently; if definitions share an id, the
    /// first one wins.
    /// </summary>
    private void MapAttributes(Pelbefen.Domain.Entities.Core.Documents.Document document, List<AttributeValueForManipulationDto> attributeValues, List<Domain.Entities.CMDB.Attributes.AttributeDefinition> docAttributes)
    {
        foreach (var dto in attributeValues)
        {
            var dbDefinition = docAttributes.Where(x => x.Id == dto.AttributeId).FirstOrDefault();

            if (dbDefinition != null)
            {
                document.UpdateAttributeValue(dbDefinition, dto);
            }
        }
    }
}
