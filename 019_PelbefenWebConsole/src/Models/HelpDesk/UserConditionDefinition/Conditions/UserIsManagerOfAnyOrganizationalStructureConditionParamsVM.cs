/*
 * Carries one boolean parameter of a user condition. The parameterless constructor gives an empty
 * instance for editing, and the other constructor rebuilds it from a stored
 * UserConditionDefinitionDto whose RightOperandValue holds this class serialized as JSON.
 */
using Newtonsoft.Json;
using Pelbefen.Web.DTO.Core.UserConditionDefinition;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.UserConditionDefinition.Conditions
{
    public class UserIsManagerOfAnyOrganizationalStructureConditionParamsVM : BaseConditionParamsVM
    {
        [Display(Name = "User is manager of any organizational structure")]
        [Required]
        public bool UserIsManagerOfAnyOrganizationalStructure { get; set; }

        public override int ConditionType => 13;

        public UserIsManagerOfAnyOrganizationalStructureConditionParamsVM()
        {
        }

        public UserIsManagerOfAnyOrganizationalStructureConditionParamsVM(UserConditionDefinitionDto condition)
            : base(condition)
        {
            // Newtonsoft builds the temporary instance through the public parameterless
            // constructor, so parsing does not re-enter this constructor, and a missing key leaves
            // the flag false.
            UserIsManagerOfAnyOrganizationalStructure = JsonConvert.DeserializeObject<UserIsManagerOfAnyOrganizationalStructureConditionParamsVM>(condition.RightOperandValue)
                .UserIsManagerOfAnyOrganizationalStructure;
        }
    }
}
