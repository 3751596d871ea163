/*
 * Form model for the user-in-role condition, holding the selected role ids, which a stored
 * definition keeps as JSON in RightOperandValue.
 */
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.DTO.Core.UserConditionDefinition;
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.Console.Models.HelpDesk.UserConditionDefinition.Conditions
{
    public class UserHasRoleConditionParamsVM : BaseConditionParamsVM
    {
        [Display(Name = "Roles")]
        [Required]
        public List<Guid> RoleIds { get; set; }

        public override int ConditionType => (int)Shared.Helpdesk.UserConditionType.UserHasRole;
        public UserHasRoleConditionParamsVM()
        {
        }
        
        public UserHasRoleConditionParamsVM(UserConditionDefinitionDto condition) : base(condition)
        {
            // Without an initialiser, JSON that lacks RoleIds leaves the list null.
            var rightOperandValue = JsonConvert.DeserializeObject<UserHasRoleConditionParamsVM>(condition.RightOperandValue);
            RoleIds = rightOperandValue.RoleIds;
        }
    }
}
