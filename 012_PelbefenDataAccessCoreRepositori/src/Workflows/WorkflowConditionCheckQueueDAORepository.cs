/*
 * Stores and reads queue entries that link an issue to a workflow condition and optionally a
 * workflow node, for later evaluation. The read methods build filtered `IQueryable`s and pass them
 * to the base `GetAllAsync` with a default `DataQuery`, returning only the mapped list. The queue
 * reads return only `InChecking` entries, oldest `CreatedDate` first. `SetLastCheck` and
 * `SetStatus` write outcomes straight to the database by entry id.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.Workflow;
using Pelbefen.Domain.Entities.HelpDesk.Workflows;
using Pelbefen.Utilities.DataQueries;


namespace Pelbefen.DataAccess.Core.Repositories.Workflows
{
    public class WorkflowConditionCheckQueueDAORepository(EntityContext context, IMapper mapper) : CRUDDAORepository<WorkflowConditionCheckQueue, WorkflowConditionCheckQueueEF>(context, mapper)
    {
        protected override DbSet<WorkflowConditionCheckQueueEF> GetEntityRepository() => _context.WorkflowConditionCheckQueue;

        /// <summary>
        /// Picks non-periodic entries that were never checked, or whose issue was updated at or
        /// after the last check, or where any issue reached through `IssueRelationParentIssue` was
        /// updated after it. For example, with a last check at 10:00 and an issue update at 10:05,
        /// the entry is returned. With an update at 09:55 and no later related update, it is
        /// skipped.
        /// </summary>
        public async Task<List<WorkflowConditionCheckQueue>> GetNonPeriodicToCheck()
        {
            var inChecking = (int)Pelbefen.Shared.Workflow.WorkflowConditionCheckStatus.InChecking;

            var query = _context.WorkflowConditionCheckQueue
                .Where(y => y.Status == inChecking
                    && !y.PeriodicCheckEnabled
                    &&
                    (
                         y.LastCheckDate == null
                        ||
                        y.LastCheckDate <= y.Issue.UpdatedDate
                        ||
                        y.Issue.IssueRelationParentIssue.Any(x => x.Issue.UpdatedDate > y.LastCheckDate)
                    ))
                .OrderBy(x => x.CreatedDate);

            var data = await GetAllAsync(query, new DataQuery());

            return data.Data;
        }

        /// <summary>
        /// Returns periodic entries, plus never-checked entries of either kind, so a never-checked
        /// non-periodic entry also appears in `GetNonPeriodicToCheck`.
        /// </summary>
        public async Task<List<WorkflowConditionCheckQueue>> GetPeriodicToCheck()
        {
            var inChecking = (int)Pelbefen.Shared.Workflow.WorkflowConditionCheckStatus.InChecking;

            var query = _context.WorkflowConditionCheckQueue
                .Where(y => y.Status == inChecking && (y.LastCheckDate == null || y.PeriodicCheckEnabled))
                .OrderBy(x => x.CreatedDate);

            var data = await GetAllAsync(query, new DataQuery());

            return data.Data;
        }

        /// <summary>
        /// Not limited to `InChecking`, so entries in any status for the node are returned.
        /// </summary>
        public async Task<List<WorkflowConditionCheckQueue>> GetAllForWorkflowNode(Guid workflowNodeId)
        {
            var query = _context.WorkflowConditionCheckQueue.Where(y => y.WorkflowNodeId == workflowNodeId);

            var data = await GetAllAsync(query, new DataQuery());

            return data.Data;
        }

        /// <summary>
        /// `ExecuteUpdateAsync` bypasses the change tracker, so entities already loaded in this
        /// context keep their old values. The timestamp is taken in UTC.
        /// </summary>
        public async Task SetLastCheck(Guid id, bool result)
        {
            await _context.WorkflowConditionCheckQueue
                 .Where(x => x.Id == id)
                 .ExecuteUpdateAsync(x => x
                    .SetProperty(x => x.LastCheckDate, DateTime.UtcNow)
                    .SetProperty(x => x.LastCheckResult, result)
                );
        }

        public async Task SetStatus(Guid id, int status)
        {
            await _context.WorkflowConditionCheckQueue
                 .Where(x => x.Id == id)
                 .ExecuteUpdateAsync(x => x.SetProperty(x => x.Status, status));
        }

        /// <summary>
        /// Under EF Core's default null comparison, a null `nodeId` matches only entries with no
        /// workflow node.
        /// </summary>
        public async Task<bool> ExistsInChecking(Guid issueId, Guid conditionId, Guid? nodeId)
        {
            var inChecking = (int)Pelbefen.Shared.Workflow.WorkflowConditionCheckStatus.InChecking;

            return await _context.WorkflowConditionCheckQueue.AnyAsync(x => x.Status == inChecking && x.IssueId == issueId && x.WorkflowNodeId == nodeId && x.WorkflowConditionId == conditionId);
        }
    }
}
