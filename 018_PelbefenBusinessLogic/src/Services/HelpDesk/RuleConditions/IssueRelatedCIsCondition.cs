/*
 * Decides whether the configuration items linked to an issue satisfy a rule clause.
 * CheckConditionAsync loads the CI ids tied to the issue, then applies IN or NOT IN with an "any"
 * or "all" quantifier, chosen from the left operand text. CheckCondition blocks on it. An issue
 * with no linked CIs yields false whatever the operator.
 */
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.HelpDdesk;
using System.Linq;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions
{
    public class IssueRelatedCIsCondition : IssueCondition, ISubjectCondition
    {
        private readonly DAOContext context;
        /// <summary>
        /// These are the right-operand ids, copied from the params at construction; every check
        /// tests membership against this list.
        /// </summary>
        public List<Guid> configurationItemIds { get; set; }

        public IssueRelatedCIsCondition(Issue issue, IssueRelatedCIsConditionParams _params, DAOContext context) : base(issue, _params.Operator, _params.LeftOperandValue)
        {
            this.context = context;
            configurationItemIds = _params.ConfigurationItemIds;
        }

        public bool CheckCondition()
        {
            return CheckConditionAsync().GetAwaiter().GetResult();
        }

        public async Task<bool> CheckConditionAsync()
        {
            List<Guid>? configurationItemIdsIssue = await context.ConfigurationItemRepository.GetConfigurationItemIdsAssociatedWithIssue(issue.Id, null);
            if (configurationItemIdsIssue == null || !configurationItemIdsIssue.Any())
            {
                return false;
            }
            // With Any, IN is true when at least one linked CI is listed. For example, issue CIs
            // {A,B} and list {B} give true for IN and false for NOT IN.
            if (this.leftOperandValue.Contains("IssueConfigurationItems.Any.Id"))
            {
                if (this._operator.ToUpper() == "IN") return configurationItemIdsIssue.Any(x => configurationItemIds.Contains(x));
                else if (this._operator.ToUpper() == "NOT IN") return !configurationItemIdsIssue.Any(x => configurationItemIds.Contains(x));
            }
            else if (this.leftOperandValue.Contains("IssueConfigurationItems.All.Id"))
            {
                // With All, IN is true only when every linked CI is listed, and NOT IN is its
                // negation: some linked CI lies outside the list. Issue {A,B} with list {B} gives
                // false for IN and true for NOT IN.
                if (this._operator.ToUpper() == "IN") return !configurationItemIdsIssue.Any(x => !configurationItemIds.Contains(x));
                else if (this._operator.ToUpper() == "NOT IN") return configurationItemIdsIssue.Any(x => !configurationItemIds.Contains(x));
            }
            // An unrecognised operator or left operand text ends here as false.
            return false;
        }
    }
}
