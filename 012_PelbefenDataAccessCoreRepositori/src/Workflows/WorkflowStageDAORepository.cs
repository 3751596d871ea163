using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.Translations;
using Pelbefen.DataAccess.Entities.Models.Workflow;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.HelpDesk.Workflow;
using Pelbefen.Web.DTO.HelpDesk.Workflow.Queries;

namespace Pelbefen.DataAccess.Core.Repositories.Workflows
{
    /// <summary>
    /// Repository class for managing Workflow Stage entities. Inherits from <see cref="CRUDDAORepository{TSource, TEF}"/>.
    /// </summary>
    public class WorkflowStageDAORepository(EntityContext context, IMapper mapper)
        : CRUDDAORepository<Pelbefen.Domain.Entities.HelpDesk.Workflows.WorkflowStage, WorkflowStageEF>(context, mapper)
    {
        /// <summary>
        /// Provides access to the underlying Entity Framework repository for Workflow Stage entities.
        /// </summary>
        /// <returns>A <see cref="DbSet{WorkflowStageEF}"/> instance for Workflow Stage entities.</returns>
        protected override DbSet<WorkflowStageEF> GetEntityRepository() => _context.WorkflowStage;

        /// <summary>
        /// Retrieves all Workflow Stages from the data store, optionally filtered by the specified workflow ID.
        /// </summary>
        /// <remarks>
        /// This method queries the data store and projects the results into a collection of <see
        /// cref="WorkflowStageDto"/> objects. If a workflow ID is provided, only stages associated with that workflow
        /// are included.
        /// </remarks>
        /// <param name="dataQuery">
        /// A <see cref="GetWorkflowStageListQuery"/> object containing the criteria for filtering.
        /// The workflow ID within the query determines which stages are retrieved.
        /// </param>
        /// <returns>
        /// A <see cref="DataAccessResult{T}"/> containing a collection of <see cref="WorkflowStageDto"/> objects that
        /// match the specified criteria.
        /// </returns>
        public async Task<DataAccessResult<WorkflowStageDto>> GetAllAsync(GetWorkflowStageListQuery dataQuery)
        {
            // Only nodes that carry a stage are read, so the later StageId.Value never meets a
            // null in the projection.
            var query = _context.WorkflowNode.Where(x => x.StageId.HasValue);
            if (dataQuery.WorkflowId.HasValue)
                query = query.Where(x => x.WorkflowId == dataQuery.WorkflowId);

            // Name is taken from the entry whose language code matches the context's user
            // language; with no such entry the query yields a null name rather than falling back
            // to another language.
            var dtos = await query.Select(x => new WorkflowStageDto()
            {
                Id = x.StageId.Value,
                Name = x.Name.Entries.FirstOrDefault(e => e.LanguageCode == _context.UserLanguage).Text,
                OrderIndex = x.Stage.OrderIndex
            }).ToListAsync();
            // Stages come back in database order, not sorted by OrderIndex, so callers that need
            // the sequence must order them.
            return new DataAccessResult<WorkflowStageDto>(dtos);
        }

        /// <summary>
        /// Retrieves the unique identifier of the first workflow stage associated with the specified workflow.
        /// </summary>
        /// <remarks>This method considers only workflow stages that are linked to nodes within the
        /// specified workflow. If multiple stages exist, the one with the lowest order index is returned.</remarks>
        /// <param name="workflowId">The unique identifier of the workflow for which to retrieve the first stage.</param>
        /// <returns>A task that represents the asynchronous operation. The task result contains the unique identifier of the
        /// first workflow stage if one exists; otherwise, <see langword="null"/>.</returns>
        public async Task<Guid?> GetFirstWorkflowStageId(Guid workflowId)
        {
            // Nodes without a stage are excluded before ordering; with no staged node the result
            // is null, and ties on OrderIndex leave the choice to the database.
            return await _context.WorkflowNode
                .Where(x => x.WorkflowId == workflowId && x.StageId.HasValue)
                .OrderBy(x => x.Stage.OrderIndex)
                .Select(x => x.StageId)
                .FirstOrDefaultAsync();
        }
    }
}
