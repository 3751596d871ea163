/*
 * Form model for a condition on a numeric attribute of the user's organization. It pairs an
 * attribute definition id with a double ThresholdValue, and both are read back from the
 * definition's RightOperandValue JSON.
 */
using Newtonsoft.Json;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.Core.FormAttributeCondition.Conditions;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.DTO.Core.UserConditionDefinition;
using System;

namespace Pelbefen.Web.Console.Models.HelpDesk.UserConditionDefinition.Conditions
{
    public class UserFromOrganizationNumericAttributeConditionParamsVM : BaseConditionParamsVM
    {
        [Required(ErrorMessage = "Attribute is required!")]
        public Guid AttributeDefinitionId { get; set; }

        public double ThresholdValue { get; set; }

        public override int ConditionType => (int)Shared.Helpdesk.UserConditionType.UserFromOrganizationNumericAttribute;

        public UserFromOrganizationNumericAttributeConditionParamsVM()
        {
        }
        
        public UserFromOrganizationNumericAttributeConditionParamsVM(UserConditionDefinitionDto condition) : base(condition)
        {
            var rightOperandValue = JsonConvert.DeserializeObject<UserFromOrganizationNumericAttributeConditionParamsVM>(condition.RightOperandValue);
            AttributeDefinitionId = rightOperandValue.AttributeDefinitionId;
            // The threshold comes from a second parse of the same JSON as
            // NumericConditionParamsVM; if that property is absent, ThresholdValue is 0.
            var specificCondition = JsonConvert.DeserializeObject<NumericConditionParamsVM>(condition.RightOperandValue);
            ThresholdValue = specificCondition.ThresholdValue;
        }
    }
}
