/*
 * One link from a document, named by DocumentId, to another item. The target can be a parent
 * document, an organization, a person or just a first and last name, a file, a cost center, an SLA
 * definition, a contact or a processing activities record. An optional DocumentRelationContext
 * gives the kind of link. Every key is nullable, and this class does not limit a row to one
 * target. DocumentEF reaches these rows through two collections, one for each side of the parent
 * link.
 */
using LinqToDB.Mapping;
using Pelbefen.DataAccess.Entities.ModelPartials;
using Pelbefen.Shared;
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Diagnostics.Contracts;

namespace Pelbefen.DataAccess.Entities.Models
{
    public class DocumentRelationEF : HorizonEntityBase
    {
        public Guid? DocumentRelationContextId { get; set; }
        public virtual DocumentRelationContextEF DocumentRelationContext { get; set; }
        public Guid? DocumentId { get; set; }
        public Guid? ParentDocumentId { get; set; }

        public Guid? OrganizationId { get; set; }
        public Guid? PersonId { get; set; }
        public string? PersonFirstName { get; set; }
        public string? PersonLastName { get; set; }

        public Guid? FileAttachmentId { get; set; }
        public Guid? CostCenterId { get; set; }
        public Guid? SLADefinitionId { get; set; }
        public Guid? ContactId { get; set; }
        public Guid? ProcessingActivitiesRecordId { get; set; }

        public virtual ContactEF Contact { get; set; }
        public virtual CostCenterEF? CostCenter { get; set; }
        public virtual DocumentEF Document { get; set; }
        public virtual FileResourceEF? FileAttachment { get; set; }
        public virtual OrganizationEF? Organization { get; set; }
        public virtual DocumentEF? ParentDocument { get; set; }
        public virtual PersonEF Person { get; set; }
        public virtual SLADefinitionEF? SLADefinition { get; set; }
        public virtual ProcessingActivitiesRecordEF? ProcessingActivitiesRecord { get; set; }

        public DateTime? CreatedDate { get; set; }
    }
}
