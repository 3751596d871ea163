/*
 * Holds the issue type ids for a condition on issue type, read from the JSON in RightOperandValue.
 * The parameterless constructor serves JSON parsing, and the copying constructor takes the shared
 * fields from base(c).
 */
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDdesk;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions
{
    public class IssueTypeConditionParams : ConditionParams
    {
        public List<Guid> IssueTypeIds { get; set; }

        public IssueTypeConditionParams()
        {
        }

        public IssueTypeConditionParams(ConditionParams c) : base(c)
        {
            // Only IssueTypeIds is taken from the parsed object.
            this.IssueTypeIds = JsonConvert.DeserializeObject<IssueTypeConditionParams>(c.RightOperandValue).IssueTypeIds;
        }
    }
}
