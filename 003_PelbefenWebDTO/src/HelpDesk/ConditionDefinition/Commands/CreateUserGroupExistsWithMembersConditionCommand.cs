/*
 * Condition command that holds one search phrase string. Required fails it when it is null, empty
 * or whitespace-only.
 */
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands
{
    public class CreateUserGroupExistsWithMembersConditionCommand : CreateConditionCommand
    {
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public string SearchedPhrase { get; set; }
    }
}
