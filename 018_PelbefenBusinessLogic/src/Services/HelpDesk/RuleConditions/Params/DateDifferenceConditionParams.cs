/*
 * Builds the parameters for a date difference condition by turning the JSON held in the left and
 * right operand strings into typed argument objects.
 */
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Params
{
    public class DateDifferenceConditionParams : ConditionParams
    {
        public DateDifferenceLeftArgumentConditionParams LeftArgument { get; set; }

        public DateDifferenceRightArgumentConditionParams RightArgument { get; set; }

        public DateDifferenceConditionParams() { }

        public DateDifferenceConditionParams(ConditionParams c) : base(c)
        {
            // Both operands must hold JSON matching their argument types; Json.NET leaves
            // properties that are missing from the JSON at their defaults.
            LeftArgument = JsonConvert.DeserializeObject<DateDifferenceLeftArgumentConditionParams>(c.LeftOperandValue);
            RightArgument = JsonConvert.DeserializeObject<DateDifferenceRightArgumentConditionParams>(c.RightOperandValue);
            // Supplies a default unit. For example, a right operand of {"ThresholdValue":3} gives
            // ThresholdValue 3 and TimeUnit "day".
            if (string.IsNullOrEmpty(RightArgument.TimeUnit))
            {
                RightArgument.TimeUnit = "day";
            }
        }
    }

    public class DateDifferenceRightArgumentConditionParams
    {
        /// <summary>
        /// Default 0 when the JSON omits it.
        /// </summary>
        public int ThresholdValue { get; set; }

        public string TimeUnit { get; set; }
    }
}
