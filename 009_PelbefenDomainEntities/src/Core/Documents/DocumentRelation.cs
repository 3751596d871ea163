/*
 * Links a document to a related item, such as a parent document, organization, person, contact,
 * file, cost center, SLA definition or processing record, under an optional relation context.
 * Every target id is nullable, and the person's first and last names are stored as text beside the
 * person id.
 */
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Domain.Entities.Organizations;
using Pelbefen.Domain.Entities.Settings;
using Pelbefen.Shared;

namespace Pelbefen.Domain.Entities.Core.Documents
{
    public class DocumentRelation : BaseModel
    {
        public DocumentRelation()
        {
            // The id is generated here, so every new relation has a unique id as soon as it is
            // created.
            Id = Guid.NewGuid();
        }
        public Guid? DocumentRelationContextId { get; set; }
        public DocumentRelationContext? DocumentRelationContext { get; set; }

        public Guid? DocumentId { get; set; }
        public Guid? ParentDocumentId { get; set; }
        public Guid? OrganizationId { get; set; }
        public Guid? PersonId { get; set; }
        public string? PersonFirstName { get; set; }
        public string? PersonLastName { get; set; }
        public Guid? FileAttachmentId { get; set; }
        public Guid? CostCenterId { get; set; }
        public Guid? SLADefinitionId { get; set; }
        public DateTime? CreatedDate { get; set; }

        public Guid? ContactId { get; set; }
        public Guid? ProcessingActivitiesRecordId { get; set; }

        public Organization? Organization { get; set; }
        public Contact? Contact { get; set; }
        public FileResource? FileAttachment { get; set; }
        public CostCenter? CostCenter { get; set; }
        public SLADefinition? SLADefinition { get; set; }
        public Document? ParentDocument { get; set; }
        public ProcessingActivitiesRecord? ProcessingActivitiesRecord { get; set; }
    }
}
