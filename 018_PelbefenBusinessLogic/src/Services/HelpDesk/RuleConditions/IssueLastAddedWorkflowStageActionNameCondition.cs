/*
 * Matches the name of the workflow stage action most recently added to an issue against a wildcard
 * mask from the rule's JSON right operand. Only the MASK operator, in any letter case, is
 * evaluated; every other operator yields false.
 */
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDdesk;
using System;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions
{
    public class IssueLastAddedWorkflowStageActionNameConditionParams : ConditionParams
    {
        public string ActionName { get; set; }

        public IssueLastAddedWorkflowStageActionNameConditionParams() : base() { }

        public IssueLastAddedWorkflowStageActionNameConditionParams(ConditionParams c) : base(c)
        {
            var _params = JsonConvert.DeserializeObject<IssueLastAddedWorkflowStageActionNameConditionParams>(c.RightOperandValue);
            this.ActionName = _params.ActionName;
        }
    }

    public class IssueLastAddedWorkflowStageActionNameCondition : IssueCondition, ISubjectCondition
    {
        private DAOContext context;
        public string ActionName { get; private set; }

        public IssueLastAddedWorkflowStageActionNameCondition(Issue issue, IssueLastAddedWorkflowStageActionNameConditionParams _params, DAOContext context) : base(issue, _params.Operator, _params.LeftOperandValue)
        {
            ActionName = _params.ActionName;
            this.context = context;
        }

        public bool CheckCondition()
        {
            return this.CheckConditionAsync().GetAwaiter().GetResult();

        }

        public async Task<bool> CheckConditionAsync()
        {

            var action_name = await this.context.IssueRepository.GetLastAddedWorkflowStageActionName(issue.Id);

            if (this._operator.ToUpper() == "MASK")
            {
                // An issue with no added action, or whose action has an empty name, never matches.
                if (string.IsNullOrEmpty(action_name))
                    return false;

                action_name = action_name.ToLower();

                // Both sides are lowercased, regex characters in the mask are escaped, and each *
                // becomes .*, anchored at both ends. Example: mask Send* gives ^send.*$, which
                // matches "send mail" but not "resend".
                string regexPattern = "^" + Regex.Escape(ActionName.ToLower()).Replace(@"\*", ".*") + "$";

                return Regex.IsMatch(action_name, regexPattern);
            }

            return false;
        }
    }
}
