using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.Workflow;
using Pelbefen.Domain.Entities.HelpDesk.Workflows;
using Pelbefen.Web.DTO.HelpDesk.Workflow;
using Pelbefen.Web.DTO.HelpDesk.Workflow.Queries;

namespace Pelbefen.DataAccess.Core.Repositories.Workflows
{
    /// <summary>
    /// Actions of workflow stages. An action has no name of its own: it is named by the workflow
    /// node that carries it, and its stage is the parent node that carries a stage.
    /// </summary>
    public class WorkflowStageActionDAORepository(EntityContext context, IMapper mapper)
        : CRUDDAORepository<WorkflowStageAction, WorkflowStageActionEF>(context, mapper)
    {
        protected override DbSet<WorkflowStageActionEF> GetEntityRepository()
        {
            return _context.WorkflowStageAction;
        }

        private sealed class StageActionRow
        {
            public Guid Id { get; set; }
            public string ActionName { get; set; }
            public string StageName { get; set; }
            public Guid? StageId { get; set; }
            public Guid? WorkflowId { get; set; }
            public string WorkflowName { get; set; }
            public int OrderIndex { get; set; }
            public bool IsAutomatic { get; set; }
            public bool OnlyForAgent { get; set; }
            public string Parameters { get; set; }
        }

        /// <summary>
        /// One row per connection from a stage node to an action node, named in the user's
        /// language.
        /// </summary>
        private IQueryable<StageActionRow> StageActionRows()
        {
            var language = _context.UserLanguage;
            return _context.WorkflowNodeConnection
                .Where(x => x.ChildNode.StageActionId != null)
                .Select(x => new StageActionRow
                {
                    Id = x.ChildNode.StageActionId.Value,
                    ActionName = x.ChildNode.Name.Entries.Where(e => e.LanguageCode == language).Select(e => e.Text).FirstOrDefault(),
                    StageName = x.ParentNode.StageId != null
                        ? x.ParentNode.Name.Entries.Where(e => e.LanguageCode == language).Select(e => e.Text).FirstOrDefault()
                        : null,
                    StageId = x.ParentNode.StageId,
                    WorkflowId = x.ChildNode.WorkflowId,
                    WorkflowName = x.ChildNode.Workflow.Name,
                    OrderIndex = x.ChildNode.StageAction.OrderIndex,
                    IsAutomatic = x.ChildNode.StageAction.IsAutomatic,
                    OnlyForAgent = x.ChildNode.StageAction.OnlyForAgent,
                    Parameters = x.ChildNode.StageAction.Parameters,
                });
        }

        /// <summary>
        /// Several connections can lead to one action; the one coming from a stage node is
        /// preferred, so that the stage name is known.
        /// </summary>
        private static List<WorkflowStageActionDto> ToDtos(IEnumerable<StageActionRow> rows)
        {
            return rows
                .GroupBy(x => x.Id)
                .Select(g => g.OrderByDescending(x => x.StageId.HasValue).First())
                .Select(x => new WorkflowStageActionDto
                {
                    Id = x.Id,
                    Name = x.ActionName,
                    NameWithStage = string.IsNullOrEmpty(x.StageName) ? x.ActionName : $"{x.StageName} - {x.ActionName}",
                    FullName = string.Join(" - ", new[] { x.WorkflowName, x.StageName, x.ActionName }.Where(n => !string.IsNullOrEmpty(n))),
                    OrderIndex = x.OrderIndex,
                    IsAutomatic = x.IsAutomatic,
                    OnlyForAgent = x.OnlyForAgent,
                    Parameters = x.Parameters,
                    AvailableForClosedTicket = !string.IsNullOrEmpty(x.Parameters)
                        && (Newtonsoft.Json.JsonConvert.DeserializeObject<Pelbefen.Shared.Workflow.WorkflowStageActionParameters>(x.Parameters)?.AvailableForClosedTicket ?? false),
                })
                .OrderBy(x => x.OrderIndex)
                .ToList();
        }

        /// <summary>
        /// The action with its names, or null when no workflow node carries it.
        /// </summary>
        public async Task<WorkflowStageActionDto> GetByActionId(Guid actionId)
        {
            var rows = await StageActionRows().Where(x => x.Id == actionId).ToListAsync();
            return ToDtos(rows).FirstOrDefault();
        }

        /// <summary>
        /// Actions of a workflow and stage (when given); NotAutomatic leaves out automatic ones and
        /// actions reserved for agents are left out for other users.
        /// </summary>
        public async Task<DataAccessResult<WorkflowStageActionDto>> GetAllAsync(GetWorkflowStageActionListQuery dataQuery, bool userIsAgent)
        {
            var query = StageActionRows();

            if (dataQuery.WorkflowId.HasValue)
                query = query.Where(x => x.WorkflowId == dataQuery.WorkflowId);
            if (dataQuery.WorkflowStageId.HasValue)
                query = query.Where(x => x.StageId == dataQuery.WorkflowStageId);
            if (dataQuery.NotAutomatic)
                query = query.Where(x => !x.IsAutomatic);
            if (!userIsAgent)
                query = query.Where(x => !x.OnlyForAgent);

            return new DataAccessResult<WorkflowStageActionDto>(ToDtos(await query.ToListAsync()));
        }

        public async Task<DataAccessResult<WorkflowStageActionDto>> GetAllNotAutomaticAsync(GetNotAutomaticWorkflowStageActionListQuery dataQuery)
        {
            var rows = await StageActionRows().Where(x => !x.IsAutomatic).ToListAsync();
            return new DataAccessResult<WorkflowStageActionDto>(ToDtos(rows));
        }

        /// <summary>
        /// The serialized settings of the action, or null.
        /// </summary>
        public Task<string?> GetStageActionParameters(Guid workflowStageActionId)
        {
            return GetEntityRepository().Where(x => x.Id == workflowStageActionId).Select(x => x.Parameters).FirstOrDefaultAsync();
        }

        public async Task<DataAccessResult<WorkflowStageAction>> GetAsNoTrackingAsync(Guid id)
        {
            var entity = await GetEntityRepository().AsNoTracking().FirstOrDefaultAsync(x => x.Id == id);
            return new DataAccessResult<WorkflowStageAction>(entity == null ? default! : MapEntity(entity));
        }

        /// <summary>
        /// Sets OnlyForAgent on every action, directly in the database.
        /// </summary>
        public Task<int> SetWorkflowStageActionOnlyForAgent(bool onlyForAgent)
        {
            return GetEntityRepository().ExecuteUpdateAsync(s => s.SetProperty(x => x.OnlyForAgent, onlyForAgent));
        }
    }
}
