/*
 * Synchronises the items linked to a document with a list of ids supplied by the caller, and
 * returns an audit list of AttributeChange records. The linked items are SLA definitions, cost
 * centers, parent documents, persons, contractor and contracting organizations and their contacts,
 * processing activity records, file attachments and assets. Every public method follows the same
 * path: read the document's current relation rows, diff them against the requested ids, load the
 * referenced entities once for display text, add a row per new id, then remove each row whose id
 * was not requested. Each added or removed link yields one change, built by AddAttribute or
 * RemoveAttribute through ChangeAttribute and tagged with the system attribute code for that kind
 * of link. All methods share the injected DAOContext for repositories, DralaDexId and user
 * language, and none of them calls a save or commit itself.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Domain.Entities.Core.Documents;
using Pelbefen.Domain.Entities.Organizations;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.Domain.Entities.Core.Documents;

/// <summary>
/// Holds no state besides the context, so each call diffs fresh data read at its own start.
/// </summary>
public class DocumentRelationService
{
    /// <summary>
    /// Supplies every repository used here, the DralaDexId stamped on new rows and the UserLanguage
    /// used for SLA names; all methods share it.
    /// </summary>
    private readonly DAOContext context;

    public DocumentRelationService(DAOContext context)
    {
        this.context = context;
    }

    /// <summary>
    /// Makes the document's SLA definition links match slaDefinitionIds exactly. An empty list
    /// removes every existing link, and a null list makes the first Where throw
    /// ArgumentNullException. Requested ids are compared by value with the nullable SLADefinitionId
    /// of each row.
    /// </summary>
    public async Task<List<AttributeChange>> UpdateSLADefinition(Guid documentId, List<Guid> slaDefinitionIds)
    {
        List<AttributeChange> changes = new List<AttributeChange>();
        // Snapshot of the current links, read before any write; both diff lists and the removals
        // below come from it.
        var existingslaDeifitions = (await this.context.DocumentRelationRepository.GetDocumentSLADefinitionRelations(documentId)).Data;

        // Identify SLA definition to add and remove
        var slaDefinitionsToAdd = slaDefinitionIds
            .Where(id => !existingslaDeifitions.Any(d => d.SLADefinitionId == id))
            .ToList();

        // A link whose SLA id is absent from the request is removed. Example: existing links to A
        // and B with a request of B and C gives add [C] and remove [link to A], and B is left
        // untouched. A requested id listed twice that is not yet linked appears twice in the add
        // list and is linked twice.
        var slaDefinitionsToRemove = existingslaDeifitions
            .Where(d => !slaDefinitionIds.Any(id => id == d.SLADefinitionId))
            .ToList();

        // Ids whose names are needed: current ids plus new ones. The removal ids repeat current
        // ones, so for the example above the list is A, B, C, A and the repeat adds no new id.
        // Every existing row must carry an SLADefinitionId here, since Value on a null id throws
        // InvalidOperationException.
        List<Guid> slaIds = existingslaDeifitions.Select(d => d.SLADefinitionId.Value)
            .Concat(slaDefinitionsToAdd)
            .Concat(slaDefinitionsToRemove.Select(d => d.SLADefinitionId.Value))
            .ToList();

        // Load all SLADefinitions once
        var allSLAs = (await this.context.SLADefinitionRepository.GetAsNoTrackingAsync(
            slaIds,
            new DataQuery().AddWith("Name.Entries"))).Data;

        // New links are written before removals. Each link gets a fresh Id and is tagged with the
        // context's DralaDexId and the local creation time.
        foreach (var id in slaDefinitionsToAdd)
        {
            var relation = new DocumentRelation
            {
                Id = Guid.NewGuid(),
                DocumentId = documentId,
                SLADefinitionId = id,
                DralaDexId = this.context.DralaDexId,
                CreatedDate = DateTime.Now,
            };
            await this.context.DocumentRelationRepository.AddAsync(relation);
            // First throws InvalidOperationException if the load above did not return this id, and
            // by then the relation has already been passed to AddAsync.
            var a = allSLAs.First(d => d.Id == id);
            // GetName reads the name for the context's UserLanguage from the Name entries
            // requested in the query above.
            changes.Add(this.AddAttribute(id, a.GetName(this.context.UserLanguage), systemAttributeCode: SystemAttributeCode.DocumentSLADefinition));
        }

        foreach (var relation in slaDefinitionsToRemove)
        {
            // Removal is keyed by the relation row's own Id, not by the SLA definition id.
            await this.context.DocumentRelationRepository.RemoveAsync(relation.Id);
            var a = allSLAs.First(x => x.Id == relation.SLADefinitionId);
            // For a removal the SLA id becomes the change's ValueId with ChangeType Delete, while
            // PreviousValueId stays null because RemoveAttribute always starts from a null old
            // value.
            changes.Add(this.RemoveAttribute(a.Id, a.GetName(this.context.UserLanguage), systemAttributeCode: SystemAttributeCode.DocumentSLADefinition));
        }

        // Holds one change per added link, followed by one per removed link; the list is empty
        // when the request already matches.
        return changes;
    }

    /// <summary>
    /// Same diff-and-apply flow as UpdateSLADefinition, for cost centers. The display text is the
    /// cost center's plain Name, with no language lookup.
    /// </summary>
    public async Task<List<AttributeChange>> UpdateCostCenters(Guid documentId, List<Guid> costCentersIds)
    {
        List<AttributeChange> changes = new List<AttributeChange>();
        var existingCostCenters = (await this.context.DocumentRelationRepository.GetDocumentCostCenterRelations(documentId)).Data;
        var costCentersToAdd = costCentersIds
            .Where(id => !existingCostCenters.Any(d => d.CostCenterId == id))
            .ToList();

        var costCentersToRemove = existingCostCenters
            .Where(d => !costCentersIds.Any(id => id == d.CostCenterId))
            .ToList();

        // Value requires every existing row to carry a CostCenterId; the removal ids repeat
        // current ones and add nothing new.
        List<Guid> costCenterIds = existingCostCenters.Select(d => d.CostCenterId.Value)
            .Concat(costCentersToAdd)
            .Concat(costCentersToRemove.Select(d => d.CostCenterId.Value))
            .ToList();

        // Loaded through GetAsync with an empty DataQuery; only Id and Name of the results are
        // read below.
        var allCostCenters = (await this.context.CostCenterRepository.GetAsync(costCenterIds, new DataQuery())).Data;

        // Process addition of CostCenters
        foreach (var costCenterId in costCentersToAdd)
        {
            var relation = new DocumentRelation
            {
                Id = Guid.NewGuid(),
                DocumentId = documentId,
                CostCenterId = costCenterId,
                DralaDexId = this.context.DralaDexId,
                CreatedDate = DateTime.Now,
            };
            await this.context.DocumentRelationRepository.AddAsync(relation);

            // Throws InvalidOperationException if a requested cost center was not returned by the
            // load. An unknown id therefore fails the call after earlier links of this call were
            // already added.
            var a = allCostCenters.First(d => d.Id == costCenterId);
            changes.Add(this.AddAttribute(costCenterId, a.Name, systemAttributeCode: SystemAttributeCode.DocumentCostCenters));
        }

        // Process removal of costCenters
        foreach (var relation in costCentersToRemove)
        {
            await this.context.DocumentRelationRepository.RemoveAsync(relation.Id);
            var a = allCostCenters.First(x => x.Id == relation.CostCenterId);
            changes.Add(this.RemoveAttribute(a.Id, a.Name, systemAttributeCode: SystemAttributeCode.DocumentCostCenters));
        }

        return changes;
    }

    /// <summary>
    /// Keeps the document's parent-document links in step with parentDocumentIds. The parents are
    /// themselves documents, so their names come from DocumentRepository.
    /// </summary>
    public async Task<List<AttributeChange>> UpdateParentDocuments(Guid documentId, List<Guid> parentDocumentIds)
    {
        List<AttributeChange> changes = new List<AttributeChange>();
        var existingParentDocuments = (await this.context.DocumentRelationRepository.GetDocumentParentDocumentRelations(documentId)).Data;
        var parentDocumentsToAdd = parentDocumentIds
            .Where(id => !existingParentDocuments.Any(d => d.ParentDocumentId == id))
            .ToList();

        var parentDocumentsToRemove = existingParentDocuments
            .Where(d => !parentDocumentIds.Any(id => id == d.ParentDocumentId))
            .ToList();

        List<Guid> parentDocumentIdsToAdd = existingParentDocuments.Select(d => d.ParentDocumentId.Value)
            .Concat(parentDocumentsToAdd)
            .Concat(parentDocumentsToRemove.Select(d => d.ParentDocumentId.Value))
            .ToList();

        // Despite its name, parentDocumentIdsToAdd holds current, new and removed parent ids
        // alike, so both loops below find their names in this one result.
        var allParentDocuments = (await this.context.DocumentRepository.GetAsync(parentDocumentIdsToAdd, new DataQuery())).Data;

        // Process addition of parentDocuments
        foreach (var parentDocumentId in parentDocumentsToAdd)
        {
            var relation = new DocumentRelation
            {
                Id = Guid.NewGuid(),
                DocumentId = documentId,
                ParentDocumentId = parentDocumentId,
                DralaDexId = this.context.DralaDexId,
                CreatedDate = DateTime.Now,
            };
            await this.context.DocumentRelationRepository.AddAsync(relation);

            var a = allParentDocuments.First(d => d.Id == parentDocumentId);
            changes.Add(this.AddAttribute(parentDocumentId, a.Name, systemAttributeCode: SystemAttributeCode.DocumentParentDocument));
        }

        // Process removal of parentDocuments
        foreach (var relation in parentDocumentsToRemove)
        {
            await this.context.DocumentRelationRepository.RemoveAsync(relation.Id);
            var a = allParentDocuments.First(x => x.Id == relation.ParentDocumentId);
            changes.Add(this.RemoveAttribute(a.Id, a.Name, systemAttributeCode: SystemAttributeCode.DocumentParentDocument));
        }

        return changes;
    }

    /// <summary>
    /// Person links also copy the person's first and last name onto the relation row, fetched for
    /// each added person.
    /// </summary>
    public async Task<List<AttributeChange>> UpdatePersons(Guid documentId, List<Guid> personIds)
    {
        List<AttributeChange> changes = new List<AttributeChange>();
        var existingPersons = (await this.context.DocumentRelationRepository.GetDocumentPersonRelations(documentId)).Data;
        var personsToAdd = personIds
            .Where(id => !existingPersons.Any(d => d.PersonId == id))
            .ToList();

        var personsToRemove = existingPersons
            .Where(d => !personIds.Any(id => id == d.PersonId))
            .ToList();

        List<Guid> personIdsToAdd = existingPersons.Select(d => d.PersonId.Value)
            .Concat(personsToAdd)
            .Concat(personsToRemove.Select(d => d.PersonId.Value))
            .ToList();

        // personIdsToAdd likewise covers current, added and removed person ids, so removals find
        // their person here too.
        var allPersons = (await this.context.PersonDAORepository.GetAsync(personIdsToAdd, new DataQuery())).Data;

        // Process addition of persons
        foreach (var personId in personsToAdd)
        {
            // Two extra repository calls per added person, on top of the bulk load above, supply
            // the names stored on the row; removed persons need neither call.
            var personFirstName = await context.PersonDAORepository.GetPersonFirstName(personId);
            var personLastName = await context.PersonDAORepository.GetPersonLastName(personId);
            var relation = new DocumentRelation
            {
                Id = Guid.NewGuid(),
                DocumentId = documentId,
                PersonId = personId,
                PersonFirstName = personFirstName,
                PersonLastName = personLastName,
                DralaDexId = this.context.DralaDexId,
                CreatedDate = DateTime.Now,
            };
            await this.context.DocumentRelationRepository.AddAsync(relation);

            // The Create change uses the person's Name, while the Delete change below uses
            // FullName, so the two texts for one person come from different properties.
            var a = allPersons.First(d => d.Id == personId);
            changes.Add(this.AddAttribute(personId, a.Name, systemAttributeCode: SystemAttributeCode.DocumentPersons));
        }

        // Process removal of persons
        foreach (var relation in personsToRemove)
        {
            await this.context.DocumentRelationRepository.RemoveAsync(relation.Id);
            var a = allPersons.First(x => x.Id == relation.PersonId);
            changes.Add(this.RemoveAttribute(a.Id, a.FullName, systemAttributeCode: SystemAttributeCode.DocumentPersons));
        }

        return changes;
    }

    /// <summary>
    /// Links contractor organizations to the document. Existing rows come from a
    /// contractor-specific query, and new rows carry the id of the DocumentRelationContext found by
    /// the ContractorOrganization system code.
    /// </summary>
    public async Task<List<AttributeChange>> UpdateContractorOrganization(Guid documentId, List<Guid> organizationIds)
    {
        List<AttributeChange> changes = new List<AttributeChange>();
        var existingOrganizations = (await this.context.DocumentRelationRepository.GetDocumentContractorOrganizations(documentId)).Data;
        var organizationsToAdd = organizationIds
            .Where(id => !existingOrganizations.Any(d => d.OrganizationId == id))
            .ToList();

        var organizationsToRemove = existingOrganizations
            .Where(d => !organizationIds.Any(id => id == d.OrganizationId))
            .ToList();

        List<Guid> organizationIdsToAdd = existingOrganizations.Select(d => d.OrganizationId.Value)
            .Concat(organizationsToAdd)
            .Concat(organizationsToRemove.Select(d => d.OrganizationId.Value))
            .ToList();

        var allOrganizations = (await this.context.OrganizationsRepository.GetAsync(organizationIdsToAdd, new DataQuery())).Data;

        // Looked up once per call. FirstOrDefault yields null when no context has this code, and
        // the ?. below then stores a null DocumentRelationContextId instead of throwing.
        var relationContext = (await context.DocumentRelationContextRepository.GetBySystemCodeAsync(DocumentOrganizationRelationContextCode.ContractorOrganization)).Data.FirstOrDefault();

        // Process addition of organizations
        foreach (var organizationId in organizationsToAdd)
        {
            var relation = new DocumentRelation
            {
                Id = Guid.NewGuid(),
                DocumentId = documentId,
                OrganizationId = organizationId,
                DralaDexId = this.context.DralaDexId,
                CreatedDate = DateTime.Now,
                DocumentRelationContextId = relationContext?.Id
            };
            await this.context.DocumentRelationRepository.AddAsync(relation);

            var a = allOrganizations.First(d => d.Id == organizationId);
            changes.Add(this.AddAttribute(organizationId, a.Name, systemAttributeCode: SystemAttributeCode.DocumentContractorOrganization));
        }

        // Process removal of organizations
        foreach (var relation in organizationsToRemove)
        {
            await this.context.DocumentRelationRepository.RemoveAsync(relation.Id);
            var a = allOrganizations.First(x => x.Id == relation.OrganizationId);
            changes.Add(this.RemoveAttribute(a.Id, a.Name, systemAttributeCode: SystemAttributeCode.DocumentContractorOrganization));
        }

        return changes;
    }

    /// <summary>
    /// Counterpart of UpdateContractorOrganization for the contracting side; only the relation
    /// query, the context code and the SystemAttributeCode differ.
    /// </summary>
    public async Task<List<AttributeChange>> UpdateContractingOrganization(Guid documentId, List<Guid> organizationIds)
    {
        List<AttributeChange> changes = new List<AttributeChange>();
        var existingOrganizations = (await this.context.DocumentRelationRepository.GetDocumentContractingOrganizations(documentId)).Data;
        var organizationsToAdd = organizationIds
            .Where(id => !existingOrganizations.Any(d => d.OrganizationId == id))
            .ToList();

        var organizationsToRemove = existingOrganizations
            .Where(d => !organizationIds.Any(id => id == d.OrganizationId))
            .ToList();

        List<Guid> organizationIdsToAdd = existingOrganizations.Select(d => d.OrganizationId.Value)
            .Concat(organizationsToAdd)
            .Concat(organizationsToRemove.Select(d => d.OrganizationId.Value))
            .ToList();

        var allOrganizations = (await this.context.OrganizationsRepository.GetAsync(organizationIdsToAdd, new DataQuery())).Data;

        // New contracting links are tagged with the ContractingOrganization context, or with null
        // if none is found.
        var relationContext = (await context.DocumentRelationContextRepository.GetBySystemCodeAsync(DocumentOrganizationRelationContextCode.ContractingOrganization)).Data.FirstOrDefault();

        // Process addition of organizations
        foreach (var organizationId in organizationsToAdd)
        {
            var relation = new DocumentRelation
            {
                Id = Guid.NewGuid(),
                DocumentId = documentId,
                OrganizationId = organizationId,
                DralaDexId = this.context.DralaDexId,
                CreatedDate = DateTime.Now,
                DocumentRelationContextId = relationContext?.Id
            };
            await this.context.DocumentRelationRepository.AddAsync(relation);

            var a = allOrganizations.First(d => d.Id == organizationId);
            changes.Add(this.AddAttribute(organizationId, a.Name, systemAttributeCode: SystemAttributeCode.DocumentContractingOrganization));
        }

        // Process removal of organizations
        foreach (var relation in organizationsToRemove)
        {
            await this.context.DocumentRelationRepository.RemoveAsync(relation.Id);
            var a = allOrganizations.First(x => x.Id == relation.OrganizationId);
            changes.Add(this.RemoveAttribute(a.Id, a.Name, systemAttributeCode: SystemAttributeCode.DocumentContractingOrganization));
        }

        return changes;
    }

    /// <summary>
    /// Links contacts on the contractor side, tagged with the ContractorOrganizationContact
    /// relation context. The diff compares ContactId only, within the rows returned by the
    /// contractor-contact query.
    /// </summary>
    public async Task<List<AttributeChange>> UpdateContractorOrganizationContact(Guid documentId, List<Guid> organizationContactIds)
    {
        List<AttributeChange> changes = new List<AttributeChange>();
        var existingContacts = (await this.context.DocumentRelationRepository.GetDocumentContractorOrganizationContacts(documentId)).Data;
        var contactsToAdd = organizationContactIds
            .Where(id => !existingContacts.Any(d => d.ContactId == id))
            .ToList();

        var contactsToRemove = existingContacts
            .Where(d => !organizationContactIds.Any(id => id == d.ContactId))
            .ToList();

        List<Guid> contactIdsToAdd = existingContacts.Select(d => d.ContactId.Value)
            .Concat(contactsToAdd)
            .Concat(contactsToRemove.Select(d => d.ContactId.Value))
            .ToList();

        var allContacts = (await this.context.ContactRepository.GetAsync(contactIdsToAdd, new DataQuery())).Data;

        // One lookup serves every added contact; a missing context leaves
        // DocumentRelationContextId null on each new row.
        var relationContext = (await context.DocumentRelationContextRepository.GetBySystemCodeAsync(DocumentContactRelationContextCode.ContractorOrganizationContact)).Data.FirstOrDefault();

        // Process addition of contacts
        foreach (var contactId in contactsToAdd)
        {
            var relation = new DocumentRelation
            {
                Id = Guid.NewGuid(),
                DocumentId = documentId,
                ContactId = contactId,
                DralaDexId = this.context.DralaDexId,
                CreatedDate = DateTime.Now,
                DocumentRelationContextId = relationContext?.Id
            };
            await this.context.DocumentRelationRepository.AddAsync(relation);

            var a = allContacts.First(d => d.Id == contactId);
            changes.Add(this.AddAttribute(contactId, a.Name, systemAttributeCode: SystemAttributeCode.DocumentContractorOrganizationContact));
        }

        // Process removal of contacts
        foreach (var relation in contactsToRemove)
        {
            await this.context.DocumentRelationRepository.RemoveAsync(relation.Id);
            var a = allContacts.First(x => x.Id == relation.ContactId);
            changes.Add(this.RemoveAttribute(a.Id, a.Name, systemAttributeCode: SystemAttributeCode.DocumentContractorOrganizationContact));
        }

        return changes;
    }

    /// <summary>
    /// Contracting-side counterpart of UpdateContractorOrganizationContact, differing only in the
    /// relation query, the context code and the SystemAttributeCode.
    /// </summary>
    public async Task<List<AttributeChange>> UpdateContractingOrganizationContact(Guid documentId, List<Guid> organizationContactIds)
    {
        List<AttributeChange> changes = new List<AttributeChange>();
        var existingContacts = (await this.context.DocumentRelationRepository.GetDocumentContractingOrganizationContacts(documentId)).Data;
        var contactsToAdd = organizationContactIds
            .Where(id => !existingContacts.Any(d => d.ContactId == id))
            .ToList();

        var contactsToRemove = existingContacts
            .Where(d => !organizationContactIds.Any(id => id == d.ContactId))
            .ToList();

        List<Guid> contactIdsToAdd = existingContacts.Select(d => d.ContactId.Value)
            .Concat(contactsToAdd)
            .Concat(contactsToRemove.Select(d => d.ContactId.Value))
            .ToList();

        var allContacts = (await this.context.ContactRepository.GetAsync(contactIdsToAdd, new DataQuery())).Data;

        // New contacts here carry the ContractingOrganizationContact context id, or null if no
        // context is found.
        var relationContext = (await context.DocumentRelationContextRepository.GetBySystemCodeAsync(DocumentContactRelationContextCode.ContractingOrganizationContact)).Data.FirstOrDefault();

        // Process addition of contacts
        foreach (var contactId in contactsToAdd)
        {
            var relation = new DocumentRelation
            {
                Id = Guid.NewGuid(),
                DocumentId = documentId,
                ContactId = contactId,
                DralaDexId = this.context.DralaDexId,
                CreatedDate = DateTime.Now,
                DocumentRelationContextId = relationContext?.Id
            };
            await this.context.DocumentRelationRepository.AddAsync(relation);

            var a = allContacts.First(d => d.Id == contactId);
            changes.Add(this.AddAttribute(contactId, a.Name, systemAttributeCode: SystemAttributeCode.DocumentContractingOrganizationContact));
        }

        // Process removal of contacts
        foreach (var relation in contactsToRemove)
        {
            await this.context.DocumentRelationRepository.RemoveAsync(relation.Id);
            var a = allContacts.First(x => x.Id == relation.ContactId);
            changes.Add(this.RemoveAttribute(a.Id, a.Name, systemAttributeCode: SystemAttributeCode.DocumentContractingOrganizationContact));
        }

        return changes;
    }

    /// <summary>
    /// Syncs processing activity record links with the same add-then-remove flow, taking display
    /// names from each record's Name.
    /// </summary>
    public async Task<List<AttributeChange>> UpdateProcessingActivities(Guid documentId, List<Guid> processingActivitiyIds)
    {
        List<AttributeChange> changes = new List<AttributeChange>();

        var existingRelations = (await this.context.DocumentRelationRepository.GetDocumentProcessingActivitiyRelations(documentId)).Data;

        // Calc delta
        var processingActivitiyIds_ToAdd = processingActivitiyIds.Where(id => !existingRelations.Any(d => d.ProcessingActivitiesRecordId == id)).ToList();
        // Rows whose record id is not requested; an empty processingActivitiyIds therefore removes
        // every current link.
        var relationsToRemove = existingRelations.Where(d => !processingActivitiyIds.Any(id => id == d.ProcessingActivitiesRecordId)).ToList();

        var ids = existingRelations.Select(d => d.ProcessingActivitiesRecordId.Value)
            .Concat(processingActivitiyIds_ToAdd)
            .Concat(relationsToRemove.Select(d => d.ProcessingActivitiesRecordId.Value))
            .ToList();

        var allProcessingActivities = (await this.context.ProcessingActivitiesRecord.GetAsync(ids, new DataQuery())).Data;

        // Add
        foreach (var id in processingActivitiyIds_ToAdd)
        {
            // This row sets only DocumentId, the record id and a CreatedDate in UTC. Unlike the
            // other methods here, it assigns no Id and no DralaDexId.
            var relation = new DocumentRelation
            {
                DocumentId = documentId,
                ProcessingActivitiesRecordId = id,
                CreatedDate = DateTime.UtcNow
            };

            await this.context.DocumentRelationRepository.AddAsync(relation);

            var a = allProcessingActivities.First(d => d.Id == id);
            changes.Add(this.AddAttribute(id, a.Name, systemAttributeCode: SystemAttributeCode.DocumentProcessingActivities));
        }

        // Remove
        foreach (var relation in relationsToRemove)
        {
            await this.context.DocumentRelationRepository.RemoveAsync(relation.Id);

            // First throws InvalidOperationException if the record of a removed link was not
            // returned by the load above.
            var a = allProcessingActivities.First(x => x.Id == relation.ProcessingActivitiesRecordId);
            changes.Add(this.RemoveAttribute(a.Id, a.Name, systemAttributeCode: SystemAttributeCode.DocumentProcessingActivities));
        }

        return changes;
    }

    /// <summary>
    /// Syncs file attachment links; display names come from the file resources.
    /// </summary>
    public async Task<List<AttributeChange>> UpdateFileAttachments(Guid documentId, List<Guid> fileAttachmentsIds)
    {
        List<AttributeChange> changes = new List<AttributeChange>();
        var existingFileAttachments = (await this.context.DocumentRelationRepository.GetDocumentFileAttachmentRelations(documentId)).Data;
        var fileAttachmentsToAdd = fileAttachmentsIds
            .Where(id => !existingFileAttachments.Any(d => d.FileAttachmentId == id))
            .ToList();

        var fileAttachmentsToRemove = existingFileAttachments
            .Where(d => !fileAttachmentsIds.Any(id => id == d.FileAttachmentId))
            .ToList();

        List<Guid> fileAttachmentIdsToAdd = existingFileAttachments.Select(d => d.FileAttachmentId.Value)
            .Concat(fileAttachmentsToAdd)
            .Concat(fileAttachmentsToRemove.Select(d => d.FileAttachmentId.Value))
            .ToList();

        // GetAllAsync returns the file resources directly rather than a result with Data, and
        // takes no DataQuery.
        var allFileAttachments = await this.context.FileResourceRepository.GetAllAsync(fileAttachmentIdsToAdd);

        // Process addition of fileAttachments
        foreach (var fileAttachmentId in fileAttachmentsToAdd)
        {
            var relation = new DocumentRelation
            {
                Id = Guid.NewGuid(),
                DocumentId = documentId,
                FileAttachmentId = fileAttachmentId,
                DralaDexId = this.context.DralaDexId,
                CreatedDate = DateTime.Now,
            };
            await this.context.DocumentRelationRepository.AddAsync(relation);

            var a = allFileAttachments.First(d => d.Id == fileAttachmentId);
            // The file resource's Name is the text of the Create change, tagged
            // DocumentAttachments.
            changes.Add(this.AddAttribute(fileAttachmentId, a.Name, systemAttributeCode: SystemAttributeCode.DocumentAttachments));
        }

        // Process removal of fileAttachments
        foreach (var relation in fileAttachmentsToRemove)
        {
            await this.context.DocumentRelationRepository.RemoveAsync(relation.Id);
            var a = allFileAttachments.First(x => x.Id == relation.FileAttachmentId);
            changes.Add(this.RemoveAttribute(a.Id, a.Name, systemAttributeCode: SystemAttributeCode.DocumentAttachments));
        }

        return changes;
    }

    /// <summary>
    /// Asset links use their own entity and repository. Rows are AssetRelation objects handled by
    /// AssetRelationRepository and found through GetAllAssetDocumentRelation, and the asset's
    /// DisplayValue is the change text.
    /// </summary>
    public async Task<List<AttributeChange>> UpdateAssets(Guid documentId, List<Guid> assetIds)
    {
        List<AttributeChange> changes = new List<AttributeChange>();
        var existingAssets = (await this.context.AssetRelationRepository.GetAllAssetDocumentRelation(documentId)).Data;
        var asstesToAdd = assetIds
            .Where(id => !existingAssets.Any(d => d.AssetId == id))
            .ToList();

        var assetsToRemove = existingAssets
            .Where(d => !assetIds.Any(id => id == d.AssetId))
            .ToList();

        // Value requires every existing asset row to carry an AssetId; the removal ids repeat
        // current ones.
        List<Guid> assetIdsToAdd = existingAssets.Select(d => d.AssetId.Value)
            .Concat(asstesToAdd)
            .Concat(assetsToRemove.Select(d => d.AssetId.Value))
            .ToList();

        var allAssets = (await this.context.AssetRepository.GetAsync(assetIdsToAdd, new DataQuery())).Data;

        foreach (var assetId in asstesToAdd)
        {
            var relation = new AssetRelation
            {
                Id = Guid.NewGuid(),
                DocumentId = documentId,
                AssetId = assetId,
                DralaDexId = this.context.DralaDexId,
                CreatedDate = DateTime.Now,
            };
            await this.context.AssetRelationRepository.AddAsync(relation);

            var a = allAssets.First(d => d.Id == assetId);
            changes.Add(this.AddAttribute(assetId, a.DisplayValue, systemAttributeCode: SystemAttributeCode.DocumentAssets));
        }

        foreach (var relation in assetsToRemove)
        {
            // The AssetRelation row is removed by its own Id through AssetRelationRepository, not
            // DocumentRelationRepository.
            await this.context.AssetRelationRepository.RemoveAsync(relation.Id);
            var a = allAssets.First(x => x.Id == relation.AssetId);
            changes.Add(this.RemoveAttribute(a.Id, a.DisplayValue, systemAttributeCode: SystemAttributeCode.DocumentAssets));
        }

        return changes;
    }

    /// <summary>
    /// Builds a Delete change for a removed link: the removed entity's id goes into ValueId and its
    /// display text into ValueText. The old value starts null, so any non-null valId always yields
    /// a change.
    /// </summary>
    private AttributeChange RemoveAttribute(Guid? valId, string newValueStr, Guid? systemAttributeCode = null, Guid? attributeDefinitionId = null)
    {
        Guid? oldValueId = null;
        return ChangeAttribute(ref oldValueId, valId, newValueStr, AttributeChangeType.Delete, systemAttributeCode, attributeDefinitionId);
    }
    /// <summary>
    /// Builds a Create change for a new link from the same null old value. Every caller here passes
    /// only the id, the text and systemAttributeCode, so AttributeDefinitionId stays null.
    /// </summary>
    private AttributeChange AddAttribute(Guid? valId, string newValueStr, Guid? systemAttributeCode = null, Guid? attributeDefinitionId = null)
    {
        Guid? oldValueId = null;
        return ChangeAttribute(ref oldValueId, valId, newValueStr, AttributeChangeType.Create, systemAttributeCode, attributeDefinitionId);
    }

    /// <summary>
    /// Returns a change only when the old and new value ids differ, then writes the new id back
    /// through the ref parameter. AddAttribute and RemoveAttribute pass a fresh local, so that
    /// write-back has no effect outside them.
    /// </summary>
    private AttributeChange ChangeAttribute(ref Guid? oldValueId, Guid? newValueId, string newValueStr, AttributeChangeType changeType, Guid? systemAttributeCode = null, Guid? attributeDefinitionId = null)
    {
        // True when exactly one side has a value, or when both have values that differ. The last
        // term is false when oldValueId is null, because ?. yields null and ?? supplies false.
        // Examples: old null and new X gives a change; old X and new X gives none; both null gives
        // none.
        if ((!oldValueId.HasValue && newValueId.HasValue || oldValueId.HasValue && !newValueId.HasValue || (!oldValueId?.Equals(newValueId) ?? false)))
        {
            var change = new AttributeChange
            {
                SystemAttributeCode = systemAttributeCode,
                AttributeDefinitionId = attributeDefinitionId,
                PreviousValueId = oldValueId,
                ValueId = newValueId,
                ValueText = newValueStr,
                ChangeType = changeType,
            };
            // After the change is built, the caller's variable holds the new id, so a repeated
            // call with the same id would return null.
            oldValueId = newValueId;

            return change;
        }
        // Null when the ids match or both are null; with the non-null ids every method above
        // passes, this branch is not reached from them.
        return null;
    }
}
