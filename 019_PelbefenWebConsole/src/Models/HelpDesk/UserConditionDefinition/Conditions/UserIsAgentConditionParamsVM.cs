/*
 * Form model for the user-is-agent condition, a single flag read back from the definition's
 * RightOperandValue JSON.
 */
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.DTO.Core.UserConditionDefinition;

namespace Pelbefen.Web.Console.Models.HelpDesk.UserConditionDefinition.Conditions
{
    public class UserIsAgentConditionParamsVM : BaseConditionParamsVM
    {
        [Display(Name = "User is agent")]
        [Required]
        public bool UserIsAgent { get; set; }

        public override int ConditionType => (int)Shared.Helpdesk.UserConditionType.UserIsAgent;
        public UserIsAgentConditionParamsVM()
        {
        }
        
        public UserIsAgentConditionParamsVM(UserConditionDefinitionDto condition) : base(condition)
        {
            // A missing property in the JSON leaves UserIsAgent false.
            var rightOperandValue = JsonConvert.DeserializeObject<UserIsAgentConditionParamsVM>(condition.RightOperandValue);
            UserIsAgent = rightOperandValue.UserIsAgent;
        }
    }
}
