/*
 * Form model for the user-has-subordinates condition, a single flag stored as JSON in
 * RightOperandValue.
 */
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.DTO.Core.UserConditionDefinition;

namespace Pelbefen.Web.Console.Models.HelpDesk.UserConditionDefinition.Conditions
{
    public class UserHasSubordinatesConditionParamsVM : BaseConditionParamsVM
    {
        /// <summary>
        /// Required on a non-nullable bool is satisfied by false as well as by true once the value
        /// is bound.
        /// </summary>
        [Display(Name = "User has subordinates")]
        [Required]
        public bool UserHasSubordinates { get; set; }

        public override int ConditionType => (int)Shared.Helpdesk.UserConditionType.UserHasSubordinates;
        public UserHasSubordinatesConditionParamsVM()
        {
        }
        public UserHasSubordinatesConditionParamsVM(UserConditionDefinitionDto condition) : base(condition)
        {
            // A missing property in the JSON leaves the flag false.
            var rightOperandValue = JsonConvert.DeserializeObject<UserHasSubordinatesConditionParamsVM>(condition.RightOperandValue);
            UserHasSubordinates = rightOperandValue.UserHasSubordinates;
        }
    }
}
