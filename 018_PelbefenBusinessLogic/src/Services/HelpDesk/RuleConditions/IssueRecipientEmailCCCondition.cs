/*
 * Tests whether an issue's stored CC recipient text contains any address from a
 * semicolon-separated list. "IN" means at least one address occurs and "NOT IN" means none do. The
 * address list is parsed from the right operand's JSON, and the CC text is loaded from the issue
 * repository on each check.
 */
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDdesk;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions
{
    public class IssueRecipientEmailCcConditionParams : ConditionParams
    {
        public string RecipientEmailsCc { get; set; }

        public IssueRecipientEmailCcConditionParams() { }

        public IssueRecipientEmailCcConditionParams(ConditionParams c) : base(c)
        {
            RecipientEmailsCc = JsonConvert.DeserializeObject<IssueRecipientEmailCcConditionParams>(c.RightOperandValue).RecipientEmailsCc;
        }
    }

    public class IssueRecipientEmailCcCondition : IssueCondition, ISubjectCondition
    {
        public string RecipientEmails { get; private set; }

        private DAOContext context;

        public IssueRecipientEmailCcCondition(Issue issue, IssueRecipientEmailCcConditionParams _params, DAOContext context) : base(issue, _params.Operator, _params.LeftOperandValue)
        {
            RecipientEmails = _params.RecipientEmailsCc;
            this.context = context;
        }

        public bool CheckCondition()
        {
            return CheckConditionAsync().GetAwaiter().GetResult();
        }

        public async Task<bool> CheckConditionAsync()
        {
            string issueRecipientMailsCc = await context.IssueRepository.GetIssueRecipientMailsCc(issue.Id);

            // With no CC text the result is false under either operator.
            if (string.IsNullOrEmpty(issueRecipientMailsCc))
            {
                return false;
            }

            List<string> recipientEmails = RecipientEmails.ToUpper().Split(';', StringSplitOptions.RemoveEmptyEntries).ToList();

            if (_operator.ToUpper() == "IN")
            {
                return recipientEmails.Any(x => issueRecipientMailsCc.ToUpper().Contains(x));
            }
            else if (_operator.ToUpper() == "NOT IN")
            {
                return !recipientEmails.Any(x => issueRecipientMailsCc.ToUpper().Contains(x));
            }

            return false;
        }
    }
}
