/*
 * One recorded change to a document, optionally tied to an attribute definition. It holds the old
 * and new value both as text and as a Guid id, so either kind of value can be kept. Here
 * CreatedBy, RemovedBy and ModifiedBy are user navigations with keys such as CreatedById, unlike
 * DocumentEF, where CreatedBy is a text field.
 */
using LinqToDB.Mapping;
using Pelbefen.Shared;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Pelbefen.DataAccess.Entities.Models
{
    public class DocumentHistoryEF : HorizonEntityBase
    {
        public Guid DocumentId { get; set; }
        public Guid? AttributeDefinitionId { get; set; }
        public string? OldValueText { get; set; }
        public string? NewValueText { get; set; }
        public Guid? OldValueId { get; set; }
        public Guid? NewValueId { get; set; }

        public DateTime? CreatedDate { get; set; }
        public DateTime? RemovedDate { get; set; }
        public DateTime? ModifiedAt { get; set; }

        public Guid? CreatedById { get; set; }
        public Guid? RemovedById { get; set; }
        public Guid? ModifiedById { get; set; }

        public virtual DocumentEF Document { get; set; }
        public virtual AttributeDefinitionEF? AttributeDefinition { get; set; }
        public virtual UserIdentityEF? CreatedBy { get; set; }
        public virtual UserIdentityEF? RemovedBy { get; set; }
        public virtual UserIdentityEF? ModifiedBy { get; set; }
    }
}
