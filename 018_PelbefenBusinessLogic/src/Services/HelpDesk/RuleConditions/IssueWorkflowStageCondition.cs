/*
 * Tests whether an issue's workflow stage falls within, or outside, the stages reached from a set
 * of configured workflow node ids. The params class reads the node ids from the JSON in
 * RightOperandValue. Every check first expands them into stage ids through
 * WorkflowNodeRepository.GetAllStageIdsByNodeIdAsync. CheckConditionAsync compares one issue's
 * stage against that expansion. The query methods fetch the expansion synchronously through
 * GetStageIds and embed it in IssueEF filters.
 */
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.HelpDdesk;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions
{
	public class IssueWorkflowStageConditionParams : ConditionParams
	{
		public List<Guid> IssueWorkflowStageIds { get; set; }
		
		public IssueWorkflowStageConditionParams() { }
		public IssueWorkflowStageConditionParams(ConditionParams c) : base(c)
		{
			this.IssueWorkflowStageIds = JsonConvert.DeserializeObject<IssueWorkflowStageConditionParams>(c.RightOperandValue).IssueWorkflowStageIds;
		}
	}
}
namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions
{
	public class IssueWorkflowStageCondition : IssueCondition, ISubjectCondition
	{
		private readonly DAOContext context;
		/// <summary>
		/// Holds workflow node ids, not stage ids; they are expanded into stage ids on each check.
		/// </summary>
		public List<Guid> issueWorkflowStageIds { get; private set; }

		public IssueWorkflowStageCondition(Issue issue, IssueWorkflowStageConditionParams _params, DAOContext context) : base(issue, _params.Operator, _params.LeftOperandValue)
		{
			this.context = context;
			issueWorkflowStageIds = _params.IssueWorkflowStageIds;
		}

		public bool CheckCondition()
		{
			return CheckConditionAsync().GetAwaiter().GetResult();
		}

		public async Task<bool> CheckConditionAsync()
		{
			Guid? issueWorkflowStageId = null;
			// Unsaved issues (Id equal to Guid.Empty) use the stage on the object; stored issues
			// read it from the repository.
			if (issue.Id == Guid.Empty)
			{
				issueWorkflowStageId = issue.WorkflowStageId;
			}
			else
			{
				issueWorkflowStageId = await context.IssueRepository.GetIssueWorkflowStageId(issue.Id);
			}

			if (issueWorkflowStageId == null)
			{
				return false;
			}
			
			// The expansion runs after the null check, so an issue without a stage returns false
			// without a node lookup.
			var stageIds = await context.WorkflowNodeRepository.GetAllStageIdsByNodeIdAsync(issueWorkflowStageIds);
				
			if (_operator.ToUpper() == "IN")
			{				
				return stageIds.Contains(issueWorkflowStageId.Value);
			}
			else
			{
				return _operator.ToUpper() == "NOT IN" ? !stageIds.Contains(issueWorkflowStageId.Value) : false;
			}
		}

        /// <summary>
        /// Blocks on the async lookup and turns the result into a List, so the query methods can
        /// capture a plain in-memory list in their expressions. Each call queries the repository
        /// again.
        /// </summary>
        private List<Guid> GetStageIds()
        {
            return context.WorkflowNodeRepository.GetAllStageIdsByNodeIdAsync(issueWorkflowStageIds).GetAwaiter().GetResult().ToList();
        }

        public override IQueryable<IssueEF> GetDataQueryOnTrue(IQueryable<IssueEF> q)
        {			
            // The stage list is resolved here, when the query is built, not when it is executed.
            var stageIds = GetStageIds();
            if (_operator.ToUpper() == "IN")
            {
                // The queries compare the ticket stage with the stage ids expanded from the
                // configured node ids, as in the in-memory check.
                q = q.Where(x => x.WorkflowStageId.HasValue && stageIds.Contains(x.WorkflowStageId.Value));
            }
            else if (_operator.ToUpper() == "NOT IN")
            {
                q = q.Where(x => x.WorkflowStageId.HasValue && !stageIds.Contains(x.WorkflowStageId.Value));
            }

            return q;
        }

        public override IQueryable<IssueEF> GetDataQueryOnFalse(IQueryable<IssueEF> q)
        {
            var stageIds = GetStageIds();
            if (_operator.ToUpper() == "IN")
            {
                // As in the true query, rows without a stage are excluded, so issues with no stage
                // appear in neither result.
                q = q.Where(x => x.WorkflowStageId.HasValue && !stageIds.Contains(x.WorkflowStageId.Value));
            }
            else if (_operator.ToUpper() == "NOT IN")
            {
                q = q.Where(x => x.WorkflowStageId.HasValue && stageIds.Contains(x.WorkflowStageId.Value));
            }

            return q;
        }
    }
}
