/*
 * Audit row for one change to an issue attribute: old and new values as text and Guid, who made
 * the change and when, and optionally the rule that caused it. FromIssueAttributeChange turns an
 * AttributeChange into such a row and fills only the date and author pair that matches the change
 * type.
 */
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Shared;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pelbefen.Domain.Entities.HelpDesk
{
    public class IssueHistory : BaseModel
    {
        public int HistoryType { get; set; }

        public Guid IssueId { get; set; }

        /// <summary>
        /// For static attributes AttributeDefinitionId is null and SystemAttributeCode is used
        /// </summary>
        public Guid? AttributeDefinitionId { get; set; }
        public string OldValueText { get; set; }
        public string NewValueText { get; set; }
        public Guid? OldValueId { get; set; }
        public Guid? NewValueId { get; set; }
        public DateTime? CreatedDate { get; set; }
        public DateTime? RemovedDate { get; set; }
        public DateTime? ModifiedAt { get; set; }
        public Guid? CreatedById { get; set; }
        public Guid? RemovedById { get; set; }
        public Guid? ModifiedById { get; set; }

        public Issue Issue { get; set; }
        public AttributeDefinition AttributeDefinition { get; set; }
        public UserIdentity CreatedBy { get; set; }
        public UserIdentity RemovedBy { get; set; }
        public UserIdentity ModifiedBy { get; set; }

        /// <summary>HTTP rule definition that triggered this change (for audit trail).</summary>
        public Guid? RuleDefinitionId { get; set; }
        /// <summary>Human-readable name of the HTTP rule for display in history.</summary>
        public string RuleDefinitionName { get; set; }

        public static IssueHistory FromIssueAttributeChange(Issue issue, AttributeChange change, Guid changeAuthorIdentityId, List<AttributeDefinition> avalaibleAttributes)
        {
            // Dynamic attributes carry their definition Id, while static ones carry only a system
            // code, so the definition is looked up in the given list. First throws
            // InvalidOperationException if no definition has that code, so the list must include
            // every static attribute that can change.
            Guid attributeDefinitionId = change.AttributeDefinitionId ?? avalaibleAttributes.First(a => a.SystemAttributeCode == change.SystemAttributeCode).Id;
            // Exactly one date and author pair is filled: Create sets CreatedDate and CreatedById,
            // Delete sets the Removed pair, and Update sets the Modified pair, all with local
            // DateTime.Now. Any other change type leaves all six null, and RuleDefinitionId and
            // RuleDefinitionName stay unset here.
            IssueHistory result = new IssueHistory()
            {
                IssueId = issue.Id,
                AttributeDefinitionId = attributeDefinitionId,
                OldValueText = change.PreviousValueText,
                OldValueId = change.PreviousValueId,
                NewValueText = change.ValueText,
                NewValueId = change.ValueId,

                CreatedDate = change.ChangeType == AttributeChangeType.Create ? DateTime.Now : null,
                RemovedDate = change.ChangeType == AttributeChangeType.Delete ? DateTime.Now : null,
                ModifiedAt = change.ChangeType == AttributeChangeType.Update ? DateTime.Now : null,

                CreatedById = change.ChangeType == AttributeChangeType.Create ? changeAuthorIdentityId : null,
                RemovedById = change.ChangeType == AttributeChangeType.Delete ? changeAuthorIdentityId : null,
                ModifiedById = change.ChangeType == AttributeChangeType.Update ? changeAuthorIdentityId : null,
            };

            return result;
        }
    }
}
