/*
 * Queries the DocumentRelation set, whose rows link a document to other items such as a parent
 * document, organization, person, file attachment, cost center, contact, processing activities
 * record or SLA definition. Each Get method builds a Where filter on the document id plus one link
 * column. It passes that filter, with a default DataQuery, to the inherited GetAllAsync, which
 * returns the matches as a DataAccessResult. The Exists and Any methods only ask whether a
 * matching row is present. EditPersonFirstLastName changes two columns of one row directly in the
 * database.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Core.Documents;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Shared;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public class DocumentRelationDAORepository : CRUDDAORepository<DocumentRelation, DocumentRelationEF>
    {
        public DocumentRelationDAORepository(EntityContext context, IMapper mapper) : base(context, mapper) { }
        protected override DbSet<DocumentRelationEF> GetEntityRepository()
        {
            return _context.DocumentRelation;
        }

        /// <summary>
        /// Matches on both ids, so it finds the rows tying this document to that particular parent;
        /// if the pair is stored more than once, several rows come back.
        /// </summary>
        public Task<DataAccessResult<DocumentRelation>> GetDocumentParentRelation(Guid documentId, Guid parentDocumentId)
        {
            return GetAllAsync(_context.DocumentRelation.Where(x => x.DocumentId == documentId && x.ParentDocumentId == parentDocumentId), new DataQuery());
        }
        public Task<DataAccessResult<DocumentRelation>> GetDocumentOrganizationRelation(Guid documentId, Guid organizationId)
        {
            return GetAllAsync(_context.DocumentRelation.Where(x => x.DocumentId == documentId && x.OrganizationId == organizationId), new DataQuery());
        }
        /// <summary>
        /// Takes no document id: it returns every relation in the table that has both a document id
        /// and a person id set.
        /// </summary>
        public Task<DataAccessResult<DocumentRelation>> GetDocumentPersonRelations()
        {
            return GetAllAsync(_context.DocumentRelation.Where(x => x.DocumentId != null && x.PersonId != null), new DataQuery());
        }
        public Task<DataAccessResult<DocumentRelation>> GetDocumentPersonRelations(Guid documentId)
        {
            // Unlike the other person overloads, this one filters on the Person navigation rather
            // than on the PersonId column.
            return GetAllAsync(_context.DocumentRelation.Where(x => x.DocumentId == documentId && x.Person != null), new DataQuery());
        }
        public Task<DataAccessResult<DocumentRelation>> GetDocumentPersonRelations(Guid documentId, Guid personId)
        {
            return GetAllAsync(_context.DocumentRelation.Where(x => x.DocumentId == documentId && x.PersonId == personId), new DataQuery());
        }
        public Task<DataAccessResult<DocumentRelation>> GetDocumentFileAttachmentRelation(Guid documentId, Guid fileAttachmentId)
        {
            return GetAllAsync(_context.DocumentRelation.Where(x => x.DocumentId == documentId && x.FileAttachmentId == fileAttachmentId), new DataQuery());
        }
        public Task<DataAccessResult<DocumentRelation>> GetDocumentFileAttachmentRelations(Guid documentId)
        {
            // The not-null test on FileAttachmentId keeps only rows that link this document to
            // some attachment; the same pattern serves cost centers, parent documents, processing
            // activities records and SLA definitions below.
            return GetAllAsync(_context.DocumentRelation.Where(x => x.DocumentId == documentId && x.FileAttachmentId != null), new DataQuery());
        }
        public Task<DataAccessResult<DocumentRelation>> GetDocumentCostCenterRelation(Guid documentId, Guid costCenterId)
        {
            return GetAllAsync(_context.DocumentRelation.Where(x => x.DocumentId == documentId && x.CostCenterId == costCenterId), new DataQuery());
        }
        public Task<DataAccessResult<DocumentRelation>> GetDocumentCostCenterRelations(Guid documentId)
        {
            return GetAllAsync(_context.DocumentRelation.Where(x => x.DocumentId == documentId && x.CostCenterId != null), new DataQuery());
        }
        public Task<DataAccessResult<DocumentRelation>> GetDocumentParentDocumentRelations(Guid documentId)
        {
            return GetAllAsync(_context.DocumentRelation.Where(x => x.DocumentId == documentId && x.ParentDocumentId != null), new DataQuery());
        }

        /// <summary>
        /// Reaching through the DocumentRelationContext navigation makes EF Core join the context
        /// table. The filter keeps organization rows whose context system code equals the
        /// ContractorOrganization constant. The next three methods differ only in the constant and
        /// in whether they test Organization or Contact.
        /// </summary>
        public Task<DataAccessResult<DocumentRelation>> GetDocumentContractorOrganizations(Guid documentId)
        {
            return GetAllAsync(_context.DocumentRelation.Where(x => x.DocumentId == documentId && x.Organization != null && x.DocumentRelationContext.SystemCode == DocumentOrganizationRelationContextCode.ContractorOrganization), new DataQuery());
        }
        public Task<DataAccessResult<DocumentRelation>> GetDocumentContractingOrganizations(Guid documentId)
        {
            return GetAllAsync(_context.DocumentRelation.Where(x => x.DocumentId == documentId && x.Organization != null && x.DocumentRelationContext.SystemCode == DocumentOrganizationRelationContextCode.ContractingOrganization), new DataQuery());
        }
        public Task<DataAccessResult<DocumentRelation>> GetDocumentContractorOrganizationContacts(Guid documentId)
        {
            return GetAllAsync(_context.DocumentRelation.Where(x => x.DocumentId == documentId && x.Contact != null && x.DocumentRelationContext.SystemCode == DocumentContactRelationContextCode.ContractorOrganizationContact), new DataQuery());
        }
        public Task<DataAccessResult<DocumentRelation>> GetDocumentContractingOrganizationContacts(Guid documentId)
        {
            return GetAllAsync(_context.DocumentRelation.Where(x => x.DocumentId == documentId && x.Contact != null && x.DocumentRelationContext.SystemCode == DocumentContactRelationContextCode.ContractingOrganizationContact), new DataQuery());
        }
        public Task<DataAccessResult<DocumentRelation>> GetDocumentProcessingActivitiyRelations(Guid documentId)
        {
            return GetAllAsync(_context.DocumentRelation.Where(x => x.DocumentId == documentId && x.ProcessingActivitiesRecordId != null), new DataQuery());
        }
        public Task<DataAccessResult<DocumentRelation>> GetDocumentSLADefinitionRelations(Guid documentId)
        {
            return GetAllAsync(_context.DocumentRelation.Where(x => x.DocumentId == documentId && x.SLADefinitionId != null), new DataQuery());
        }
        /// <summary>
        /// Because of the OR, the result mixes rows about this document's own links with rows in
        /// which it is the parent of another document.
        /// </summary>
        public Task<DataAccessResult<DocumentRelation>> GetAllDocumentRelation(Guid documentId)
        {
            // Get both relations where documentId is in DocumentId or ParentDocumentId fields.
            return GetAllAsync(_context.DocumentRelation.Where(x => x.DocumentId == documentId || x.ParentDocumentId == documentId), new DataQuery());
        }

        /// <summary>
        /// The Exists methods run synchronously and block until the database answers; Any stops at
        /// the first match, so duplicate rows still just give true.
        /// </summary>
        public bool ExistsDocumentParentRelation(Guid documentId, Guid parentDocumentId)
        {
            return _context.DocumentRelation.Any(x => x.DocumentId == documentId && x.ParentDocumentId == parentDocumentId);
        }
        public bool ExistsDocumentOrganizationRelation(Guid documentId, Guid organizationId)
        {
            return _context.DocumentRelation.Any(x => x.DocumentId == documentId && x.OrganizationId == organizationId);
        }
        public bool ExistsDocumentPersonRelation(Guid documentId, Guid personId)
        {
            return _context.DocumentRelation.Any(x => x.DocumentId == documentId && x.PersonId == personId);
        }
        public bool ExistsDocumentFileAttachmentRelation(Guid documentId, Guid fileAttachmentId)
        {
            return _context.DocumentRelation.Any(x => x.DocumentId == documentId && x.FileAttachmentId == fileAttachmentId);
        }
        public bool ExistsDocumentCostCenterRelation(Guid documentId, Guid costCenterId)
        {
            return _context.DocumentRelation.Any(x => x.DocumentId == documentId && x.CostCenterId == costCenterId);
        }
        /// <summary>
        /// Goes through the Document navigation to compare its DocumentTypeId, so it is true when
        /// the person is linked to at least one document of that type.
        /// </summary>
        public async Task<bool> AnyDocumentToPersonRelationForDocumentType(Guid documentTypeId, Guid personId)
        {
            return await _context.DocumentRelation
                .AnyAsync(x => x.Document.DocumentTypeId == documentTypeId && x.PersonId == personId);
        }

        /// <summary>
        /// ExecuteUpdateAsync sends one UPDATE straight to the database without loading the row or
        /// calling SaveChanges. Entities this context already tracks keep their old names, and an
        /// unknown relationId updates nothing without throwing.
        /// </summary>
        public async Task EditPersonFirstLastName(Guid relationId, string personFirstName, string personLastName)
        {
            await _context.DocumentRelation
                .Where(x => x.Id == relationId)
                .ExecuteUpdateAsync(x => x
                .SetProperty(p => p.PersonFirstName, personFirstName)
                .SetProperty(p => p.PersonLastName, personLastName));
        }
    }
}
