/*
 * Creates one document of the requested type from submitted attribute values. Handle validates the
 * values, checks that an optional linked ticket exists, maps the values onto a new entity, builds
 * its number, barcode and reference number from the type's masks, and adds the document with an
 * optional ticket relation and its relation links. One commit covers all of these, and the
 * registration rules run only when that commit reports written rows. The new document's id is
 * returned.
 */
using AutoMapper;
using Microsoft.Extensions.DependencyInjection;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.BusinessLogic.Services.CMDB;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Domain.Entities.Core.Documents;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Utilities;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.Document.Commands;

namespace Pelbefen.BusinessLogic.Core.Document.CommandHandlers
{
    using Pelbefen.Domain.Entities.Core;
    public class CreateDocumentCommandHandler : CreateCommandHandler<CreateDocumentCommand, Domain.Entities.Core.Documents.Document>
    {
        private readonly ICallingUserService callingUserService;
        private readonly UserConditionalGroupService conditionalGroupService;

        public CreateDocumentCommandHandler(DAOContext context, IMapper mapper, IServiceProvider serviceProvider, 
            UserConditionalGroupService conditionalGroupService) : base(context, mapper, serviceProvider)
        {
            callingUserService = serviceProvider.GetService<ICallingUserService>();
            this.conditionalGroupService = conditionalGroupService;
        }

        protected override ICRUDDAORepository<Domain.Entities.Core.Documents.Document> GetCRUDDAORepository()
        {
            return _context.DocumentRepository;
        }

        public async override Task<ICommandResult> Handle(CreateDocumentCommand request, CancellationToken cancellationToken)
        {
            // The request must carry a DocumentTypeId; casting a null nullable Guid throws before
            // any work is done.
            Domain.Entities.Core.Documents.Document dao = new() { Id = Guid.NewGuid(), 
                DralaDexId = _context.DralaDexId,
                DocumentTypeId = (Guid)request.DocumentTypeId!
            };

            // A non-empty message from the validator is returned as UnprocessableEntity, and
            // nothing has been added at that point.
            string validationResult = await new AttributeService(_context, MHModule.DocumentManagement, BusinessObjectType.Document)
                    .Validate(dao, request.AttributeValueList);

            if (!string.IsNullOrEmpty(validationResult))
            {
                return new CommandResult(Utilities.ResultStatus.UnprocessableEntity, validationResult);
            }
            // The ticket check comes before anything is added, so a wrong ticket id leaves no
            // partial document behind.
            if (request.AssignedToIssueId.HasValue && !await _context.IssueRepository.ExistsIssue((Guid)request.AssignedToIssueId))
            {
                var result = new CommandResult();
                result.AddErrorMessage("", $"Ticket with ID {request.AssignedToIssueId} does not exist!");
                result.CommandStatus = Utilities.ResultStatus.NotFound;
                return result;
            }
            // One list of document attribute definitions feeds both MapAttributes and
            // GenerateDocumentAutoNumbers.
            var docAttributes = (await _context.AttributeDefinitionDAORepository.GetAllAsync((int)MHModule.DocumentManagement, (int)BusinessObjectType.Document, new DataQuery())).Data;

            // Mapping must come before numbering, because the number generators receive dao and
            // the incoming number is read from dao.AttributeValues.
            MapAttributes(dao, request.AttributeValueList, docAttributes);

            await GenerateDocumentAutoNumbers(dao, docAttributes);

            // The document is added only after its Number, Barcode and ReferenceNumber are set.
            await GetCRUDDAORepository().AddAsync(dao);

            if (request.AssignedToIssueId != null)
            {
                // The relation points at dao.Id, which is set when dao is created.
                var ir = new IssueRelation()
                {
                    Id = Guid.NewGuid(),
                    IssueId = request.AssignedToIssueId,
                    DocumentId = dao.Id,
                    DralaDexId = _context.DralaDexId, 
                    CreatedDate = DateTime.UtcNow,
                };
                await _context.IssueRelationRepository.AddAsync(ir);
            }

            DocumentRelationService documentRelationService = new DocumentRelationService(_context);

            // Each relation collection on dao is passed on as a list of ids; a null collection is
            // skipped, while an empty one is still passed as an empty list.
            if (dao.CostCenters != null)
            {
                await documentRelationService.UpdateCostCenters(dao.Id, dao.CostCenters.Select(x => x.Id).ToList());
            }

            if (dao.FileAttachments != null)
            {
                await documentRelationService.UpdateFileAttachments(dao.Id, dao.FileAttachments.Select(x => x.Id).ToList());
            }

            if (dao.SLADefinitions != null)
            {
                await documentRelationService.UpdateSLADefinition(dao.Id, dao.SLADefinitions.Select(x => x.Id).ToList());
            }

            if (dao.ParentDocuments != null)
            {
                await documentRelationService.UpdateParentDocuments(dao.Id, dao.ParentDocuments.Select(x => x.Id).ToList());
            }

            if (dao.Persons != null)
            {
                await documentRelationService.UpdatePersons(dao.Id, dao.Persons.Select(x => x.Id).ToList());
            }

            if(dao.ContractorOrganization != null)
            {
                await documentRelationService.UpdateContractorOrganization(dao.Id, dao.ContractorOrganization.Select(x => x.Id).ToList());
            }

            if(dao.ContractingOrganizations != null)
            {
                await documentRelationService.UpdateContractingOrganization(dao.Id, dao.ContractingOrganizations.Select(x => x.Id).ToList());
            }

            if(dao.ContractorOrganizationContact != null)
            {
                await documentRelationService.UpdateContractorOrganizationContact(dao.Id, dao.ContractorOrganizationContact.Select(x => x.Id).ToList());
            }

            if (dao.ContractingOrganizationContact != null)
            {
                await documentRelationService.UpdateContractingOrganizationContact(dao.Id, dao.ContractingOrganizationContact.Select(x => x.Id).ToList());
            }

            if (dao.ProcessingActivities != null)
            {
                await documentRelationService.UpdateProcessingActivities(dao.Id, dao.ProcessingActivities.Select(x => x.Id).ToList());
            }

            if (dao.Assets != null)
            {
                await documentRelationService.UpdateAssets(dao.Id, dao.Assets.Select(x => x.Id).ToList());
            }

            // This is the only commit in the handler, and its row count decides whether the rules
            // below run.
            var numberOfRowAffected = await _context.CommitAsync();

            // When the commit reports zero rows the rules are skipped, but the new id is still
            // returned.
            if (numberOfRowAffected > 0)
            {
                // The rule engine must run AFTER the transaction commits
                await new RulesInvoker(EventType.RegisterNewDocument, dao, _context, this.serviceProvider).Invoke();
            }

            return new CommandResult(dao.Id);
        }

        /// <summary>
        /// Generate Auto-number, Barcode and reference number if mask exists
        /// </summary>
        /// <returns></returns>
        private async Task GenerateDocumentAutoNumbers(Domain.Entities.Core.Documents.Document dao, List<Domain.Entities.CMDB.Attributes.AttributeDefinition> docAttributes)
        {
            // The document type holds the masks and LastAutoNumber that the generators below use.
            var getDocTypeResult = await _context.DocumentTypeRepository.GetAsync(dao.DocumentTypeId);
            var documentType = getDocTypeResult.Data.FirstOrDefault();

            List<CostCenter> assignedCostCenters = null;

            // Cost centers are loaded in full only when dao has them; otherwise null is passed to
            // every generator.
            if (dao.CostCenters != null)
            {
                var getCostCentersResult = await _context.CostCenterRepository.GetAsync(dao.CostCenters.Select(x => x.Id).ToList(), new DataQuery());
                assignedCostCenters = getCostCentersResult.Data;
            }

            // The caller's person record and the incoming number are looked up only when at least
            // one of the three masks is set.
            if (!string.IsNullOrWhiteSpace(documentType.Mask) || !string.IsNullOrWhiteSpace(documentType.BarcodeMask) || !string.IsNullOrWhiteSpace(documentType.ReferenceNumberMask))
            {
                var loggedInPerson = (await _context.PersonDAORepository.GetAsync(callingUserService.UserId)).Data.FirstOrDefault();
                // Initials are the first letter of the first name followed by the first letter of
                // the last name, so names starting with A and B give "AB".
                string initials = loggedInPerson.FirstName.Substring(0,1) + loggedInPerson.LastName.Substring(0,1);
                // Get document incoming number attribute for the mask
                var incomingNumberAttribute = await _context.AttributeDefinitionDAORepository.GetBySystemCode(SystemAttributeCode.DocumentIncomingNumber);
                // When the document has no incoming number value, the generators receive an empty
                // string.
                string incomingNumber = dao.AttributeValues.FirstOrDefault(x => x.AttributeId == incomingNumberAttribute.Id)?.StringValue ?? "";
                
                if (!string.IsNullOrWhiteSpace(documentType.Mask))
                {
                    // AutoNumber takes the type's LastAutoNumber as it stands before
                    // GenerateNextNumber runs.
                    dao.AutoNumber = documentType.LastAutoNumber;
                    dao.Number = documentType.GenerateNextNumber(initials, dao, docAttributes, incomingNumber, assignedCostCenters);
                }
                if (!string.IsNullOrWhiteSpace(documentType.BarcodeMask))
                {
                    dao.Barcode = documentType.GenerateNextBarcodeNumber(initials, dao, docAttributes, incomingNumber, assignedCostCenters);
                }
                if (!string.IsNullOrWhiteSpace(documentType.ReferenceNumberMask))
                {
                    dao.ReferenceNumber = documentType.GenerateNextReferenceNumber(initials, dao, docAttributes, incomingNumber, assignedCostCenters);
                }

                // The type is edited after all three generators have run, so any change they made
                // to it is stored along with the document.
                await _context.DocumentTypeRepository.EditAsync(documentType);
            }
        }
        /// <summary>
        /// Submitted values whose AttributeId matches none of the loaded definitions are skipped
        /// without an error; the others are applied in the order they were submitted.
        /// </summary>
        private void MapAttributes(Domain.Entities.Core.Documents.Document document, List<Web.DTO.CMDB.AttributeDefinition.AttributeValueForManipulationDto> attributeValues, List<Domain.Entities.CMDB.Attributes.AttributeDefinition> docAttributes)
        {
            foreach (var neededAttribute in attributeValues)
            {
                var attributeDefinition = docAttributes.Where(x => x.Id == neededAttribute.AttributeId).FirstOrDefault();
                if (attributeDefinition != null)
                {
                    document.UpdateAttributeValue(attributeDefinition, neededAttribute);
                }
            }
        }
    }
}
