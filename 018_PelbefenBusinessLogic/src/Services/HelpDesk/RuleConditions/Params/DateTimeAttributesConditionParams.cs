/*
 * Builds the parameters for a date-time attribute condition by deserializing the left and right
 * operand JSON into typed argument objects.
 */
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using System;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Params
{
    public class DateTimeAttributesConditionParams : ConditionParams
    {
        public DateTimeAttributesLeftArgumentConditionParams LeftArgument { get; set; }

        public DateTimeAttributesRightArgumentConditionParams RightArgument { get; set; }

        public DateTimeAttributesConditionParams() { }

        public DateTimeAttributesConditionParams(ConditionParams c) : base(c)
        {
            // Each operand string is parsed separately with Json.NET into its own argument type.
            LeftArgument = JsonConvert.DeserializeObject<DateTimeAttributesLeftArgumentConditionParams>(c.LeftOperandValue);
            RightArgument = JsonConvert.DeserializeObject<DateTimeAttributesRightArgumentConditionParams>(c.RightOperandValue);
        }
    }

    public class DateTimeAttributesRightArgumentConditionParams
    {
        /// <summary>
        /// Nullable, so a right operand without a date leaves it null.
        /// </summary>
        public DateTime? SpecifiedValue { get; set; }
    }
}
