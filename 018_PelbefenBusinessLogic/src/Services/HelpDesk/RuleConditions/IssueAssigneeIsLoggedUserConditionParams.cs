/*
 * A ConditionParams subtype that adds no fields; its copying constructor only hands the source to
 * the base, and nothing is read from RightOperandValue.
 */
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDdesk;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions
{
    public class IssueAssigneeIsLoggedUserConditionParams : ConditionParams
    {
        public IssueAssigneeIsLoggedUserConditionParams() { }
        public IssueAssigneeIsLoggedUserConditionParams(ConditionParams c) : base(c){}
    }
}
