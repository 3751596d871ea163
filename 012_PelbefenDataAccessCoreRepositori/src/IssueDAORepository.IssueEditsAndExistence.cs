/*
 * Changes single fields of a help-desk issue and records each change as an issue history row, and
 * answers existence and lookup queries over issues. Every Edit method and AssignAttachment follows
 * one order: load or create the entity, save, and only if that save reports rows written, look up
 * the system attribute definition, build a row with PrepareIssueHistory and save again, returning
 * that second count or 0. All methods share the base repository's _context, so each save also
 * writes any other changes pending in it. The two Complete methods regenerate an issue number
 * through IntelliSequenceService from type, category and stage data. Most of the remaining queries
 * skip template issues.
 */
using Pelbefen.DataAccess.Core.Services;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class IssueDAORepository : CRUDDAORepository<Issue, IssueEF>
    {
        #region Public methods

        /// <summary>
        /// Marks the issue closed now and clears any earlier resume, so a closed issue carries no
        /// resumed date or resumer. The history row has no old value and the caller's name as the
        /// new value, or "System" when no person id, or an empty Guid, is given.
        /// </summary>
        public async Task<int> EditIssueClosedDate(Guid issueId, Guid? callingPersonId, Guid? callingIdentityId, Guid? ruleId)
        {
            int result = 0;
            // The issue must exist: FindAsync yields null for an unknown id, and the next
            // assignment then fails.
            var item = await GetEntityRepository().FindAsync(issueId);
            // Uses UTC, like the resume, cancel and unconfirm paths.
            item.ClosedDate = DateTime.UtcNow;
            item.ResumedDate = null;
            item.ResumedById = null;
            // SaveChangesAsync counts every pending change in the shared context. A return of 0
            // means nothing was written, so no history row is added and the method returns 0.
            if (await _context.SaveChangesAsync() != 0)
            {
                Guid? attributeId = await QueryAttributeDefinitionId(SystemAttributeCode.IssueClosedDate);
                string personName = "System";
                if (callingPersonId.HasValue && callingPersonId.Value != Guid.Empty)
                {
                    personName = await QueryGetPersonFullName(callingPersonId.Value);
                }
                var history = PrepareIssueHistory(issueId, attributeId, null, null, null, personName, AttributeChangeType.Update, callingIdentityId, ruleId);
                await _context.IssueHistory.AddAsync(history);
                // The returned count is that of this second save, the history insert, not of the
                // issue update.
                result = await _context.SaveChangesAsync();
            }
            return result;
        }

        /// <summary>
        /// Reopens a closed issue by clearing ClosedDate and stamping ResumedDate and ResumedById
        /// with the caller. This undoes what EditIssueClosedDate sets.
        /// </summary>
        public async Task<int> EditIssueResumed(Guid issueId, Guid? callingPersonId, Guid? callingIdentityId, Guid? ruleId)
        {
            int result = 0;
            var item = await GetEntityRepository().FindAsync(issueId);
            var oldClosedDate = item.ClosedDate;
            item.ClosedDate = null;
            item.ResumedDate = DateTime.UtcNow;
            item.ResumedById = callingPersonId;
            if (await _context.SaveChangesAsync() != 0)
            {
                Guid? attributeId = await QueryAttributeDefinitionId(SystemAttributeCode.IssueClosedDate);
                // The old closed date is written as text in "yyyy-MM-dd HH:mm:ss" form, or as an
                // empty string if the issue had none; the new value stays null.
                var history = PrepareIssueHistory(issueId, attributeId, null, oldClosedDate.HasValue ? oldClosedDate.Value.ToString("yyyy-MM-dd HH:mm:ss") : "", null, null, AttributeChangeType.Update, callingIdentityId, ruleId);
                await _context.IssueHistory.AddAsync(history);
                result = await _context.SaveChangesAsync();
            }
            return result;
        }

        /// <summary>
        /// Stamps the cancel date and the canceller; unlike resuming, it leaves ClosedDate alone.
        /// </summary>
        public async Task<int> EditIssueCanceled(Guid issueId, Guid? callingPersonId, Guid? callingIdentityId, Guid? ruleId)
        {
            int result = 0;
            var entity = await GetEntityRepository().FindAsync(issueId);
            entity.CanceledDate = DateTime.UtcNow;
            entity.CanceledById = callingPersonId;
            if (await _context.SaveChangesAsync() != 0)
            {
                Guid? attributeId = await QueryAttributeDefinitionId(SystemAttributeCode.IssueCanceledDate);
                // CanceledDate was just set, so .Value holds here; the history goes from an empty
                // old value to the formatted cancel time.
                var history = PrepareIssueHistory(issueId, attributeId, null, "", null, entity.CanceledDate.Value.ToString("yyyy-MM-dd HH:mm:ss"), AttributeChangeType.Update, callingIdentityId, ruleId);
                await _context.IssueHistory.AddAsync(history);
                result = await _context.SaveChangesAsync();
            }
            return result;
        }

        /// <summary>
        /// Undoes EditIssueCanceled by clearing both cancel fields.
        /// </summary>
        public async Task<int> EditIssueRestored(Guid issueId, Guid? callingPersonId, Guid? callingIdentityId, Guid? ruleId)
        {
            int result = 0;
            var issue = await GetEntityRepository().FindAsync(issueId);
            var oldCanceledDate = issue.CanceledDate;
            issue.CanceledDate = null;
            issue.CanceledById = null;
            // If the issue was not canceled, both fields are already null and nothing on it
            // changes. Unless other changes are pending in the context, the save returns 0 and the
            // history step that reads oldCanceledDate.Value is skipped.
            if (await _context.SaveChangesAsync() != 0)
            {
                Guid? attributeId = await QueryAttributeDefinitionId(SystemAttributeCode.IssueCanceledDate);
                // The history goes from the formatted old cancel time to an empty new value, the
                // mirror of the row written on cancel.
                var history = PrepareIssueHistory(issueId, attributeId, null, oldCanceledDate.Value.ToString("yyyy-MM-dd HH:mm:ss"), null, "", AttributeChangeType.Update, callingIdentityId, ruleId);
                await _context.IssueHistory.AddAsync(history);
                result = await _context.SaveChangesAsync();
            }
            return result;
        }

        /// <summary>
        /// Withdraws a confirmation: clears its date, type and confirmer, and records who
        /// unconfirmed it and when.
        /// </summary>
        public async Task<int> EditIssueUnconfirmed(Guid issueId, Guid? callingPersonId, Guid? callingIdentityId, Guid? ruleId)
        {
            int result = 0;
            var issue = await GetEntityRepository().FindAsync(issueId);
            var oldConfirmationDate = issue.ConfirmationDate;
            issue.ConfirmationDate = null;
            issue.ConfirmationType = null;
            issue.ConfirmedBy = null;
            issue.UnconfirmedDate = DateTime.UtcNow;
            issue.UnconfirmedById = callingPersonId;
            if (await _context.SaveChangesAsync() != 0)
            {
                // Logged under the IssueConfirm attribute, with the old confirmation time as text
                // or an empty string if there was none.
                Guid? attributeId = await QueryAttributeDefinitionId(SystemAttributeCode.IssueConfirm);
                var history = PrepareIssueHistory(issueId, attributeId, null, oldConfirmationDate.HasValue ? oldConfirmationDate.Value.ToString("yyyy-MM-dd HH:mm:ss") : "", null, null, AttributeChangeType.Update, callingIdentityId, ruleId);
                await _context.IssueHistory.AddAsync(history);
                result = await _context.SaveChangesAsync();
            }
            return result;
        }

        /// <summary>
        /// Writing the same subject changes nothing, so the save returns 0 and no history row is
        /// made. Otherwise the old and new subject text both go into the row.
        /// </summary>
        public async Task<int> EditIssueSubject(Guid issueId, string subject, Guid? callingIdentityId, Guid? ruleId)
        {
            int result = 0;
            var issue = await GetEntityRepository().FindAsync(issueId);
            var oldSubject = issue.Subject;
            issue.Subject = subject;
            if (await _context.SaveChangesAsync() != 0)
            {
                Guid? attributeId = await QueryAttributeDefinitionId(SystemAttributeCode.IssueSubject);
                var history = PrepareIssueHistory(issueId, attributeId, null, oldSubject, null, subject, AttributeChangeType.Update, callingIdentityId, ruleId);
                await _context.IssueHistory.AddAsync(history);
                result = await _context.SaveChangesAsync();
            }
            return result;
        }

        /// <summary>
        /// Same pattern as EditIssueSubject for the description text; an unchanged value yields 0
        /// and no history.
        /// </summary>
        public async Task<int> EditIssueDescription(Guid issueId, string description, Guid? callingIdentityId, Guid? ruleId)
        {
            int result = 0;
            var issue = await GetEntityRepository().FindAsync(issueId);
            var oldDescription = issue.Description;
            issue.Description = description;
            if (await _context.SaveChangesAsync() != 0)
            {
                Guid? attributeId = await QueryAttributeDefinitionId(SystemAttributeCode.IssueDescription);
                var history = PrepareIssueHistory(issueId, attributeId, null, oldDescription, null, description, AttributeChangeType.Update, callingIdentityId, ruleId);
                await _context.IssueHistory.AddAsync(history);
                result = await _context.SaveChangesAsync();
            }
            return result;
        }

        /// <summary>
        /// Keeps the old stage id before changing the FK; both stage ids end up in the history row
        /// (a workflow stage has no name). No rule id is recorded for stage changes.
        /// </summary>
        public async Task<int> EditWorkflowStage(Guid issueId, Guid workflowStageId, Guid? workflowId, Guid? callingIdentityId)
        {
            int result = 0;
            var issue = await GetEntityRepository().FindAsync(issueId);
            var oldWorkflowStageId = issue.WorkflowStageId;
            issue.WorkflowStageId = workflowStageId;
            // WorkflowId is overwritten as well, with null when none is passed.
            issue.WorkflowId = workflowId;
            if (await _context.SaveChangesAsync() != 0)
            {
                Guid? attributeId = await QueryAttributeDefinitionId(SystemAttributeCode.IssueWorkflowStage);
                var history = PrepareIssueHistory(issueId, attributeId, oldWorkflowStageId, null, workflowStageId, null, AttributeChangeType.Update, callingIdentityId, null);
                await _context.IssueHistory.AddAsync(history);
                result = await _context.SaveChangesAsync();
            }
            return result;
        }

        /// <summary>
        /// Links a file to the issue by inserting a new relation row. It logs this as a Create
        /// change with the file id, and with the file's name as the new value.
        /// </summary>
        public async Task<int> AssignAttachment(Guid issueId, Guid fileId, Guid? callingIdentityId, Guid? ruleId)
        {
            int result = 0;
            var attachment = new IssueRelationEF()
            {
                Id = Guid.NewGuid(),
                DralaDexId = _context.DralaDexId,
                IssueId = issueId,
                FileAttachmentId = fileId,
                CreatedDate = DateTime.UtcNow
            };
            // The relation row is only tracked here; the save below inserts it, and its count
            // decides whether history is written.
            _context.IssueRelation.Add(attachment);
            if (await _context.SaveChangesAsync() != 0)
            {
                Guid? attributeId = await QueryAttributeDefinitionId(SystemAttributeCode.IssueAttachments);
                // FirstOrDefaultAsync gives null when no FileResource has this id, so the history
                // then carries the id without a name.
                var newValue = await _context.FileResource.Where(x => x.Id == fileId).Select(x => x.Name).FirstOrDefaultAsync();
                var history = PrepareIssueHistory(issueId, attributeId, null, null, fileId, newValue, AttributeChangeType.Create, callingIdentityId, ruleId);
                await _context.IssueHistory.AddAsync(history);
                result = await _context.SaveChangesAsync();
            }
            return result;
        }
        #endregion Public methods

        #region CompleteFromDTO

        /// <summary>
        /// Regenerates the issue number only when both the type and the category exist and the
        /// issue is found; otherwise it returns without any change.
        /// </summary>
        public async Task CompleteIssueAutoNumbers(Guid issueId, Guid issueTypeId, Guid issueCategoryId)
        {
            var issueType = _context.IssueType.Where(x => x.Id == issueTypeId).FirstOrDefault();
            var issueCategory = _context.IssueCategory.Where(x => x.Id == issueCategoryId).FirstOrDefault();
            if (issueType != null && issueCategory != null)
            {
                // WorkflowStage is loaded with the issue because the sequence generator receives
                // the stage as well as the current number.
                var entity = _context.Issue.Where(x => x.Id == issueId).Include(x => x.WorkflowStage).FirstOrDefault();
                if (entity != null)
                {
                    string number = IntelliSequenceService.GenerateSequenceForIssue(issueType, issueCategory, entity.WorkflowStage, entity.Number, _context);
                    // A null, empty or whitespace result leaves the stored number untouched.
                    if (!string.IsNullOrWhiteSpace(number))
                    {
                        entity.Number = number;
                        await _context.SaveChangesAsync();
                    }
                }
            }
        }

        /// <summary>
        /// Either id may be null; the number is regenerated when at least one is given. An id that
        /// matches no row passes null for that part.
        /// </summary>
        public async Task CompleteIssueChangeNumber(Guid issueId, Guid? issueTypeId, Guid? issueCategoryId)
        {
            IssueTypeEF? issueType = null;
            IssueCategoryEF? issueCategory = null;
            if (issueTypeId != null)
            {
                issueType = _context.IssueType.Where(x => x.Id == issueTypeId).FirstOrDefault();
            }
            if (issueCategoryId != null)
            {
                issueCategory = _context.IssueCategory.Where(x => x.Id == issueCategoryId).FirstOrDefault();
            }
            if (issueTypeId != null || issueCategoryId != null)
            {
                var entity = _context.Issue.Where(x => x.Id == issueId).Include(x => x.WorkflowStage).FirstOrDefault();
                if (entity != null)
                {
                    // The current ChangeNumber is handed to the generator, and a non-null result
                    // is written to Number.
                    string? number = IntelliSequenceService.GenerateSequenceForIssueChange(issueId, issueType, issueCategory, entity.WorkflowStage, entity.ChangeNumber, _context);
                    // Only null is rejected here, so an empty string would be stored, unlike the
                    // whitespace check in CompleteIssueAutoNumbers.
                    if (number != null)
                    {
                        entity.Number = number;
                        await _context.SaveChangesAsync();
                    }
                }
            }
        }
        #endregion CompleteFromDTO

        /// <summary>
        /// True only for a non-template issue with this id that passes whatever query filters the
        /// context applies to Issue.
        /// </summary>
        public Task<bool> ExistsIssue(Guid id)
        {
            return _context.Issue
                .AnyAsync(x => x.Id == id && !x.IsTemplate);
        }

        public Task<bool> IsRemoved(Guid id)
        {
            // IgnoreQueryFilters lets issues hidden by those filters be seen, so a removed issue
            // is found by its RemovedDate.
            return _context.Issue.IgnoreQueryFilters()
                .AnyAsync(x => x.Id == id && x.RemovedDate.HasValue);
        }

        /// <summary>
        /// Synchronous exact match on Number, ignoring templates.
        /// </summary>
        public bool ExistsIssue(string number)
        {
            return _context.Issue
                .Any(x => x.Number == number && !x.IsTemplate);
        }

        public Task<DataAccessResult<Pelbefen.Domain.Entities.HelpDdesk.Issue>> GetByExternalKey(string externalKey)
        {
            // Both sides are lowercased, so keys that differ only in letter case match. Templates
            // are not excluded here, and a default DataQuery is used.
            var entity = _context.Issue.Where(x => x.ExternalKey.ToLower() == externalKey.ToLower());
            return base.GetAllAsync(entity, new DataQuery());
        }

        public bool ExistsByExternalKey(string externalKey)
        {
            // Unlike GetByExternalKey, no lowercasing is applied, so case handling depends on how
            // the database compares strings.
            return _context.Issue
                .Any(x => x.ExternalKey == externalKey && !x.IsTemplate);
        }

        /// <summary>
        /// Checks whether another non-template issue without RemovedById already has this subject.
        /// Passing the edited issue's id keeps it from matching itself.
        /// </summary>
        public Task<bool> ExistsIssueSubject(Guid id, string subject)
        {
            return _context.Issue
                .AnyAsync(x => x.Id != id && !x.IsTemplate && x.Subject == subject && !x.RemovedById.HasValue);
        }

        public Task<bool> ExistsIssueDescription(Guid id, string description)
        {
            // Same check as ExistsIssueSubject, applied to the description text.
            return _context.Issue
                .AnyAsync(x => x.Id != id && !x.IsTemplate && x.Description == description && !x.RemovedById.HasValue);
        }

        public async Task<bool> ExistsAttribute(Guid issueId, Guid attributeId, string value)
        {
            // Looks for another issue holding the same string value for this attribute definition.
            // Values on the issue itself, on templates and on removed issues do not count.
            return await _context.IssueAttributeValue
                .AnyAsync(x => x.ParentId != issueId
                    && x.DefinitionId == attributeId
                    && x.StringValue == value
                    && !x.Parent.IsTemplate
                    && !x.Parent.RemovedById.HasValue);
        }

        public async Task<List<(Guid, Guid)>> GetAllIdsWithAssignedObserverGroupAsync()
        {
            // The Where guarantees ObserverGroupId has a value, so .Value in the projection holds;
            // issues without a group are left out.
            var tupleIdObserverGroup = await _context.Issue
                .Where(x => x.ObserverGroupId != null)
                .Select(x => new ValueTuple<Guid, Guid>(x.Id, x.ObserverGroupId.Value))
                .ToListAsync();
            return tupleIdObserverGroup;
        }

        public Task<DataAccessResult<Issue>> GetAllAssociatedWithDocumentAsync(Guid documentId, DataQuery dataQuery)
        {
            // Keeps non-template issues with at least one relation pointing at the document.
            var filter = _context.Issue
                .Where(x => x.IssueRelationIssue.Any(y => y.DocumentId == documentId)
                    && !x.IsTemplate);
            // The cast routes the call to the GetAllAsync defined on ReadDAORepository, with this
            // filtered query.
            return ((ReadDAORepository<Issue, IssueEF>)this).GetAllAsync(filter, dataQuery);
        }

        public Task<DataAccessResult<Issue>> GetAllAssociatedWithCostCenterAsync(Guid costCenterId, DataQuery dataQuery)
        {
            // Clearing With changes the caller's DataQuery object too, so any includes it asked
            // for are dropped here and in later uses.
            dataQuery.With.Clear();
            // Only incident-type, non-template issues related to the cost center are kept, oldest
            // CreatedDate first.
            var filter = _context.Issue
                .Where(x => x.IssueRelationIssue.Any(y => y.CostCenterId == costCenterId)
                    && x.IssueType.SystemTypeCode == Pelbefen.Shared.IssueTypeCode.Incident
                    && !x.IsTemplate)
                .OrderBy(x => x.CreatedDate);
            return ((ReadDAORepository<Issue, IssueEF>)this).GetAllAsync(filter, dataQuery);
        }
    }
}
