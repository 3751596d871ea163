/*
 * Checks whether the workflow stage action most recently processed for an issue is in, or not in,
 * a list of action ids from the rule's JSON right operand. It offers only the single-issue check.
 * An issue with no processed action fails either way.
 */
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDdesk;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions
{

    public class IssueLastCalledWorkflowStageActionConditionParams : ConditionParams
    {
        public List<Guid> WorkFlowStageActionIds { get; set; }

        public IssueLastCalledWorkflowStageActionConditionParams() : base() { }

        public IssueLastCalledWorkflowStageActionConditionParams(ConditionParams c) : base(c)
        {
            var _params = JsonConvert.DeserializeObject<IssueLastCalledWorkflowStageActionConditionParams>(c.RightOperandValue);
            this.WorkFlowStageActionIds = _params.WorkFlowStageActionIds;
        }
    }

    public class IssueLastCalledWorkflowStageActionCondition : IssueCondition, ISubjectCondition
    {
        private readonly DAOContext context;


        /// <summary>
        /// Ids that the last processed action is looked for in, as given by the params.
        /// </summary>
        private readonly List<Guid> workFlowStageActionIds;


        public IssueLastCalledWorkflowStageActionCondition(Issue issue, IssueLastCalledWorkflowStageActionConditionParams _params, DAOContext context) : base(issue, _params.Operator, _params.LeftOperandValue)
        {
            this.context = context;
            this.workFlowStageActionIds = _params.WorkFlowStageActionIds;
        }

        public bool CheckCondition()
        {
            return CheckConditionAsync().GetAwaiter().GetResult();
        }
        public async Task<bool> CheckConditionAsync()
        {
            var lastCalledActionId = await this.context.IssueRepository.GetLastProcessedWorkflowStageActionId(issue.Id);
            if (lastCalledActionId == null)
                return false;


            // The operator is compared case-sensitively, so only IN and NOT IN in upper case are
            // recognised; any other value yields false.
            if (_operator == "IN")
            {
                // With an empty id list, IN is always false and NOT IN always true for an issue
                // that has a processed action.
                return this.workFlowStageActionIds.Any(x => x == lastCalledActionId);
            }
            else if (_operator == "NOT IN")
            {
                return !this.workFlowStageActionIds.Any(x => x == lastCalledActionId);
            }

            return false;
        }
    }

}
