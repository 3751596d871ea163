/*
 * Carries the TimeSpan threshold for a created-date condition; the copy constructor parses
 * RightOperandValue as JSON of this class and keeps only ThresholdTimeValue.
 */
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Newtonsoft.Json;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions
{
    public class IssueCreatedDateConditionParams : ConditionParams
    {
        public TimeSpan ThresholdTimeValue { get; set; }

        public IssueCreatedDateConditionParams() { }

        public IssueCreatedDateConditionParams(ConditionParams c) : base(c)
        {
            this.ThresholdTimeValue = JsonConvert.DeserializeObject<IssueCreatedDateConditionParams>(c.RightOperandValue).ThresholdTimeValue;
        }
    }
}
