using LinqKit;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.Workflow;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using System.Data;

namespace Pelbefen.DataAccess.Core.Repositories
{
	public partial class IssueDAORepository : CRUDDAORepository<Issue, IssueEF>
	{
		/// <summary>
		/// Fills in the workflow and the workflow stage of the given grid issues, if these columns are requested
		/// </summary>
		/// <param name="withWorkflow"></param>
		/// <param name="visibleColumns"></param>
		/// <param name="entities"></param>
		/// <returns></returns>
		private async Task PopulateWorkflowColumns(bool withWorkflow, List<string> visibleColumns, List<IssueGridInlineDto> entities)
		{
			List<Guid> workflowIds = new();

			if (withWorkflow || visibleColumns.Contains(WORKFLOW) || visibleColumns.Contains(WORKFLOWSTAGE))
			{
				workflowIds.AddRange(entities.Where(x => x.WorkflowId.HasValue).Select(x => x.WorkflowId.Value));
			}

			// Returns without querying when no column is requested or no row has a workflow.
			if (!workflowIds.Any())
			{
				return;
			}

			var distinctWorkflowIds = workflowIds.Distinct();

			// One query loads every referenced workflow with its stage-bearing nodes; nodes
			// without a StageId are dropped so they never match a row. The stage name is the first
			// entry whose language code equals the user's language.
			var workflows = await _context.Workflow
				.Where(x => distinctWorkflowIds.Contains(x.Id))
				.Select(x => new
				{
					x.Id,
					x.Name,
					StageIds = x.WorkflowNodes
						.Where(n => n.StageId.HasValue)
						.Select(n => new
						{
							n.StageId,
							Name = n.Name.Entries.FirstOrDefault(e => (int)e.LanguageCode == (int)_context.UserLanguage).Text
						})
				})
				.ToListAsync();

			var mbcDict = workflows.ToDictionary(x => x.Id, x => new { x.Name, x.StageIds });

			entities.ForEach(entity =>
			{
				// Rows without a workflow, or whose workflow was not found, keep their existing
				// values.
				if (entity.WorkflowId is not Guid workflowId || !mbcDict.TryGetValue(workflowId, out var workflow))
				{
					return;
				}

				// withWorkflow forces the workflow name, but the stage is filled only when its
				// column is visible.
				if (withWorkflow || visibleColumns.Contains(WORKFLOW))
				{
					entity.Workflow = workflow.Name;
				}

				if (visibleColumns.Contains(WORKFLOWSTAGE))
				{
					// A stage matches only when its StageId equals the row's StageId; with no
					// match, or no name entry in the user's language, WorkflowStage is set to
					// null.
					entity.WorkflowStage = workflow.StageIds.FirstOrDefault(s => s.StageId == entity.StageId)?.Name;
				}
			});
		}
    }
}
