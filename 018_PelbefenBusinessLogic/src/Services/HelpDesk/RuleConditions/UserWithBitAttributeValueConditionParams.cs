/*
 * Parameters for the user bit-attribute condition: an attribute definition id and the expected
 * boolean, parsed from JSON.
 */
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using System;
using Newtonsoft.Json;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions
{
    public class UserWithBitAttributeValueConditionParams : ConditionParams
    {
        public Guid AttributeDefinitionId { get; set; }

        /// <summary>
        /// Compared later as "True" or "False" text.
        /// </summary>
        public bool Value { get; set; }

        public UserWithBitAttributeValueConditionParams() { }

        public UserWithBitAttributeValueConditionParams(ConditionParams c) : base(c)
        {
            // Reads both fields from the right operand JSON into a temporary instance, then copies
            // them; fields missing from the JSON stay at Guid.Empty and false.
            var conditionParams = JsonConvert.DeserializeObject<UserWithBitAttributeValueConditionParams>(c.RightOperandValue);
            AttributeDefinitionId = conditionParams.AttributeDefinitionId;
            Value = conditionParams.Value;
        }

        /// <summary>
        /// Skips the base constructor, so the inherited ConditionParams data stays at its defaults.
        /// </summary>
        public UserWithBitAttributeValueConditionParams(string conditionString)
        {
            var conditionParams = JsonConvert.DeserializeObject<UserWithBitAttributeValueConditionParams>(conditionString);
            AttributeDefinitionId = conditionParams.AttributeDefinitionId;
            Value = conditionParams.Value;
        }
    }
}
