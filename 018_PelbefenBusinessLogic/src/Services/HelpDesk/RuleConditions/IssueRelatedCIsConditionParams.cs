/*
 * Holds the configuration item ids for a related-CIs rule condition, read from the right operand's
 * JSON.
 */
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDdesk;
using System;
using System.Collections.Generic;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions
{
    public class IssueRelatedCIsConditionParams : ConditionParams
    {
        public List<Guid> ConfigurationItemIds { get; set; }

        public IssueRelatedCIsConditionParams()
        {
        }

        public IssueRelatedCIsConditionParams(ConditionParams c) : base(c)
        {
            // Deserializes RightOperandValue into this same type and keeps only
            // ConfigurationItemIds; the other fields come from c through the base constructor.
            ConfigurationItemIds = JsonConvert.DeserializeObject<IssueRelatedCIsConditionParams>(c.RightOperandValue).ConfigurationItemIds;
        }
    }
}
