/*
 * Form model for the IsUser condition, carrying a list of user ids that a stored definition keeps
 * as JSON in its RightOperandValue.
 */
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.DTO.Core.UserConditionDefinition;
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.Console.Models.HelpDesk.UserConditionDefinition.Conditions
{
    public class IsUserConditionParamsVM : BaseConditionParamsVM
    {
        [Display(Name = "UserIds")]
        [Required]
        public List<Guid> UserIds { get; set; }

        public override int ConditionType => (int)Shared.Helpdesk.UserConditionType.IsUser;

        public IsUserConditionParamsVM() { }
        public IsUserConditionParamsVM(UserConditionDefinitionDto condition) : base(condition)
        {
            // The JSON is read as this same type, so its property names must match; if it is the
            // literal null, the result is null and the next line throws.
            var rightOperandValue = JsonConvert.DeserializeObject<IsUserConditionParamsVM>(condition.RightOperandValue);
            UserIds = rightOperandValue.UserIds;
        }
    }
}
