/*
 * One history row for a single attribute change on an asset. It holds the old and new value as
 * both text and Guid. Whether the change was a create, delete or update shows in which date and
 * by-id pair is filled. FromConfigurationItemHistoryAttributeChange builds a row from an
 * AttributeChange, the changing user's identity id, and the list of attributes used for lookup.
 */
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Shared;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pelbefen.Domain.Entities.AssetManagement.Assets
{
    public class AssetHistory : BaseModel
    {
        public Guid AssetId { get; set; }
        public Guid? AttributeDefinitionId { get; set; }
        public string OldValueText { get; set; }
        public string NewValueText { get; set; }
        public Guid? OldValueId { get; set; }
        public Guid? NewValueId { get; set; }

        // Date and time when the activity occur
        public DateTime? CreatedDate { get; set; }
        public DateTime? RemovedDate { get; set; }
        public DateTime? ModifiedAt { get; set; }

        // Guids for users
        public Guid? CreatedById { get; set; }
        public Guid? RemovedById { get; set; }
        public Guid? ModifiedById { get; set; }

        // Navigation properties
        public virtual Asset Asset { get; set; }
        public virtual AttributeDefinition AttributeDefinition { get; set; }

        /// <summary>
        /// UserIdentity navigations for CreatedById, RemovedById and ModifiedById.
        /// </summary>
        public virtual UserIdentity CreatedBy { get; set; }
        public virtual UserIdentity RemovedBy { get; set; }
        public virtual UserIdentity ModifiedBy { get; set; }


        public static AssetHistory FromConfigurationItemHistoryAttributeChange(Asset asset, AttributeChange change, Guid? changeAuthorIdentityId, List<AttributeDefinition> avalaibleAttributes)
        {
            // The attribute id comes from the change itself when it is set. Otherwise it is looked
            // up by SystemAttributeCode.
            Guid? attributeDefinitionId = null;

            if (change.AttributeDefinitionId != null)
            {
                attributeDefinitionId = change.AttributeDefinitionId;
            }
            else
            {
                // First() takes the earliest match in list order. It throws
                // InvalidOperationException when no attribute has the change's
                // SystemAttributeCode.
                attributeDefinitionId = avalaibleAttributes.Where(a => a.SystemAttributeCode == change.SystemAttributeCode).First().Id;
            }

            // Exactly one date and by-id pair is filled for each change type. For example,
            // ChangeType Update sets ModifiedAt to the UTC now and ModifiedById to
            // changeAuthorIdentityId, and leaves the Created and Removed fields null. Any other
            // change type leaves all six fields null. The by-id can also be null when no author id
            // is passed.
            var history = new AssetHistory
            {
                AssetId = asset.Id,
                AttributeDefinitionId = attributeDefinitionId,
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
