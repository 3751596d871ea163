/*
 * Form model for the user email address condition, whose single string Value is stored as JSON in
 * the definition's RightOperandValue.
 */
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.DTO.Core.UserConditionDefinition;
using System;

namespace Pelbefen.Web.Console.Models.HelpDesk.UserConditionDefinition.Conditions
{
    public class UserEmailAddressConditionParamsVM : BaseConditionParamsVM
    {
        [Display(Name = "User email address")]
        public string Value { get; set; }

        public override int ConditionType => (int)Shared.Helpdesk.UserConditionType.UserEmailAddress;

        public UserEmailAddressConditionParamsVM() { }
        public UserEmailAddressConditionParamsVM(UserConditionDefinitionDto condition) : base(condition)
        {
            // Only Value is taken from the parsed copy; JSON without that property leaves Value
            // null.
            var rightOperandValue = JsonConvert.DeserializeObject<UserEmailAddressConditionParamsVM>(condition.RightOperandValue);
            Value = rightOperandValue.Value;
        }
    }
}
