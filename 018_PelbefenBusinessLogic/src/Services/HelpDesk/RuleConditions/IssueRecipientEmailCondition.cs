/*
 * Compares an issue's stored recipient email against a semicolon-separated list of configured
 * addresses, parsed from the right operand's JSON. The async check loads the recipient from the
 * issue repository. It treats "IN" as at least one configured address occurring in that recipient
 * and "NOT IN" as none occurring.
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
    public class IssueRecipientEmailConditionParams : ConditionParams
    {
        public string RecipientEmails { get; set; }

        public IssueRecipientEmailConditionParams() { }

        public IssueRecipientEmailConditionParams(ConditionParams c) : base(c)
        {
            RecipientEmails = JsonConvert.DeserializeObject<IssueRecipientEmailConditionParams>(c.RightOperandValue).RecipientEmails;
        }
    }

    public class IssueRecipientEmailCondition : IssueCondition, ISubjectCondition
    {
        public string RecipientEmails { get; private set; }

        private DAOContext context;

        public IssueRecipientEmailCondition(Issue issue, IssueRecipientEmailConditionParams _params, DAOContext context) : base(issue, _params.Operator, _params.LeftOperandValue)
        {
            RecipientEmails = _params.RecipientEmails;
            this.context = context;
        }

        public bool CheckCondition()
        {
            return false;
        }

        public async Task<bool> CheckConditionAsync()
        {
            string issueRecipientEmail = await context.IssueRepository.GetIssueRecipientEmail(issue.Id);

            // A missing or empty recipient gives false for both operators.
            if (string.IsNullOrEmpty(issueRecipientEmail))
            {
                return false;
            }

            List<string> recipientEmails = RecipientEmails.ToUpper().Split(';', StringSplitOptions.RemoveEmptyEntries).ToList();

            if (_operator.ToUpper() == "IN")
            {
                return recipientEmails.Any(x => issueRecipientEmail.ToUpper().Contains(x));
            }
            else if (_operator.ToUpper() == "NOT IN")
            {
                return !recipientEmails.Any(x => issueRecipientEmail.ToUpper().Contains(x));
            }

            return false;
        }
    }
}
