/*
 * Holds the parameters for a previous-status condition, reading the list of issue status ids from
 * the JSON object in RightOperandValue while the base constructor copies the remaining condition
 * fields.
 */
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDdesk;
using System;
using System.Collections.Generic;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions
{
    public class IssuePreviousStatusConditionParams : ConditionParams
    {
        public List<Guid> IssueStatusIds { get; set; }

        public IssuePreviousStatusConditionParams() { }

        public IssuePreviousStatusConditionParams(ConditionParams c) : base(c)
        {
            // Deserializes into this same type and keeps only IssueStatusIds, so RightOperandValue
            // needs an IssueStatusIds array property.
            this.IssueStatusIds = JsonConvert.DeserializeObject<IssuePreviousStatusConditionParams>(c.RightOperandValue).IssueStatusIds;
        }
    }
}
