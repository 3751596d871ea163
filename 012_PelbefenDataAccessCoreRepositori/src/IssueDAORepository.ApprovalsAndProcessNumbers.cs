/*
 * Reads and updates help-desk issues through the EF Core context. It loads pending approvals for a
 * user, overwrites single issue columns in the database, works out the next sequential number for
 * an issue, and flattens protocol and history attribute records into display rows. Issue results
 * are mapped to domain objects through the mapper, while approvals and DTOs are returned directly.
 * Each number method loads the matching issues into memory and returns one more than the highest
 * stored counter, or 1 when nothing matches. The protocol and history methods first project
 * entries with their attributes in SQL, then group by attribute name in memory, joining each
 * group's sorted values with CRLF.
 */
using LinqKit;

using Microsoft.EntityFrameworkCore;

using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.CMDB.Protocol;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class IssueDAORepository : CRUDDAORepository<Issue, IssueEF>
    {
        /// <summary>
        /// Matches issues in a published workflow stage that still have an approval relation with
        /// no decision yet (Approved is null), where that approval lists the user with veto right
        /// or as a substitute. The Include chain loads every navigation the mapper reads, and
        /// ToArrayAsync runs it as one query.
        /// </summary>
        public async Task<IEnumerable<Issue>> GetUnapprovedApprovalsForUserAsync(Guid userId, CancellationToken cancellationToken = default)
        {
            var query = await this.helpDeskContext.Issues
                .Where(x => x.ApprovalRelation
                    .Any(y => y.Approved == null && y.Approval.UserApprovals.Any(z => (z.UserId == userId) && (z.HasVetoRight || z.IsSubstituting))) && x.WorkflowStage.IsPublished)
                .Include(x => x.IssueType)
                .Include(x => x.WorkflowStage)
                .Include(x => x.ChangeCategory)
                .Include(x => x.ResponsibleUser)
                .Include(x => x.UserOfInterest)
                .Include(x => x.AssigneeUser)
                .Include(x => x.ContractGroup)
                .Include(x => x.Creator)
                .Include(x => x.AssigneeGroup).ThenInclude(x => x.Company)
                .Include(x => x.FollowUpIssue)
                .Include(x => x.ParentIssue)
                .Include(x => x.ImpactLevel)
                .Include(x => x.Priority).ThenInclude(x => x.Impact)
                .Include(x => x.Type).ThenInclude(x => x.Workflow)
                .Include(x => x.Urgency)
                .Include(x => x.Workflow)
                .Include(x => x.ImpactAnalysis)
                .Include(x => x.ImpactAnalysis).ThenInclude((IssueImpactAnalysisEF x) => x.ChangedResource).ThenInclude(x => x.Resource).ThenInclude(x => x.ResourceState)
                .Include(x => x.ImpactAnalysis).ThenInclude(x => x.ChangedResource).ThenInclude(x => x.Resource).ThenInclude(x => x.Company)
                .Include(x => x.ImpactAnalysis).ThenInclude(x => x.ChangedResource).ThenInclude(x => x.Resource).ThenInclude(x => x.ResourceType)
                .Include(x => x.ImpactAnalysis).ThenInclude(x => x.ChangedResource).ThenInclude(x => x.Resource).ThenInclude(x => x.ResourceType)
                .Include(x => x.ImpactAnalysis).ThenInclude(x => x.ImpactClass)
                .Include(x => x.ImpactAnalysis).ThenInclude(x => x.ChangeImpact)
                .ToArrayAsync(cancellationToken).ConfigureAwait(false);
            // Converts the loaded EF entities into domain Issue objects.
            return this.mapper.Map<IEnumerable<Issue>>(query);
        }
        /// <summary>
        /// Matches the user by numeric Id through the User navigation, with no veto or substitute
        /// condition. It returns the approvals themselves rather than their issues, and Distinct
        /// collapses an approval reached through several relations into one row.
        /// </summary>
        public async Task<IEnumerable<IssueApprovalEF>> GetUnapprovedApprovalsForUserAsync(int userId, CancellationToken cancellationToken)
        {
            var query = this.helpDeskContext.IssueApprovalRelations
                .Where(x => (x.Approved.HasValue == false) && x.Approval.UserApprovals.Any(y => y.User.Id == userId) && x.Issue.WorkflowStage.IsPublished)
                .Include(x => x.Approval).ThenInclude(x=>x.UserApprovals).ThenInclude(x=>x.User)
                .Where(x => (x.Approved.HasValue == false) && x.Approval.UserApprovals.Any(y => y.User.Id == userId) && x.Issue.WorkflowStage.IsPublished)
                .Select(x => x.Approval)
                .Distinct();

            // The query is not run here. It executes when the caller enumerates it, so the context
            // must still be usable at that point.
            return query;
        }
        /// <summary>
        /// Returns every approval of one issue that lists the user, whatever its Approved state, so
        /// approvals that are already decided are included as well.
        /// </summary>
        public async Task<IEnumerable<IssueApprovalEF>> GetApprovalsByIssueIdAndUserIdAsync(Guid issueId, Guid userId, CancellationToken cancellationToken = default)
        {
            var relations = await helpDeskContext.IssueApprovalRelations
                .Where(x => x.IssueId == issueId && x.Approval.UserApprovals.Any(y => y.UserId == userId))
                .Include(x=>x.IssueApproval)
                .Include(x => x.Approval).ThenInclude(x=>x.UserApprovals).ThenInclude(x=>x.User)
                .Include(x => x.Issue)
                .ToArrayAsync(cancellationToken);

            // Runs in memory over the loaded relations and picks the IssueApproval navigation of
            // each one.
            return relations
                .Select(x=>x.IssueApproval)
                .Distinct();
        }


        /// <summary>
        /// Sends a single UPDATE straight to the database for this issue and sets both
        /// WorkflowStageId and WorkflowId to null. It bypasses the change tracker, so an Issue
        /// instance already tracked by the context keeps its old values.
        /// </summary>
        public async Task UpdateIssueWorkflowStageAndWorkflowToNullAsync(Guid issueId, Guid? workflowStageId, Guid? workflowId,  Guid userId)
        {
            await helpDeskContext.Issues
                .Where(p => p.Id == issueId)
                .ExecuteUpdateAsync(x=>
                {
                    // The cast gives SetProperty a Guid? type argument, so the null is typed for
                    // the column.
                    x.SetProperty(p=>p.WorkflowStageId, (Guid?)null);
                    x.SetProperty(p=>p.WorkflowId, (Guid?)null);
                });
        }
        /// <summary>
        /// Uses the same direct UPDATE to set the assignee group, and a null groupId clears it. If
        /// no issue has this id, zero rows are updated and no error is raised.
        /// </summary>
        public async Task UpdateAssigneeGroupAsync(Guid issueId, Guid? groupId, Guid userId)
        {
            await helpDeskContext.Issues
                .Where(p => p.Id == issueId)
                .ExecuteUpdateAsync(x=>
                {
                    x.SetProperty(p=>p.AssigneeGroupId, groupId);
                });
        }
        /// <summary>
        /// Gives the next AutoNumber within one year, counting every issue of that year. For
        /// example, stored numbers 3 and 7 give 8, and a year with no issues gives 1.
        /// </summary>
        public async Task<int> GetYearlyProcessNumberAsync(int issueTypeCategory, int ProcessYear)
        {
            // Loads whole issue rows into memory, and the maximum is taken in memory afterwards.
            var issues = await this.helpDeskContext.Issues.Where(p => p.Year == ProcessYear).ToListAsync();
            return issues.Count == 0 ? 1 : issues.Max(r => r.AutoNumber + 1);
        }
        /// <summary>
        /// Works like the yearly number but counts only issues whose type belongs to the given
        /// category.
        /// </summary>
        public async Task<int> GetYearlyProcessNumberByIssueTypeCategoryAsync(int issueTypeCategory, int processYear)
        {
            // Kept as an IQueryable, so the Any below becomes a SQL subquery instead of a separate
            // round trip.
            var filterIssueType = this.helpDeskContext.IssueTypes.Where(p => p.IssueCategory.Id == issueTypeCategory);

            var issues = await this.helpDeskContext.Issues
                .Where(p => p.Year == processYear && filterIssueType.Any(x => x.Id == p.TypeId))
                .ToListAsync();

            return issues.Count == 0 ? 1 : issues.Max(r => r.AutoNumber + 1);
        }
        /// <summary>
        /// Gives the next AutoNumber for one issue type across all years. A type with no issues
        /// gives 1.
        /// </summary>
        public async Task<int> GetProcessNumberByTypeAsync(Guid issueTypeId)
        {
            var issues = await this.helpDeskContext.Issues.Where(p => p.TypeId == issueTypeId).ToListAsync();
            return issues.Count == 0 ? 1 : issues.Max(r => r.AutoNumber + 1);
        }
        /// <summary>
        /// Gives the next AutoNumber for every type in one category across all years.
        /// </summary>
        public async Task<int> GetProcessNumberByIssueTypeCategoryAsync(int issueCategoryId)
        {
            var types = this.helpDeskContext.IssueTypes.Where(y => y.IssueCategory.Id == issueCategoryId);

            var issues = await this.helpDeskContext.Issues
                .Where(p => types.Any(x => x.Id == p.TypeId))
                .ToListAsync();

            return issues.Count == 0 ? 1 : issues.Max(r => r.AutoNumber + 1);
        }
        /// <summary>
        /// Uses the same category filter but reads ChangeAutoNumber, a counter stored separately
        /// from AutoNumber.
        /// </summary>
        public async Task<int> GetProcessChangeNumberByIssueTypeCategoryAsync(int issueCategoryId)
        {
            var types = this.helpDeskContext.IssueTypes.Where(y => y.IssueCategory.Id == issueCategoryId);

            var issues = await this.helpDeskContext.Issues
                .Where(p => types.Any(x => x.Id == p.TypeId))
                .ToListAsync();

            return issues.Count == 0 ? 1 : issues.Max(r => r.ChangeAutoNumber + 1);
        }
        /// <summary>
        /// Gives the next ChangeAutoNumber for one issue type across all years.
        /// </summary>
        public async Task<int> GetProcessChangeNumberByTypeAsync(Guid issueTypeId)
        {
            var issues = await this.helpDeskContext.Issues.Where(p => p.TypeId == issueTypeId).ToListAsync();
            return issues.Count == 0 ? 1 : issues.Max(r => r.ChangeAutoNumber + 1);
        }
        /// <summary>
        /// Gives the next ChangeAutoNumber for one category within one year.
        /// </summary>
        public async Task<int> GetProcessChangeNumberByIssueTypeCategoryAndYearAsync(int issueTypeCategory, int processYear)
        {
            var filterIssueType = this.helpDeskContext.IssueTypes.Where(p => p.IssueCategory.Id == issueTypeCategory);

            var issues = await this.helpDeskContext.Issues
                .Where(p => p.Year == processYear && filterIssueType.Any(x => x.Id == p.TypeId))
                .ToListAsync();

            return issues.Count == 0 ? 1 : issues.Max(r => r.ChangeAutoNumber + 1);
        }
        /// <summary>
        /// Gives the next ChangeAutoNumber across all issues of one year.
        /// </summary>
        public async Task<int> GetProcessChangeNumberByYearAsync(int processYear)
        {
            var issues = await this.helpDeskContext.Issues.Where(p => p.Year == processYear).ToListAsync();
            return issues.Count == 0 ? 1 : issues.Max(r => r.ChangeAutoNumber + 1);
        }
        /// <summary>
        /// Merges the attributes of all protocol entries for an issue by attribute name. For
        /// example, "Status" recorded as "Open" in one entry and "Closed" in another becomes one
        /// row with Value "Closed\r\nOpen". Name and Label come from the first item in the group.
        /// </summary>
        public async Task<IEnumerable<AttributeProtocolDto>> GetProtocolByIssueIdAsync(Guid issueId)
        {
            var query = helpDeskContext.IssueProtocols
                .Where(x => x.IssueId == issueId)
                .Select(x => new
                {
                    ProtocolId = x.Id,
                    CreatedBy = x.CreatedBy,
                    DateCreated = x.DateCreated,
                    HasReaction = x.HasReaction,
                    User = x.User,
                    Attributes = x.Attributes.Select(y => new
                    {
                        AttributeName = y.AttributeName,
                        Label = y.Label,
                        Value = y.Value,
                    })
                });
            // The grouping below runs in memory. SelectMany drops the per-entry fields (creator,
            // date, user), so they never reach the DTO.
            var historyList = await query.ToListAsync();

            return historyList
                .SelectMany(x => x.Attributes)
                .GroupBy(x => new { x.AttributeName })
                .Select(x => new AttributeProtocolDto
                {
                    Name = x.Select(y => y.AttributeName).FirstOrDefault(),
                    Label = x.Select(y => y.Label).FirstOrDefault(),
                    Value = String.Join("\r\n", x.OrderBy(a => a.Value).Select(y => y.Value)),
                });
        }
        /// <summary>
        /// Groups first by history entry and then by attribute name within each entry. The same
        /// attribute changed in two different entries therefore gives two rows, while repeats
        /// inside one entry are joined. Value and ValueBefore are each sorted on their own before
        /// joining, and the final SelectMany flattens all entries into one list.
        /// </summary>
        public async Task<IEnumerable<HistoryAttribute>> GetHistoryByIssueIdAsync(Guid issueId)
        {
            var query = helpDeskContext.IssueHistory
                .Where(x => x.IssueId == issueId)
                .Select(x => new
                {
                    HistoryId = x.Id,
                    CreatedBy = x.CreatedBy,
                    DateCreated = x.DateCreated,
                    HasField = x.HasField,
                    User = x.User,
                    Attributes = x.Attributes.Select(y => new
                    {
                        AttributeName = y.AttributeName,
                        Label = y.Label,
                        Value = y.Value,
                        ValueBefore = y.ValueBefore
                    })
                });
            // Materializes the projection, and everything after this point runs on in-memory
            // objects.
            var historyList = await query.ToListAsync();

            return historyList
                .SelectMany(x => x.Attributes.Select(y => new
                {
                    HistoryId = x.HistoryId,
                    CreatedBy = x.CreatedBy,
                    DateCreated = x.DateCreated,
                    HasField = x.HasField,
                    User = x.User,
                    AttributeName = y.AttributeName,
                    Label = y.Label,
                    Value = y.Value,
                    ValueBefore = y.ValueBefore
                }))
                .GroupBy(x => new
                {
                    HistoryId = x.HistoryId,
                    CreatedBy = x.CreatedBy,
                    DateCreated = x.DateCreated,
                    HasField = x.HasField,
                    User = x.User
                })
                .Select(p => new
                {
                    HistoryId = p.Key.HistoryId,
                    CreatedBy = p.Key.CreatedBy,
                    DateCreated = p.Key.DateCreated,
                    HasField = p.Key.HasField,
                    User = p.Key.User,
                    Attributes = p.GroupBy(x => new { x.AttributeName })
                    .Select(x => new HistoryAttribute
                    {
                        Name = x.Select(y => y.AttributeName).FirstOrDefault(),
                        Label = x.Select(y => y.Label).FirstOrDefault(),
                        Value = String.Join("\r\n", x.OrderBy(a => a.Value).Select(y => y.Value)),
                        ValueBefore = String.Join("\r\n", x.OrderBy(a => a.ValueBefore).Select(y => y.ValueBefore))
                    })
                })
                .SelectMany(p => p.Attributes);
        }
        /// <summary>
        /// Groups only by attribute name across all requested history entries, so one attribute
        /// changed in several entries becomes a single display row with all its values joined. An
        /// empty id list returns an empty result.
        /// </summary>
        public async Task<IEnumerable<AttributeDisplayValueDto>> GetHistoryDisplayValuesByHistoryIdsAsync(IEnumerable<Guid> historyIds)
        {
            // The Contains call is translated into an IN list built from historyIds when the query
            // runs.
            var query = helpDeskContext.IssueHistory
                .Where(x => historyIds.Contains(x.Id))
                .Select(x => new
                {
                    HistoryId = x.Id,
                    CreatedBy = x.CreatedBy,
                    DateCreated = x.DateCreated,
                    HasField = x.HasField,
                    User = x.User,
                    Attributes = x.Attributes.Select(y => new
                    {
                        AttributeName = y.AttributeName,
                        Label = y.Label,
                        Value = y.Value,
                        ValueBefore = y.ValueBefore
                    })
                });
            var historyList = await query.ToListAsync();

            return historyList
                .SelectMany(x => x.Attributes.Select(y => new AttributeValues_
                {
                    HistoryId = x.HistoryId,
                    CreatedBy = x.CreatedBy,
                    DateCreated = x.DateCreated,
                    HasField = x.HasField,
                    User = x.User,
                    AttributeName = y.AttributeName,
                    Label = y.Label,
                    Value = y.Value
                }))
                .GroupBy(x => new { x.AttributeName })
                .Select(x => new AttributeDisplayValueDto
                {
                    Label = x.Select(y => y.Label).FirstOrDefault(),
                    Value = String.Join("\r\n", x.OrderBy(a => a.Value).Select(y => y.Value)),
                });

        }
        /// <summary>
        /// Mirrors the history display method for protocol entries and merges the attributes of all
        /// given protocols by name.
        /// </summary>
        public async Task<IEnumerable<AttributeDisplayValueDto>> GetProtocolDisplayValuesByProtocolIdsAsync(IEnumerable<Guid> protocolIds)
        {
            var query = helpDeskContext.IssueProtocols
                .Where(x => protocolIds.Contains(x.Id))
                .Select(x => new
                {
                    ProtocolId = x.Id,
                    CreatedBy = x.CreatedBy,
                    DateCreated = x.DateCreated,
                    HasReaction = x.HasReaction,
                    User = x.User,
                    Attributes = x.Attributes.Select(y => new
                    {
                        AttributeName = y.AttributeName,
                        Label = y.Label,
                        Value = y.Value,
                    })
                });

            var historyList = await query.ToListAsync();
            // The protocol id is written into the HistoryId member of AttributeValues_, so both
            // display methods produce the same row shape before grouping.
            return historyList
               .SelectMany(x => x.Attributes.Select(y => new AttributeValues_
               {
                   HistoryId = x.ProtocolId,
                   CreatedBy = x.CreatedBy,
                   DateCreated = x.DateCreated,
                   User = x.User,
                   AttributeName = y.AttributeName,
                   Label = y.Label,
                   Value = y.Value
               }))
               .GroupBy(x => new { x.AttributeName })
               .Select(x => new AttributeDisplayValueDto
               {
                   Label = x.Select(y => y.Label).FirstOrDefault(),
                   Value = String.Join("\r\n", x.OrderBy(a => a.Value).Select(y => y.Value)),
               });
        }
        
    }
}
