/*
 * Turns one AttributeChange recorded on a CIRelation into a history row for that relation. It
 * works out which attribute definition the change belongs to and stamps the time and author into
 * the fields that match the change type.
 */
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Shared;

namespace Pelbefen.Domain.Entities.CMDB.Relations
{
    public class CIRelationHistory : BaseModel
    {
        public Guid RelationId { get; set; }
        public CIRelation? Relation { get; set; }

        public Guid? AttributeDefinitionId { get; set; }
        public AttributeDefinition? AttributeDefinition { get; set; }

        public string? OldValueText { get; set; }
        public string? NewValueText { get; set; }

        public Guid? OldValueId { get; set; }
        public Guid? NewValueId { get; set; }

        public DateTime? CreatedDate { get; set; }
        public DateTime? RemovedDate { get; set; }
        public DateTime? ModifiedAt { get; set; }

        public Guid? CreatedById { get; set; }
        public UserIdentity? CreatedBy { get; set; }

        public Guid? RemovedById { get; set; }
        public UserIdentity? RemovedBy { get; set; }

        public Guid? ModifiedById { get; set; }
        public UserIdentity? ModifiedBy { get; set; }

        /// <summary>
        /// A change made through a structure-id setter carries only a system attribute code, so its
        /// definition is looked up in avalaibleAttributes; First throws InvalidOperationException
        /// when no definition matches.
        /// </summary>
        public static CIRelationHistory FromConfigurationItemHistoryAttributeChange(CIRelation relation, AttributeChange change, Guid? changeAuthorIdentityId, List<AttributeDefinition> avalaibleAttributes)
        {
            Guid attId = default;
            if (change.AttributeDefinitionId.HasValue)
            {
                attId = change.AttributeDefinitionId.Value;
            }
            else
            {
                attId = avalaibleAttributes.First(a => a.SystemAttributeCode == change.SystemAttributeCode).Id;
            }

            // Exactly one of the three date and author pairs is filled, chosen by ChangeType,
            // using the current UTC time; e.g. an Update sets ModifiedAt and ModifiedById and
            // leaves the rest null.
            var history = new CIRelationHistory
            {
                RelationId = relation.Id,
                AttributeDefinitionId = attId,
                OldValueText = change.PreviousValueText,
                OldValueId = change.PreviousValueId,
                NewValueText = change.ValueText,
                NewValueId = change.ValueId,
                CreatedDate = change.ChangeType == AttributeChangeType.Create ? DateTime.UtcNow : null,
                RemovedDate = change.ChangeType == AttributeChangeType.Delete ? DateTime.UtcNow : null,
                ModifiedAt = change.ChangeType == AttributeChangeType.Update ? DateTime.UtcNow : null,
                CreatedById = change.ChangeType == AttributeChangeType.Create ? changeAuthorIdentityId : null,
                RemovedById = change.ChangeType == AttributeChangeType.Delete ? changeAuthorIdentityId : null,
                ModifiedById = change.ChangeType == AttributeChangeType.Update ? changeAuthorIdentityId : null,
            };
            return history;
        }
    }
}
