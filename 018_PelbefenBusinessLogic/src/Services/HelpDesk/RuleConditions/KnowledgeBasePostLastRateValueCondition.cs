using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDesk;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions
{
    /// <summary>
    /// Parameters for the KnowledgeBasePostLastRateValueCondition.
    /// This class holds additional parameters of the condition in form of a json string after deserialization.
    /// Can be used outside of the KnowledgeBasePostLastRateValueCondition to get the parameters.
    /// </summary>
    public class KnowledgeBasePostLastRateValueConditionParams : ConditionParams
    {
        public double Value { get; set; }

        public KnowledgeBasePostLastRateValueConditionParams()
        {
        }

        public KnowledgeBasePostLastRateValueConditionParams(ConditionParams c) : base(c)
        {
            // RightOperandValue holds a JSON object whose "Value" field is read here; a null or
            // "null" operand makes json null and the next line throws.
            var json = JsonConvert.DeserializeObject<KnowledgeBasePostLastRateValueConditionParams>(c.RightOperandValue);
            Value = json.Value;
        }
    }

    /// <summary>
    /// This class provides the functionality to check if a KnowledgeBasePost complies with the KnowledgeBasePostLastRateValueCondition.
    /// </summary>
    public class KnowledgeBasePostLastRateValueCondition : KnowledgeBasePostCondition, ISubjectCondition
    {
        private readonly DAOContext context;

        public double Value { get; set; }

        public KnowledgeBasePostLastRateValueCondition(KnowledgeBasePost post, KnowledgeBasePostLastRateValueConditionParams _params, DAOContext context) : base(post, _params.Operator, _params.RightOperandValue)
        {
            this.context = context;
            Value = _params.Value;
        }

        public bool CheckCondition()
        {
            return CheckConditionAsync().GetAwaiter().GetResult();
        }

        private async Task<bool> CheckConditionAsync()
        {
            // The latest rating is fetched without the post's id, so every post is compared
            // against the same value.
            var latestValue = await context.KnowledgeBasePostRatingRepository.GetLatestValue();
            // With no rating yet, every operator yields false, including "!=".
            if (!latestValue.HasValue)
            {
                return false;
            }

            // The stored Value is the left side, so ">" is true when the configured value exceeds
            // the latest rating, e.g. Value 4 against latest 3.5.
            if (_operator == "!=")
            {
                return Value != latestValue;
            }
            if (_operator == "=")
            {
                return Value == latestValue;
            }
            if (_operator == ">")
            {
                return Value > latestValue;
            }
            if (_operator == "<")
            {
                return Value < latestValue;
            }
            // Operators other than these four are never matched.
            return false;
        }
    }
}
