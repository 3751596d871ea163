/*
 * Reads and updates workflow conditions. List methods compose filters on `WorkflowCondition` and
 * delegate to the base `GetAllAsync` for execution and mapping. `EditRightOperandValue` changes
 * one column in place without loading the entity.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.Workflow;
using Pelbefen.Domain.Entities.HelpDesk.Workflows;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition.Queries;

namespace Pelbefen.DataAccess.Core.Repositories.Workflows
{
    public class WorkflowConditionDAORepository(EntityContext context, IMapper mapper) : CRUDDAORepository<WorkflowCondition, WorkflowConditionEF>(context, mapper)
    {

        protected override DbSet<WorkflowConditionEF> GetEntityRepository() => _context.WorkflowCondition;

        /// <summary>
        /// An unknown `conditionId` updates zero rows without error. The change bypasses the change
        /// tracker, so loaded copies are not refreshed.
        /// </summary>
        public async Task EditRightOperandValue(Guid conditionId, string v)
        {
            await _context.WorkflowCondition
                .Where(x => x.Id == conditionId)
                   .ExecuteUpdateAsync(x => x.SetProperty(x => x.RightOperandValue, v));
        }

        /// <summary>
        /// Only conditions belonging to workflows that are both not removed and active count, and
        /// only of the `StartingCondition` kind.
        /// </summary>
        public async Task<DataAccessResult<WorkflowCondition>> GetAllStartConditions()
        {
            var query = _context.WorkflowCondition.Where(x => !x.Workflow.Removed && x.Workflow.IsActive).Where(x => x.ConditionKind == (int)Pelbefen.Shared.ConditionKind.StartingCondition);
            return await base.GetAllAsync(query, new DataQuery());
        }

        /// <summary>
        /// Each filter is applied only when its field is set, so with both null every condition is
        /// returned. A fresh `DataQuery` is passed, so nothing else in `dataQuery` shapes the
        /// result.
        /// </summary>
        public async Task<DataAccessResult<WorkflowCondition>> GetAllAsync(GetWorkflowConditionListQuery dataQuery)
        {

            IQueryable<WorkflowConditionEF> query = _context.WorkflowCondition;

            if (dataQuery.WorkflowId is not null )
                query = query.Where(x=> x.WorkflowId == dataQuery.WorkflowId);

            if (dataQuery.ConditionKind is not null)
                query = query.Where(x => x.ConditionKind == dataQuery.ConditionKind );

            return await base.GetAllAsync(query, new DataQuery());
        }

        /// <summary>
        /// The rows are read without change tracking. A null `dataQuery` falls back to a default
        /// `DataQuery`.
        /// </summary>
        public async Task<List<WorkflowCondition>> GetAllForWorkflowAsNoTracking(Guid workflowId, DataQuery? dataQuery = null)
        {
            var query = _context.WorkflowCondition.AsNoTracking().Where(x => x.WorkflowId == workflowId);

            var data = await GetAllAsync(query, dataQuery ?? new DataQuery());

            return data.Data;
        }

        /// <summary>
        /// Matches on the integer `ConditionType` regardless of workflow state. A null `dataQuery`
        /// falls back to a default.
        /// </summary>
        public async Task<List<WorkflowCondition>> GetAllWithConditionType(int conditionType, DataQuery? dataQuery = null)
        {
            var query = _context.WorkflowCondition
                .Where(x => x.ConditionType == conditionType);

            var data = await GetAllAsync(query, dataQuery ?? new DataQuery());

            return data.Data;
        }
    }
}
