/*
 * Holds the list of values for an issue-author condition, read from the rule's JSON right operand.
 */
using System;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common;
using System.Collections.Generic;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Newtonsoft.Json;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions
{
    public class IssueAuthorParamsConditionParams : ConditionParams
    {
        public List<String> Values { get; set; }

        public IssueAuthorParamsConditionParams() : base(){ }
        public IssueAuthorParamsConditionParams(ConditionParams c) : base(c)
        {
            // Copies the base fields, then deserializes RightOperandValue as this type and keeps
            // only Values, for example {"Values":["a","b"]}.
            this.Values = JsonConvert.DeserializeObject<IssueAuthorParamsConditionParams>(c.RightOperandValue).Values;
        }
    }
}
