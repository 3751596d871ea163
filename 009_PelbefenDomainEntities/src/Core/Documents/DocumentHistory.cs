/*
 * Records one attribute change on a document as a history row, keeping the old and new values both
 * as text and as ids. The factory builds a row from an attribute change, resolves the attribute
 * definition and stamps only the timestamp and author fields that match the change type.
 */
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Shared;

namespace Pelbefen.Domain.Entities.Core.Documents
{
    public class DocumentHistory : BaseModel
    {
        public Guid DocumentId { get; set; }
        public Guid? AttributeDefinitionId { get; set; }

        public string? OldValueText { get; set; }
        public string? NewValueText { get; set; }

        public Guid? OldValueId { get; set; }
        public Guid? NewValueId { get; set; }

        /// <summary>
        /// The factory sets at most one date and author pair, chosen by the change type; the other
        /// pairs stay null.
        /// </summary>
        public DateTime? CreatedDate { get; set; }
        public DateTime? RemovedDate { get; set; }
        public DateTime? ModifiedAt { get; set; }

        public Guid? CreatedById { get; set; }
        public Guid? RemovedById { get; set; }
        public Guid? ModifiedById { get; set; }

        public Document? Document { get; set; }
        public AttributeDefinition? AttributeDefinition { get; set; }
        public UserIdentity? CreatedBy { get; set; }
        public UserIdentity? RemovedBy { get; set; }
        public UserIdentity? ModifiedBy { get; set; }

        public static DocumentHistory FromDocumentHistoryAttributeChange(Document document, AttributeChange change, Guid changeAuthorIdentityId, List<AttributeDefinition> avalaibleAttributes)
        {
            // The empty Guid is only a starting value; both branches below overwrite it.
            var attrDefinitionId = new Guid();
            if (change.AttributeDefinitionId != null)
            {
                attrDefinitionId = change.AttributeDefinitionId.Value;
            }
            else
            {
                // Falls back to matching the system attribute code against the supplied
                // definitions. First throws when nothing matches, so the list must contain that
                // definition.
                attrDefinitionId = avalaibleAttributes.First(a => a.SystemAttributeCode == change.SystemAttributeCode).Id;
            }
            // Timestamps come from local time via DateTime.Now. For an Update change, ModifiedAt
            // and ModifiedById are set while the create and remove pairs stay null; a change type
            // other than Create, Delete or Update leaves all six null.
            return new DocumentHistory
            {
                DocumentId = document.Id,
                AttributeDefinitionId = attrDefinitionId,
                OldValueText = change.PreviousValueText,
                OldValueId = change.PreviousValueId,
                NewValueText = change.ValueText,
                NewValueId = change.ValueId,
                CreatedDate = change.ChangeType == AttributeChangeType.Create ? DateTime.Now : null,
                RemovedDate = change.ChangeType == AttributeChangeType.Delete ? DateTime.Now : null,
                ModifiedAt = change.ChangeType == AttributeChangeType.Update ? DateTime.Now : null,
                CreatedById = change.ChangeType == AttributeChangeType.Create ? changeAuthorIdentityId : null,
                RemovedById = change.ChangeType == AttributeChangeType.Delete ? changeAuthorIdentityId : null,
                ModifiedById = change.ChangeType == AttributeChangeType.Update ? changeAuthorIdentityId : null
            };
        }
    }
}
