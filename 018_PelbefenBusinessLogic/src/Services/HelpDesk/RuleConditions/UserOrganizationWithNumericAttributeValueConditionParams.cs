/*
 * Parameters for the organization numeric attribute condition: an attribute id and a threshold,
 * read from a JSON string.
 */
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using System;
using Newtonsoft.Json;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions
{
    public class UserOrganizationWithNumericAttributeValueConditionParams : ConditionParams
    {
        /// <summary>
        /// Id of the attribute definition whose numeric value is compared.
        /// </summary>
        public Guid AttributeDefinitionId { get; set; }

        /// <summary>
        /// Value that each organization's attribute is compared against.
        /// </summary>
        public double ThresholdValue { get; set; }

        public UserOrganizationWithNumericAttributeValueConditionParams() { }

        public UserOrganizationWithNumericAttributeValueConditionParams(ConditionParams c) : base(c)
        {
            // The right operand JSON carries both fields, for example
            // {"AttributeDefinitionId":"…","ThresholdValue":5}. It is read into a temporary
            // instance built through the parameterless constructor, and the two fields are copied
            // out.
            var conditionParams = JsonConvert.DeserializeObject<UserOrganizationWithNumericAttributeValueConditionParams>(c.RightOperandValue);
            AttributeDefinitionId = conditionParams.AttributeDefinitionId;
            ThresholdValue = conditionParams.ThresholdValue;
        }

		/// <summary>
		/// Does not call base(c), so the inherited ConditionParams members keep their defaults,
		/// including Operator.
		/// </summary>
		public UserOrganizationWithNumericAttributeValueConditionParams(string conditionString)
        {
			var conditionParams = JsonConvert.DeserializeObject<UserOrganizationWithNumericAttributeValueConditionParams>(conditionString);
			AttributeDefinitionId = conditionParams.AttributeDefinitionId;
			ThresholdValue = conditionParams.ThresholdValue;
		}
    }
}
