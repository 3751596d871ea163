/*
 * Holds the params for a condition on related issues: a single boolean, Value, read from the right
 * operand's JSON and added to what the base ConditionParams carries.
 */
namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions
{
    using Pelbefen.DataAccess.Core.Context;
    using Pelbefen.DataAccess.Entities.Models;
    using Pelbefen.Domain.Entities.HelpDdesk;
    using Newtonsoft.Json;
    using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common;
    using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;


    /// <summary>
    /// Issue condition params
    /// </summary>
    public class IssueHasRelatedIssueConditionParams : ConditionParams
    {
        public bool Value { get; set; }

        /// <summary>
        /// Empty constructor
        /// </summary>
        public IssueHasRelatedIssueConditionParams() : base()
        {
        }

        /// <summary>
        /// Constructor base params condition
        /// </summary>
        /// <param name="c">Base condition</param>
        public IssueHasRelatedIssueConditionParams(ConditionParams c) : base(c)
        {
            // Only the Value field is taken from the parsed object. A missing property leaves it
            // false.
            var parsed = JsonConvert.DeserializeObject<IssueHasRelatedIssueConditionParams>(c.RightOperandValue);
            this.Value = parsed.Value;
        }
    }
}
