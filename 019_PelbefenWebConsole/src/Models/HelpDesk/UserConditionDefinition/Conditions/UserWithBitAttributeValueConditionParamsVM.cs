/*
 * Holds an attribute id and a boolean value for a user condition, rebuilt from a stored
 * UserConditionDefinitionDto by parsing its RightOperandValue JSON into this same class.
 */
using Newtonsoft.Json;
using Pelbefen.Web.DTO.Core.UserConditionDefinition;
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.UserConditionDefinition.Conditions
{
    public class UserWithBitAttributeValueConditionParamsVM : BaseConditionParamsVM
    {
        [Display(Name = "Attribute")]
        [Required]
        public Guid AttributeDefinitionId { get; set; }

        public bool Value { get; set; }

        public override int ConditionType => 11;

        public UserWithBitAttributeValueConditionParamsVM()
        {
        }

        public UserWithBitAttributeValueConditionParamsVM(UserConditionDefinitionDto condition)
            : base(condition)
        {
            // Parses once into a temporary instance and copies both fields from it; a missing key
            // gives Guid.Empty or false, and the JSON literal null makes parsed null.
            var parsed = JsonConvert.DeserializeObject<UserWithBitAttributeValueConditionParamsVM>(condition.RightOperandValue);
            AttributeDefinitionId = parsed.AttributeDefinitionId;
            Value = parsed.Value;
        }
    }
}
