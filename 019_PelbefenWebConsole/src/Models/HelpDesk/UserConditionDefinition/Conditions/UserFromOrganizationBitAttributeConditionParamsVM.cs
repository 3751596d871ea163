/*
 * Form model for a condition on a bit attribute of the user's organization: it pairs an attribute
 * definition id with a boolean Value. Both are read back from one RightOperandValue JSON object.
 */
using Newtonsoft.Json;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.Core.FormAttributeCondition.Conditions;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.DTO.Core.UserConditionDefinition;
using System;

namespace Pelbefen.Web.Console.Models.HelpDesk.UserConditionDefinition.Conditions
{
    public class UserFromOrganizationBitAttributeConditionParamsVM : BaseConditionParamsVM
    {
        [Required(ErrorMessage = "Attribute is required!")]
        public Guid AttributeDefinitionId { get; set; }
        public bool Value { get; set; }

        public override int ConditionType => (int)Shared.Helpdesk.UserConditionType.UserFromOrganizationBitAttribute;

        public UserFromOrganizationBitAttributeConditionParamsVM()
        {
        }
        
        public UserFromOrganizationBitAttributeConditionParamsVM(UserConditionDefinitionDto condition) : base(condition)
        {
            // The same JSON is parsed twice, first as this type for AttributeDefinitionId and then
            // as BooleanConditionParamsVM for Value, so the stored object must carry both property
            // names.
            var rightOperandValue = JsonConvert.DeserializeObject<UserFromOrganizationBitAttributeConditionParamsVM>(condition.RightOperandValue);
            AttributeDefinitionId = rightOperandValue.AttributeDefinitionId;
            var specificCondition = JsonConvert.DeserializeObject<BooleanConditionParamsVM>(condition.RightOperandValue);
            Value = specificCondition.Value;
        }
    }
}
