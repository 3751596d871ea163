/*
 * Form model for the condition that a user manages at least one location structure, a single flag
 * stored as JSON in RightOperandValue.
 */
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.DTO.Core.UserConditionDefinition;

namespace Pelbefen.Web.Console.Models.HelpDesk.UserConditionDefinition.Conditions
{
    public class UserIsManagerOfAnyLocationStructureConditionParamsVM : BaseConditionParamsVM
    {
        [Display(Name = "User is manager of any location structure")]
        [Required]
        public bool UserIsManagerOfAnyLocationStructure { get; set; }

        public override int ConditionType => (int)Shared.Helpdesk.UserConditionType.UserIsManagerOfAnyLocationStructure;
        public UserIsManagerOfAnyLocationStructureConditionParamsVM()
        {
        }
        
        public UserIsManagerOfAnyLocationStructureConditionParamsVM(UserConditionDefinitionDto condition) : base(condition)
        {
            // The flag is the only value taken from the parsed copy, and a missing property in the
            // JSON gives false.
            var rightOperandValue = JsonConvert.DeserializeObject<UserIsManagerOfAnyLocationStructureConditionParamsVM>(condition.RightOperandValue);
            UserIsManagerOfAnyLocationStructure = rightOperandValue.UserIsManagerOfAnyLocationStructure;
        }
    }
}
