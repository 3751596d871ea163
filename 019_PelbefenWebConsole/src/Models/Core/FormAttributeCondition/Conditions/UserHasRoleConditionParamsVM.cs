/*
 * Holds the role ids of a condition that tests a user's roles, restoring them from the JSON in a
 * form attribute condition's RightOperandValue; it builds no commands.
 */
using Newtonsoft.Json;
using Pelbefen.Web.Console.Models.HelpDesk.IssueCondition;
using Pelbefen.Web.DTO.Core.FormAttributeCondition;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Shared.Helpdesk;

namespace Pelbefen.Web.Console.Models.Core.FormAttributeCondition.Conditions
{
    public class UserHasRoleConditionParamsVM : BaseConditionParamsVM
    {
        /// <summary>
        /// Required rejects only a null list, not an empty one.
        /// </summary>
        [Display(Name = "Roles")]
        [Required]
        public List<Guid> RoleIds { get; set; }
        public override int ConditionType => (int)RuleConditionType.UserHasRole;

        public UserHasRoleConditionParamsVM() : base() { }
        public UserHasRoleConditionParamsVM(FormAttributeConditionDto condition) : base(condition)
        {
            RoleIds = JsonConvert.DeserializeObject<UserHasRoleConditionParamsVM>(condition.RightOperandValue).RoleIds;
        }
    }
}
