/*
 * Rule condition that holds when an issue still has workflow stage actions that were neither
 * processed nor canceled. It is checked for one issue through the stage action repository or
 * applied as a filter on an issue query.
 */
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDdesk;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.XPath;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;


namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions
{
    public class IssueHasStageActionsTobeProcessedCondition : IssueCondition, ISubjectCondition
    {
        private DAOContext context;

        public IssueHasStageActionsTobeProcessedCondition(Issue issue, ConditionParams _params, DAOContext context) : base(issue, _params.Operator, _params.LeftOperandValue)
        {
            this.context = context;
        }

        public bool CheckCondition()
        {
            return this.CheckConditionAsync().GetAwaiter().GetResult();
        }
        public async Task<bool> CheckConditionAsync()
        {
            // The operator and left operand passed to the base are not consulted here; the result
            // is only whether such an action exists.
            return await this.context.IssueWorkflowStageActionRepository.ExistsNotCompleted(this.issue.Id);
        }

        public override IQueryable<IssueEF> GetDataQueryOnTrue(IQueryable<IssueEF> q)
        {
            // Pending means both ProcessingDate and CanceledDate are null. GetDataQueryOnFalse
            // keeps the issues with no such action, so the two filters are complementary.
            q = q.Where(x => x.IssueWorkflowStageAction.Any(a => a.ProcessingDate == null && a.CanceledDate == null));

            return q;
        }

        public override IQueryable<IssueEF> GetDataQueryOnFalse(IQueryable<IssueEF> q)
        {
            q = q.Where(x => x.IssueWorkflowStageAction.Any(a => a.ProcessingDate == null && a.CanceledDate == null) == false);

            return q;
        }
    }
}
