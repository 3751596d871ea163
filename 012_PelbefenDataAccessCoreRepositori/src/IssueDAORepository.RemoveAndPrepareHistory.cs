/*
 * Removes issue data and writes an issue history row for most removals, and also answers read
 * queries for attachment lists and for open issues with no recent changes. Soft removal of issues
 * and approvals only sets removal stamps. Person and group relations and custom attribute values
 * are deleted rows. The relation removals save the deletion first and add a history row from
 * PrepareIssueHistory only when that save changed rows, so each such removal runs two
 * SaveChangesAsync calls. The two "no changes" queries share one rule: an open issue created after
 * a bound that has no history stamp inside a time window on the listed attributes.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.Dictionaries;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.CMDB.Protocol;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class IssueDAORepository : CRUDDAORepository<Issue, IssueEF>
    {

        /// <summary>
        /// Builds one list from two sources: files linked to the issue through IssueRelation, and
        /// files attached to the issue's comments. The two lists are joined by Concat without
        /// removing duplicates, so a file reachable both ways appears twice. An empty issueIds list
        /// matches nothing and gives an empty result.
        /// </summary>
        public async Task<List<IssueAttachmentProtocolDto>> GetIssueAttachmentProtocolList(List<Guid> issueIds) 
        {

            // Relation rows without an issue or without a file are filtered out, so the .Value
            // reads in the projection always find a value.
            var issueAttachments = await _context.IssueRelation.
                   Where(x => x.IssueId.HasValue && x.FileAttachmentId.HasValue && issueIds.Contains(x.IssueId.Value)).

                   Select(x => new IssueAttachmentProtocolDto 
                   {
                       IssueId = x.IssueId.Value,
                       Name = x.FileAttachment.Name,
                       ContentType = x.FileAttachment.ContentType,
                       FileId = x.FileAttachmentId.Value
                   }).ToListAsync();


            // SelectMany flattens each comment's attachments into rows, and each row takes its
            // issue id from the owning comment.
            var commentAttachmentDtos = await _context.IssueComments
                   .Where(x => issueIds.Contains(x.IssueId))
                   .SelectMany(x => x.Attachments
                       .Select(att => new IssueAttachmentProtocolDto
                       {
                           IssueId = x.IssueId,
                           Name = att.FileResource.Name,
                           ContentType = att.FileResource.ContentType,
                           FileId = att.FileResource.Id
                       })).ToListAsync();

            return issueAttachments.Concat(commentAttachmentDtos).ToList();

        }

        /// <summary>
        /// Returns open issues that have an assignee group or at least one assignee-person
        /// relation, and no assignee or closed-date history inside the window. Each row carries the
        /// group id and the ids of assignee persons, with relations lacking a PersonId skipped.
        /// </summary>
        public async Task<List<IssueForAssigneePersonGroupAggregation>> GetAllOpenIssuesWithNoChanges(DateTime createdAfter, DateTime startDate, DateTime endDate)
        {

            // History stamps are written with DateTime.Now in PrepareIssueHistory, so the bounds
            // are moved to local time before comparing. A Utc or Unspecified value is converted,
            // and a Local value is left as it is.
            DateTime localCreatedAfter = createdAfter.ToLocalTime();
            DateTime localStartDate = startDate.ToLocalTime();
            DateTime localEndDate = endDate.ToLocalTime();

            // The window excludes its start and includes its end, and a history row counts if any
            // of its three stamps falls inside. Example: with start 10:00 and end 12:00, a row
            // modified at 10:00 does not exclude the issue, but one removed at 12:00 does.
            return await _context.Issue
            .Where(x => x.ClosedDate == null && x.CreatedDate > localCreatedAfter)
             .Where(x =>
            (x.AssigneeGroupId != null ||
              x.IssueRelationIssue.Any(r => r.IssueRelationContext.SystemCode == IssuePersonRelationContextCode.Assignee))
              && !x.IssueHistory.Any(h =>
                   (
                    ((h.CreatedDate > localStartDate && h.CreatedDate <= localEndDate) ||
                     (h.ModifiedAt > localStartDate && h.ModifiedAt <= localEndDate) ||
                     (h.RemovedDate > localStartDate && h.RemovedDate <= localEndDate)
                    ) &&
                    (
                     h.AttributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueAssigneeGroup ||
                     h.AttributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueAssigneePerson ||
                     h.AttributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueClosedDate
                    )
                    )
             )
            ).
            Select(x => new IssueForAssigneePersonGroupAggregation
            {
                Id = x.Id,
                AssigneeGroupId = x.AssigneeGroupId,
                AssigneePersonIds = x.IssueRelationIssue
                .Where(r => r.IssueRelationContext.SystemCode == IssuePersonRelationContextCode.Assignee && r.PersonId != null)
                .Select(r => r.PersonId.Value).ToList()
            }).ToListAsync();
        }

        /// <summary>
        /// Same filter as GetAllOpenIssuesWithNoChanges, but it requires a status and checks
        /// status, close-status and closed-date history. Issues with no status are filtered out, so
        /// the (Guid) cast in the projection always has a value.
        /// </summary>
        public async Task<List<IssueForStatusAggregation>> GetAllOpenIssuesWithStatusAndWithNoChanges(DateTime createdAfter, DateTime startDate, DateTime endDate)
        {

            DateTime localCreatedAfter = createdAfter.ToLocalTime();
            DateTime localStartDate = startDate.ToLocalTime();
            DateTime localEndDate = endDate.ToLocalTime();

            return await _context.Issue
            .Where(x => x.ClosedDate == null && x.CreatedDate > localCreatedAfter)
            .Where(x =>
                   x.IssueStatusId != null &&
               !x.IssueHistory.Any(h =>
                   (
                    ((h.CreatedDate > localStartDate && h.CreatedDate <= localEndDate) ||
                     (h.ModifiedAt > localStartDate && h.ModifiedAt <= localEndDate) ||
                     (h.RemovedDate > localStartDate && h.RemovedDate <= localEndDate)
                    ) &&
                    (
                     h.AttributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueStatus ||
                     h.AttributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueCloseStatus ||
                     h.AttributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueClosedDate
                    )
                    )
             )
            ).
            Select(x => new IssueForStatusAggregation
            {
                Id = x.Id,
                IssueStatusId = (Guid)x.IssueStatusId,
            }).ToListAsync();
        }

        /// <summary>
        /// Soft-deletes an issue. Every approval of the issue and the issue itself get a
        /// RemovedDate, and the issue also records who removed it. One SaveChangesAsync writes all
        /// of these, and its row count is returned. No history row is added here.
        /// </summary>
        public async Task<int> RemoveAsync(Guid issueId, Guid? userIdentityId)
        {
            // The query task starts here and is awaited in the foreach header. Nothing runs in
            // between, so this acts like awaiting it at once.
            var approvalItems = (
                from q in _context.IssueApproval
                where q.IssueId == issueId
                select q
            ).ToListAsync();

            foreach (IssueApprovalEF q in await approvalItems)
            {
                q.RemovedDate = DateTime.UtcNow;
            }

            // FindAsync looks in the context's tracked entities before querying the database.
            IssueEF r = await GetEntityRepository().FindAsync(new object[1] { issueId });
            r.RemovedById = userIdentityId;
            r.RemovedDate = DateTime.UtcNow;
            return await _context.SaveChangesAsync();
        }

        public async Task RemoveAllObservers(Guid issueId, Guid? callingIdentityId) {

            await RemoveAllRelatedPersons(issueId, callingIdentityId, relationContextCode: IssuePersonRelationContextCode.Observer, attributeCode: SystemAttributeCode.IssueObserverPerson);

        }

        public async Task RemoveAllAssigneePersons(Guid issueId, Guid? callingIdentityId)
        {

            await RemoveAllRelatedPersons(issueId, callingIdentityId, relationContextCode: IssuePersonRelationContextCode.Assignee, attributeCode: SystemAttributeCode.IssueAssigneePerson);

        }

        /// <summary>
        /// No attribute code is passed, so these relations are deleted without any history rows.
        /// </summary>
        public async Task RemoveAllJiraAssigneePersons(Guid issueId, Guid? callingIdentityId)
        {

            await RemoveAllRelatedPersons(issueId, callingIdentityId, relationContextCode: IssuePersonRelationContextCode.JiraAssignee);

        }

        /// <summary>
        /// Clears the issue's assignee group and logs an Update history row whose old value is the
        /// group id and name and whose new value is empty. It returns 0 when the issue has no
        /// group. Otherwise it returns the count from the history save.
        /// </summary>
        public async Task<int> RemoveAssigneeGroupAssignment(Guid issueId, Guid? callingIdentityId, Guid? ruleId = null)
        {

            int rowCount = 0;

            Guid? assigneeGroupId = await GetIssueAssigneeGroupId(issueId);
            if (assigneeGroupId == null)
            {
                return rowCount;
            }

            // The group name is read before the group is cleared. DisplayName is preferred, with
            // Name as the fallback, and the result is null if no group row matches.
            string assigneeGroupName = await _context.UserGroup.
                                        Where(x => x.Id == (Guid)assigneeGroupId).
                                        Select(x => x.DisplayName != null ? x.DisplayName : x.Name).FirstOrDefaultAsync();

            // ExecuteUpdateAsync sends a direct UPDATE that is committed at once. It bypasses the
            // change tracker, so a tracked Issue instance in this context keeps its old
            // AssigneeGroupId.
            rowCount = await _context.Issue.Where(x => x.Id == issueId)
                            .ExecuteUpdateAsync(s => s
                            .SetProperty(p => p.AssigneeGroupId, (Guid?)null));

            if (rowCount != 0)
            {
                Guid? attributeId = await QueryAttributeDefinitionId(SystemAttributeCode.IssueAssigneeGroup);
                // An Update change type sets ModifiedAt, the stamp GetAllOpenIssuesWithNoChanges
                // checks for the IssueAssigneeGroup attribute.
                IssueHistoryEF historyItem = PrepareIssueHistory(issueId, attributeId, assigneeGroupId, assigneeGroupName, null, null, AttributeChangeType.Update, callingIdentityId, ruleId);
                await _context.IssueHistory.AddAsync(historyItem);
                rowCount = await _context.SaveChangesAsync();
            }

            return rowCount;

        }

        /// <summary>
        /// Deletes the relation that links one observer group to the issue and logs a Delete
        /// history row. The group's label falls back from DisplayValue to DisplayName to Name.
        /// </summary>
        public async Task<int> RemoveObserverGroupAssignment(Guid issueId, Guid observerGroupId, Guid? callingIdentityId, Guid? ruleId = null)
        {

            int rowCount = 0;

            string observerGroupName = await _context.UserGroup.
                                        Where(x => x.Id == (Guid)observerGroupId).
                                        Select(x => x.DisplayValue != null ? x.DisplayValue : (x.DisplayName != null ? x.DisplayName : x.Name)).FirstOrDefaultAsync();
            // Takes the id of the first relation that matches the issue, the group and the
            // ObserverGroup context.
            Guid issueObserverGroupReltationId = await _context.IssueRelation.
                                                 Where(x => x.IssueId == issueId &&
                                                 x.UserGroupId == observerGroupId &&  
                                                 x.IssueRelationContext.SystemCode == IssueUserGroupRelationContextCode.ObserverGroup)
                                                 .Select(x => x.Id).FirstOrDefaultAsync();

            // The helper repository is built on this same _context and mapper.
            await new IssueRelationDAORepository(_context, mapper).RemoveAsync(issueObserverGroupReltationId);

            // rowCount is non-zero only if the shared context holds pending changes at this point.
            // Only then is history written.
            rowCount = await _context.SaveChangesAsync();

            if (rowCount != 0)
            {
                Guid? attributeId = await QueryAttributeDefinitionId(SystemAttributeCode.IssueObserverGroup);
                IssueHistoryEF historyItem = PrepareIssueHistory(issueId, attributeId, observerGroupId, observerGroupName, null, null, AttributeChangeType.Delete, callingIdentityId, ruleId);
                await _context.IssueHistory.AddAsync(historyItem);
                rowCount = await _context.SaveChangesAsync();
            }

            return rowCount;

        }

        /// <summary>
        /// Loads the issue's person relations for one context code, then removes them one by one.
        /// Each removal saves on its own. When attributeCode is null, no history rows are written.
        /// </summary>
        private async Task RemoveAllRelatedPersons(Guid issueId, Guid? callingIdentityId, Guid relationContextCode,
                                                   Guid? attributeCode = null)
        {

            // ToList materializes the rows before the loop, so removing entities does not disturb
            // the enumeration.
            var relatedPersons = _context.IssueRelation.Where(x => x.IssueId == issueId &&
                                                              x.PersonId != null &&
                                                              x.IssueRelationContext.SystemCode == relationContextCode).ToList();
            foreach (var person in relatedPersons) {

                await RemoveRelatedPerson(person, callingIdentityId, attributeCode);

            }

        }

        /// <summary>
        /// Returns the history save's count when history is written, the deletion save's count when
        /// it is not, and 0 when the deletion changed nothing.
        /// </summary>
        private async Task<int> RemoveRelatedPerson(IssueRelationEF relationItem, Guid? callingIdentityId, Guid? attributeCode)
        {
            _context.IssueRelation.Remove(relationItem);

            int rowCount = await _context.SaveChangesAsync();

            if (rowCount != 0) 
            { 
                if (attributeCode != null) 
                {

                    Guid? attributeId = await QueryAttributeDefinitionId((Guid)attributeCode);
                    string personName = await QueryGetPersonFullName(relationItem.PersonId);
                    // IssueId.Value holds because the callers' query filtered relations by
                    // IssueId. This call passes eight arguments, so C# picks the overload without
                    // ruleId, and the rule fields stay unset.
                    var historyItem = PrepareIssueHistory(relationItem.IssueId.Value, attributeId, relationItem.PersonId, personName, null, null, AttributeChangeType.Delete, callingIdentityId);
                    await _context.IssueHistory.AddAsync(historyItem);
                    rowCount = await _context.SaveChangesAsync();

                }

                return rowCount;
            }

            return 0;
        
        }

        /// <summary>
        /// Collects the ids of every value the attribute holds for this issue, then deletes each
        /// one separately. Example: an attribute with three values yields three deletions and three
        /// Delete history rows.
        /// </summary>
        public async Task RemoveCustomAttributeValues(Guid issueId, Guid attributeId, Guid? callingIdentityId, Guid? ruleId = null)
        {
            List<Guid> customValueIds = _context.IssueAttributeValue.
                Where(x => x.ParentId == issueId && x.DefinitionId == attributeId).
                Select(x => x.Id).ToList();

            foreach (Guid customValueId in customValueIds) {
                await RemoveCustomValue(issueId, attributeId, customValueId, callingIdentityId, ruleId);
            }

        }

        private async Task RemoveCustomValue(Guid issueId, Guid attributeId, Guid valueId, Guid? callingIdentityId, Guid? ruleId)
        {
            // The value is read again by id. If it is no longer found, nothing is removed or
            // logged.
            AttributeValueEF<IssueEF>? customValue = await _context.IssueAttributeValue.Where(x => x.Id == valueId).FirstOrDefaultAsync();
            if (customValue != null)
            {

                // The removed value is turned into text by its DataType, and a type not matched
                // below leaves the text empty. A null typed value is written as its default
                // through GetValueOrDefault. A dictionary value is written as its FullPathValue,
                // which is null when no entry matches.
                string customValueAsString = string.Empty;
                if (customValue.DataType == AttributeDataType.Bit)
                {
                    customValueAsString = customValue.BitValue.GetValueOrDefault().ToString();
                }
                if (customValue.DataType == AttributeDataType.DateTime)
                {
                    customValueAsString = customValue.DateTimeValue.GetValueOrDefault().ToString("yyyy-MM-dd HH:mm");
                }
                if (customValue.DataType == AttributeDataType.Numeric)
                {
                    customValueAsString = customValue.NumericValue.GetValueOrDefault().ToString("R");
                }
                if (customValue.DataType == AttributeDataType.Decimal)
                {
                    customValueAsString = customValue.DecimalValue.GetValueOrDefault().ToString();
                }
                if (customValue.DataType == AttributeDataType.DictionaryValue)
                {
                    customValueAsString = await _context.DictionaryValue.Where(x => x.Id == customValue.DictionaryValueId).Select(x => x.FullPathValue).FirstOrDefaultAsync();
                }
                if (customValue.DataType == AttributeDataType.String)
                {
                    customValueAsString = customValue.StringValue;
                }

                // The history row is built before the entity is removed. The deletion and the
                // history row are then saved in one SaveChangesAsync call, so they are stored
                // together.
                var historyItem = PrepareIssueHistory(issueId, attributeId, null, customValueAsString, null, "", AttributeChangeType.Delete, callingIdentityId, ruleId);
                _context.IssueAttributeValue.Remove(customValue);
                await _context.IssueHistory.AddAsync(historyItem);

                await _context.SaveChangesAsync();
            }
        }

        /// <summary>
        /// Builds a history row where the change type picks exactly one stamp pair. Create sets
        /// CreatedDate and CreatedById, Update sets ModifiedAt and ModifiedById, and Delete sets
        /// RemovedDate and RemovedById, with the others left null. Times use DateTime.Now.
        /// </summary>
        private IssueHistoryEF PrepareIssueHistory(Guid issueId, Guid? attributeId, Guid? oldId, string? oldText, Guid? newId, string? newText, AttributeChangeType changeType, Guid? callingUserId)
        {
            return new IssueHistoryEF()
            {
                Id = Guid.NewGuid(),
                DralaDexId = _context.DralaDexId,
                IssueId = issueId,
                AttributeDefinitionId = attributeId,
                OldValueText = oldText,
                OldValueId = oldId,
                NewValueText = newText,
                NewValueId = newId,
                CreatedDate = (changeType == AttributeChangeType.Create) ? DateTime.Now : null,
                RemovedDate = (changeType == AttributeChangeType.Delete) ? DateTime.Now : null,
                ModifiedAt = (changeType == AttributeChangeType.Update) ? DateTime.Now : null,
                CreatedById = (changeType == AttributeChangeType.Create) ? callingUserId : null,
                RemovedById = (changeType == AttributeChangeType.Delete) ? callingUserId : null,
                ModifiedById = (changeType == AttributeChangeType.Update) ? callingUserId : null,
            };
        }


        /// <summary>
        /// Adds rule data to the base row. Calls with nine arguments resolve here. The inner call
        /// passes eight arguments, so it binds to the base overload and does not recurse.
        /// </summary>
        private IssueHistoryEF PrepareIssueHistory(Guid issueId, Guid? attributeId, Guid? oldId, string? oldText, Guid? newId, string? newText, AttributeChangeType changeType, Guid? callingUserId, Guid? ruleId = null)
        {
            var history = PrepareIssueHistory(issueId, attributeId, oldId, oldText, newId, newText, changeType, callingUserId);

            string ruleName = "";
            if(ruleId != null)
            {
                // A synchronous lookup. A missing rule, or no ruleId at all, leaves the name as an
                // empty string while RuleDefinitionId still takes ruleId.
                ruleName = _context.RuleDefinition.Where(x => x.Id == ruleId).FirstOrDefault()?.Name ?? "";

            }

            history.RuleDefinitionId = ruleId;
            history.RuleDefinitionName = ruleName;

            return history;
        }

    }
}
